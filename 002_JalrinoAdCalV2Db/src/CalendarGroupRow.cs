/*
 * Holds one calendar group record, an integer id and a description. The base class keeps the
 * fields and the text form, and the derived class defines equality by id alone.
 */
using System.Text;

namespace Jalrino.AdCalV2.Db{
	public abstract class CalendarGroupRow_Base {

		#region Members

		private int _calGrpId;
		private string _description;

		#endregion Members

		#region Constructors

		public CalendarGroupRow_Base() {
		}

		#endregion Constructors

		#region Properties

		public int CalGrpId {
			get {
				return _calGrpId;
			}
			set {
				_calGrpId = value;
			}
		}

		public string Description {
			get {
				return _description;
			}
			set {
				_description = value;
			}
		}

		#endregion Properties

		public override string ToString() {
			// GetType gives the runtime type, so a derived row prints as "CalendarGroupRow:
			// CalGrpId=3  Description=Sales".
			StringBuilder sb = new StringBuilder(GetType().Name);
			sb.Append(':');
			sb.Append("  CalGrpId=");
			sb.Append(this.CalGrpId);
			sb.Append("  Description=");
			sb.Append(this.Description);
			return sb.ToString();
		}
	}	// end class 
}	// end namespace 

namespace Jalrino.AdCalV2.Db {
	public class CalendarGroupRow:CalendarGroupRow_Base{
		public CalendarGroupRow(){}

		/// <summary>
		/// Only the id is compared, so two rows with id 0 are equal whatever their descriptions.
		/// </summary>
		public override bool Equals(object o){
			CalendarGroupRow row = o as CalendarGroupRow;
			if ( row == null ) return false;
			if ( row.CalGrpId == this.CalGrpId) return true;
			return false;
		}	// end function 

		/// <summary>
		/// Hashing by the id keeps equal rows in the same hash bucket.
		/// </summary>
		public override int GetHashCode() {
			return this.CalGrpId;
		}	// end function 
	}	// end class 
}	// end namespace 
