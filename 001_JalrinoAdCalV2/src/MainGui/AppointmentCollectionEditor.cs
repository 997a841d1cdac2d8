/*
 * Shows appointments booked by customers who match a search text. DoSearch hides the panel on
 * blank text. Otherwise it counts matching customers and then appointments through AdCalDb. It
 * loads and lists rows only when there are 1 to 7 appointments. Other counts clear the list and
 * show a one-column message. The count is kept in currentRowCount, and InitGridColumns reads it to
 * choose between the message and the six result columns; FillList calls it after clearing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Jalrino.AdCalV2.Util;
using Jalrino.AdCalV2.Db;

using log4net;

namespace Jalrino.AdCalV2.MainGui
{
	public class AppointmentCollectionEditor : Jalrino.AdCalV2.Editor.CollectionEditor {
		#region Constants
        /// <summary>
        /// When more customers than this match, the appointment count is skipped and
        /// currentRowCount is set to 51, which also counts as too many.
        /// </summary>
        private const int MaxCustomerHits = 50;
        private const int MaxAppointmentsInList = 7;

		#endregion
		#region Instance members
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Starts empty so that Array.Clear and FillList work before any search has run.
		/// </summary>
		private AppointmentRow[] appointmentRows = new AppointmentRow[]{};
		/// <summary>
		/// The appointment count from the last search: 0 means no hits, and over 7 means too many
		/// to list.
		/// </summary>
		private int currentRowCount = 0;
		/// <summary>
		/// These default texts are replaced by resource strings in the constructor.
		/// </summary>
		private string ToManyAppointmentsText = "För många bokningar/kunder matchar sökningen, utöka söktexten";
		private string NoAppointmentsText = "Inga bokningar matchar sökningen";
        private string searchColStartTime = "Bokningstid";
        private string searchColResource = "Resurs";
        private string searchColCustomer = "Kund";
        private string searchColMobile = "Mobilnr";
        private string searchColOtherNo = "Annat nr";
        private string searchColService = "Tjänst";
		
        public AppointmentCollectionEditor()
		{
			InitializeComponent();
			lvCollection.HeaderStyle = ColumnHeaderStyle.Clickable;
			Visible = false;
			resMgr = ResMgrFactory.GetResMgr(ResMgrFactory.MainGui);
			ToManyAppointmentsText = ResUtil.GetResourceString("ToManyAppointmentsText", resMgr);
			NoAppointmentsText = ResUtil.GetResourceString("NoAppointmentsText", resMgr);
            
            searchColStartTime = ResUtil.GetResourceString("searchColStartTime", resMgr);
            searchColResource = ResUtil.GetResourceString("searchColResource", resMgr);
            searchColCustomer = ResUtil.GetResourceString("searchColCustomer", resMgr);
            searchColMobile = ResUtil.GetResourceString("searchColMobile", resMgr);
            searchColOtherNo = ResUtil.GetResourceString("searchColOtherNo", resMgr);
            searchColService = ResUtil.GetResourceString("searchColService", resMgr);
		}
		
		/// <summary>
		/// Uses the single column header as a message area, since no rows are shown in that case.
		/// </summary>
		private void AddInfoColumn(string infoText)			
		{						
			lvCollection.ClearColumns();
			lvCollection.AddColumn(infoText);
			lvCollection.SizeColumns();
		}

		protected override void InitGridColumns() {			
			if(currentRowCount == 0) {
				AddInfoColumn(NoAppointmentsText);
				return;
			} 
			
			if(currentRowCount > MaxAppointmentsInList) {
				AddInfoColumn(ToManyAppointmentsText);
				return;
			} 
			
			// One or fewer columns means none yet, or only the message column, so the six result
			// columns are rebuilt; existing result columns are kept.
			if(lvCollection.Columns.Count <= 1) {
                lvCollection.ClearColumns();
                lvCollection.AddColumn(searchColStartTime);
                lvCollection.AddColumn(searchColResource);
                lvCollection.AddColumn(searchColCustomer);
                lvCollection.AddColumn(searchColMobile);
                lvCollection.AddColumn(searchColOtherNo);
                lvCollection.AddColumn(searchColService);
                lvCollection.SizeColumns();
            }
		}
		
		
		private void AddRow(AppointmentRow apptRow, bool selectRow) {
			var item = new ListViewItem(apptRow.StartTime.ToShortDateString() + " " + apptRow.GetStartEndTimeShortString());
			item.Tag = apptRow;			
			// The sub-items follow the header order: resource, customer, mobile, home phone (under
			// the other-number column), treatment.
			item.SubItems.Add(apptRow.Resource.ShortName);			
            item.SubItems.Add(apptRow.BookedCustomer.NameProperCase);
            item.SubItems.Add(apptRow.BookedCustomer.MobilePhone);
            item.SubItems.Add(apptRow.BookedCustomer.HomePhone);
            item.SubItems.Add(apptRow.Treatment.Description);
            
            lvCollection.Items.Add(item);
            if(selectRow) {
                item.Selected = true;
                item.Focused = true;
            }
        }
        		

		/// <summary>
		/// Returns null, so opening a row does nothing.
		/// </summary>
		public override object OpenRow() {
			// ignore
			return null;			
		}
		
		public void DoSearch(string findTxt) {
			try {				
				// Whitespace-only text hides and clears the panel.
				if(findTxt.Trim().Length > 0) {
					Show();					
				} else {
					Hide();
					ClearList();
					return;					
				}
				Cursor.Current = Cursors.WaitCursor;
				
				using(AdCalDb db = new AdCalDb()) {
					// check how many customers this search would give 
					int customerCount = db.CustomerCollection.GetAllCustomersRowCount(findTxt);
					// Example: 60 matching customers gives currentRowCount 51, which is over 7, so
					// the list shows the too-many message.
					if(customerCount > MaxCustomerHits) {
                        currentRowCount = MaxCustomerHits + 1;
					} else if(customerCount == 0) {
						currentRowCount = 0;
					} else {						
						// Appointments are counted only when 1 to 50 customers match.
						currentRowCount = db.AppointmentCollection.GetBookedByNameOrNumberCount(findTxt);
					}					
					
					// Example: a count of 3 fetches and lists the rows; a count of 0 or 8 clears
					// the list instead.
					if(currentRowCount != 0 && currentRowCount <= MaxAppointmentsInList) {
						appointmentRows = db.AppointmentCollection.SearchBookedByNameOrNumber(findTxt);
						FillList();
					} else {
						// clear						
						ClearList();
						System.Array.Clear(appointmentRows, 0, appointmentRows.Length);
						// currentRowCount is 0 or over 7 here, so this shows one of the two
						// messages.
						InitGridColumns();						
					}

				}
			}  catch (Exception e) {
				// Any failure, including database errors, is reported through the shared logger,
				// and finally always restores the cursor.
				CalUtil.ShowDefaultError(logger, e);
			} finally {
				Cursor.Current = Cursors.Default;
			}
		}
		
		protected override void FillList() {
			try
			{
				lvCollection.SuspendLayout();
				// Redrawing is paused while the list is rebuilt; finally keeps each pause paired
				// with its resume even if AddRow throws.
				lvCollection.BeginUpdate();
				ClearList();				
                InitGridColumns();				
                foreach(AppointmentRow appt in appointmentRows){
					AddRow(appt, false);
				}
				// Rows are added unselected, so only the first one ends up highlighted.
				if(lvCollection.Items.Count > 0) {
					lvCollection.Items[0].Selected = true;
				}
			}
			finally
			{
				lvCollection.EndUpdate();
				lvCollection.ResumeLayout(false);
			}
		}
		#endregion
		#region Windows Form Designer generated code
        /// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
        }

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {			
			this.components = new System.ComponentModel.Container();
		}
		#endregion
		#region Instance variables
		private static readonly ILog logger = LogManager.GetLogger(typeof(AppointmentCollectionEditor));
		#endregion
	}
}
