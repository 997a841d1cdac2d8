/*
 * Shows treatments in a three-column list of description, default time and default price, and
 * handles adding, editing and deleting them. FillList loads all rows from AdCalDb, and AddRow
 * turns each row into a list item whose Tag holds the TreatmentRow. AddNewRow creates a row with
 * preset defaults, selects it and passes control to OpenRow, which edits the row in a modal
 * TreatmentEditForm. DeleteRow removes the selected row from the database first and from the list
 * second. The header and prompt strings are static, and each constructor call overwrites them from
 * resources.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using log4net;
using Jalrino.AdCalV2.Util;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.Editor;

namespace Jalrino.AdCalV2.Admin
{
	public class TreatmentCollectionEditor : CollectionEditor
	{
        #region Constants
        /// <summary>
        /// Values put into each row created by AddNewRow before the edit dialog opens.
        /// </summary>
        private const int   DefaultTime = 60;
        private const decimal DefaultPrice = 450;
        #endregion
        private static readonly ILog logger = LogManager.GetLogger(typeof(TreatmentCollectionEditor));
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Fallback texts that are used only until a constructor replaces them from resources;
        /// because they are static, all instances share the last values loaded.
        /// </summary>
        private static string askDeleteCaption = "Ta bort";
        private static string askDeleteText = "Ta bort tjänst";        
        private static string InfoText = "Tjänster";
        private static string ServiceColName = "Tjänst";
        private static string ServiceColTime = "Standardtid";
        private static string ServiceColPrice = "Standardpris";
        
		public TreatmentCollectionEditor()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
            // resMgr must be set before the string lookups below.
            resMgr = ResMgrFactory.GetResMgr(ResMgrFactory.Admin);
            askDeleteCaption = ResUtil.GetResourceString("askDeleteServiceCaption", resMgr);
            askDeleteText = ResUtil.GetResourceString("askDeleteServiceText", resMgr);
            InfoText      = ResUtil.GetResourceString("serviceInfoText", resMgr);
            ServiceColName = ResUtil.GetResourceString("ServiceColName", resMgr);
            ServiceColTime = ResUtil.GetResourceString("ServiceColTime", resMgr);
            ServiceColPrice = ResUtil.GetResourceString("ServiceColPrice", resMgr);                       
            // Columns are built after the header strings are loaded, so the headers show the
            // resource texts.
            InitGridColumns();
		}

        #region IColumnEditor

        /// <summary>
        /// Must be overrridden to add tree-columns in right order with 
        /// header text from resources
        /// </summary>
        protected override void InitGridColumns()
        {
            // Clearing first lets this run again without duplicate columns; this order must match
            // the sub-item order in AddRow and UpdateInList.
            lvCollection.ClearColumns();
            lvCollection.AddColumn(ServiceColName);
            lvCollection.AddColumn(ServiceColTime);
            lvCollection.AddColumn(ServiceColPrice);
        }

        /// <summary>
        /// Fill list with data
        /// </summary>
        protected override void FillList()
        {            
            try
            {
                using (AdCalDb adb = new AdCalDb())
                {
                    // Rows are fetched before the list is cleared, so a failing query leaves the
                    // old items on screen and only reports the error.
                    TreatmentRow[] rows = adb.TreatmentCollection.GetAll();                                    
                    
                    // BeginUpdate holds off repainting until EndUpdate, after all items are added.
                    lvCollection.BeginUpdate();                    
                    lvCollection.Items.Clear();
                    foreach (TreatmentRow row in rows)
                    {
                        // No item is selected while adding; only the first item is selected
                        // afterwards, and with an empty result nothing is selected.
                        AddRow(row, false);
                    }
                    if (lvCollection.Items.Count > 0)
                        lvCollection.Items[0].Selected = true;
                    lvCollection.EndUpdate();
                }
            }
            catch (Exception e)
            {
                // Errors are reported through CalUtil with this class's logger instead of
                // propagating to the caller.
                CalUtil.ShowDefaultError(logger, e);
            }
        }           
        #endregion

        private void AddRow (TreatmentRow trt, bool selectRow)
        {
            // The description becomes the item text, which is sub-item 0.
            ListViewItem lvItem = new ListViewItem(trt.Description);
            // Tag keeps the TreatmentRow itself, so the item can be traced back to its data.
            lvItem.Tag = trt;

            lvItem.SubItems.Add(trt.DefaultTime.ToString());
            lvItem.SubItems.Add(trt.DefaultPrice.ToString());                                
            lvCollection.Items.Add(lvItem);  
          
            // selectRow is true only from AddNewRow, so the new item is selected and focused
            // before OpenRow is called.
            if (selectRow)
            {
                lvItem.Selected = true;
                lvItem.Focused  = true;
            }
        }

        protected override void UpdateInList(object row)
        {
            TreatmentRow trt = (TreatmentRow)row;
            // If the row has no item in the list, the method does nothing.
            ListViewItem lvItem = lvCollection.GetListViewItem(trt);
            if (lvItem != null)
            {
                // Indexes 0 to 2 follow the column order set in InitGridColumns.
                lvItem.SubItems[0].Text = trt.Description;
                lvItem.SubItems[1].Text = trt.DefaultTime.ToString();
                lvItem.SubItems[2].Text = trt.DefaultPrice.ToString();
            }
        }      
        #region Designer Code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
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
		private void InitializeComponent()
		{
            this.lvCollection.Location = new System.Drawing.Point(0, 66);
            this.lvCollection.Name = "lvCollection";
            this.lvCollection.Size = new System.Drawing.Size(194, 546);
            // 
            // treatmentCollectionEditor
            // 
            this.Name = "TreatmentCollectionEditor";
		}
		#endregion

        #region CollectionEditor Overrides
        public override object AddNewRow ()
        {
            try
            {
                // The row is not written to the database here; TreatmentEditForm saves it when OK
                // is accepted.
                TreatmentRow trt = new TreatmentRow();
                trt.DefaultTime = DefaultTime;
                trt.DefaultPrice = DefaultPrice;
                AddRow(trt, true);       
                // Returns the row when the dialog ends with OK and null otherwise; OpenRow has no
                // catch of its own, so its exceptions are reported here and give null.
                return OpenRow();
            }
            catch (Exception e)
            {
                CalUtil.ShowDefaultError(logger, e);
                return null;
            }
        }

        public override bool DeleteRow()
        {
            try 
            {
                using (AdCalDb adb = new AdCalDb())
                {
                    // With no selection nothing is deleted, but the method still returns true.
                    if (lvCollection.GetSelectedDataRow() != null)
                    {
                        TreatmentRow trt = (TreatmentRow)lvCollection.GetSelectedDataRow();
                        // The database delete runs before the list removal, so if it throws, the
                        // item stays in the list and false is returned.
                        adb.TreatmentCollection.Delete(trt);
                        lvCollection.DeleteSelectedRows();
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                CalUtil.ShowDefaultError(logger, e);
                return false;
            }
        }

        public override object OpenRow(){
            try
            {
                // The wait cursor is reset in finally, which also covers the early null return and
                // a throwing dialog.
                Cursor.Current = Cursors.WaitCursor;
                TreatmentRow trt = (TreatmentRow)GetSelectedRow();
                if (trt == null)
                    return null;
          
                using (TreatmentEditForm dlg = new TreatmentEditForm())
                {                         
                    // The dialog edits this same row object, which is what gets returned on OK.
                    dlg.Row = trt;                
                    DialogResult dr = dlg.ShowDialog();
                    
                    // TreatmentEditForm sets OK only after its editor has validated and saved the
                    // row, so a non-null result means a saved row.
                    if (dr == DialogResult.OK)
                        return trt;            
                    return null;                                         
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        public override string GetAskDeleteCaption()
        {
            // For a selected treatment "X" the result is the caption, a space and X; with no
            // selection the name is empty and the text ends in a space.
            return askDeleteCaption + " " + GetSelectedTreatmentName();
        }

        public override string GetAskDeleteText()
        {
            // The same pattern with a question mark appended, for example the prompt text followed
            // by " X?".
            return askDeleteText + " " + GetSelectedTreatmentName() + "?";
        }
        #endregion

        #region Info functions
        public override string GetInfoText()
        {
            // The info line shows the selected treatment's description, or empty text when nothing
            // is selected.
            return GetSelectedTreatmentName();
        }

        public override string GetDescriptionText()
        {
            // A fixed heading loaded from resources that does not depend on the selection.
            return InfoText;
        }
        #endregion        
    
        #region Private functions
        /// <summary>
        /// Returns the Description of the selected row, or an empty string when none is selected.
        /// </summary>
        private string GetSelectedTreatmentName()
        {
            TreatmentRow trt = (TreatmentRow)GetSelectedRow();
            if (trt != null)
                return trt.Description;
            else 
                return "";            
        }        
        #endregion
	}
}
