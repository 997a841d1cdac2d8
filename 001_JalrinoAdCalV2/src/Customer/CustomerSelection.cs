using System;
using System.Text;
using System.Windows.Forms;
using Jalrino.AdCalV2.Util;
using Jalrino.AdCalV2.Db;
using LorroDor;
using LorroDor.CustomControl;

namespace Jalrino.AdCalV2.Customer {
	/// <summary>
	/// Builds the WHERE and ORDER BY text for selecting customers to export.
	/// </summary>
	public class CustomerSelection {
		private Filter ExportFilter;
		public CustomerSelection(){}

		/// <summary>
		/// Init must be called before GetCustomers, because GetWhereStmt reads ExportFilter.
		/// </summary>
		public void Init(Filter filter,bool onlyAdvertising,bool orderByName) {
			ExportFilter = filter;
			this.onlyAdvertising=onlyAdvertising;
			this.orderByName = orderByName;
		}

		private bool onlyAdvertising=false;
		private bool forSelectedResource=false;
		private int  resourceId;
		private bool orderByName = false;

		/// <summary>
		/// Write-only; any assignment turns on the resource filter, and it stays on for this
		/// instance.
		/// </summary>
		public int CustomersForResourceId{
			set{
				this.forSelectedResource = true;
				this.resourceId=value;
			}
		}

		public CustomerRow[] GetCustomers() {
			using(AdCalDb db = new AdCalDb()) {
				return db.CustomerCollection.GetAsArray(GetWhereStmt(),GetOrderBy());
			}
		}

		/// <summary>
		/// Null leaves the order to the database.
		/// </summary>
		private string GetOrderBy(){
			if(this.orderByName){
				// order by alphabetically
				return "Name ASC";
			}
			else{
				// do not specify order
				return null;
			}
		}

		/// <summary>
		/// The separator is empty until a condition is written, so " AND " goes only
		/// between conditions. With no conditions the result is an empty string. Example:
		/// AllWithEmail, advertising only, resource 7 gives "Email != '' AND NoSpam=0 AND
		/// ResIdRef=7".
		/// </summary>
		private string GetWhereStmt(){
			string separator = "";
			StringBuilder whereSql = new StringBuilder();

			if(ExportFilter.Equals(Filter.AllWithEmail)){
				whereSql.Append( "Email != ''");
				separator = " AND ";
			}
			else if (ExportFilter.Equals(Filter.AllWithMobile)){
				whereSql.Append("MobilePhone != ''");
				separator = " AND ";
			}

			if(this.onlyAdvertising){
				whereSql.Append(separator);
				whereSql.Append("NoSpam=0");
				separator = " AND ";
			}
			if(this.forSelectedResource){
				whereSql.Append(separator);
				whereSql.Append("ResIdRef=" + this.resourceId);
			}
			
			return whereSql.ToString();
		}
	}
}
