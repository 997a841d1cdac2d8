/*
 * Lists every resource in a five-column list view and implements the add, open, delete and refresh
 * operations for the admin collection editor. FillList loads all rows from the database into list
 * items whose Tag holds the row, and UpdateInList rewrites one item in place. AddNewRow appends
 * and selects a fresh row, then opens it through OpenRow, which edits the selected row in a modal
 * ResourceEditForm. DeleteRow asks a second, stronger confirmation, deletes in the database,
 * removes the list item and raises a remote resource-deleted event. Captions are built from
 * resource strings plus the selected resource's name.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using LorroDor.RemoteEvent;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.Util;
using Jalrino.AdCalV2.Editor;
using log4net;


namespace Jalrino.AdCalV2.Admin
{
	public class ResourceCollectionEditor : CollectionEditor
	{
		private static readonly ILog logger					= LogManager.GetLogger(typeof(ResourceCollectionEditor));

		private System.ComponentModel.Container components	= null;

		#region Private Members

		/// <summary>
		/// Static defaults that every constructor call overwrites with resource lookups, so all
		/// instances share the most recently loaded texts.
		/// </summary>
		private static string infoText				= "Resurser";
		
		private static string askDeleteCaption			= "Ta bort";
		private static string askDeleteText				= "Ta bort resurs";

		/// <summary>
		/// Used for the second confirmation that DeleteRow shows; the text is split in two so the
		/// resource name can be placed between the parts.
		/// </summary>
		private static string askAgainDeleteCaption		= "Verifiera permanent borttagning av";
		private static string askAgainDeleteText1		= "Samtliga BOKNINGAR, inställningar för TJÄNSTER och ARBETSCHEMA för denna resurs kommer tas bort.\n\nDetta går EJ att ångra!\n\nOm du vill dölja resursen i kalendern, öppna resurskortet och klicka ur valet \"Visa i kalendern\" och spara ändringen.\n\nÄr du säker på att du vill ta bort resursen";
		private static string askAgainDeleteText2		= "permanent?";			

		private static string resColumnName			= "Namn";
		private static string resColumnShortName	= "Kalendernamn";
		private static string resColumnMobile		= "Mobilnr";
		private static string resColumnOtherNo		= "Annat nr";
		private static string resColumnGroup		= "Kalenderflik";
        

		#endregion
        
		#region Constructor / Dispose

		public ResourceCollectionEditor()
		{
			// Required designer variable.
			InitializeComponent();

			// The resource manager must be set before any lookup below, and the column titles must
			// be loaded before InitGridColumns reads them.
			resMgr				= ResMgrFactory.GetResMgr(ResMgrFactory.Admin);
			infoText			= ResUtil.GetResourceString("resInfoText", resMgr);

			askDeleteCaption		= ResUtil.GetResourceString("resAskDeleteCaption", resMgr);
			askDeleteText			= ResUtil.GetResourceString("resAskDeleteText", resMgr);
			askAgainDeleteCaption	= ResUtil.GetResourceString("resAskAgainDeleteCaption", resMgr);
			askAgainDeleteText1		= ResUtil.GetResourceString("resAskAgainDeleteText1", resMgr);
			askAgainDeleteText2		= ResUtil.GetResourceString("resAskAgainDeleteText2", resMgr);

			resColumnName		= ResUtil.GetResourceString("resColumnName", resMgr);
			resColumnShortName	= ResUtil.GetResourceString("resColumnShortName", resMgr);
			resColumnMobile		= ResUtil.GetResourceString("resColumnMobile", resMgr);
			resColumnOtherNo	= ResUtil.GetResourceString("resColumnOtherNo", resMgr);
			resColumnGroup		= ResUtil.GetResourceString("resColumnGroup", resMgr);
			
			InitGridColumns();
		}


		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Name = "ResourceCollectionEditor";

		}
		#endregion

		/// <summary>
		/// Column order here must match the sub-item order in AddRow and the indexes 0 to 4 used in
		/// UpdateInList.
		/// </summary>
		protected override void InitGridColumns()
		{
			lvCollection.ClearColumns();

			lvCollection.AddColumn(resColumnName);
			lvCollection.AddColumn(resColumnShortName);
			lvCollection.AddColumn(resColumnMobile);
			lvCollection.AddColumn(resColumnOtherNo);
			lvCollection.AddColumn(resColumnGroup);
		}

        /// <summary>
        /// Refills the list from the database and selects the first item when there is at least
        /// one; an empty table leaves the list empty with nothing selected.
        /// </summary>
        protected override void FillList()
        {
            try
            {
                using (AdCalDb dataBase = new AdCalDb())
                {
                    ResourceRow[] resourceRows = dataBase.ResourceCollection.GetAll();

                    // Updates are suspended and the index-changed subscription is removed while
                    // the list is cleared and refilled; the finally block restores both whether
                    // loading succeeds or fails.
                    lvCollection.BeginUpdate();
                    UnSubscribeIndexChangedEvent();

                    lvCollection.Items.Clear();
                    foreach (ResourceRow resRow in resourceRows)
                    {
                        // false keeps rows unselected while filling, so only the first item ends
                        // up selected.
                        AddRow(resRow, false);
                    }
                    if (lvCollection.Items.Count > 0)
                        lvCollection.Items[0].Selected = true;
                }
            }
            catch (Exception exp)
            {
                CalUtil.ShowDefaultError(logger, exp);
            }
            finally
            {
                lvCollection.EndUpdate();
                SubscribeIndexChangedEvent();
            }
        }

		/// <summary>
		/// Builds one list item with the name as its text and the other four values as sub-items,
		/// storing the row itself in Tag so it can be found again from the item.
		/// </summary>
		private void AddRow(ResourceRow resRow, bool selectRow)
		{
	
			ListViewItem item	= new ListViewItem(resRow.Name);
			item.Tag			= resRow;
			item.SubItems.Add(resRow.ShortName);
			item.SubItems.Add(resRow.MobilePhone);
			item.SubItems.Add(resRow.Phone);
            // Reads Description through CalGroup, so this line depends on CalGroup being set for
            // every row.
            item.SubItems.Add(resRow.CalGroup.Description);
    	    
			lvCollection.Items.Add(item);

			if (selectRow)
			{
				item.Selected		= true;
				item.Focused		= true;
			}
		}

		/// <summary>
		/// Finds the item that shows this row and rewrites all five cells; SubItems[0] is the
		/// item's own text. If no item matches, nothing changes.
		/// </summary>
		protected override void UpdateInList(Object row)
		{
			ResourceRow resRow = (ResourceRow)row;

			ListViewItem chosenOne = lvCollection.GetListViewItem(resRow);

			if (chosenOne != null)
			{
				chosenOne.SubItems[0].Text	= resRow.Name;
				chosenOne.SubItems[1].Text	= resRow.ShortName;
				chosenOne.SubItems[2].Text	= resRow.MobilePhone;
				chosenOne.SubItems[3].Text	= resRow.Phone;
                chosenOne.SubItems[4].Text	= resRow.CalGroup.Description;
            }
		}

		#region Overriden Methods

		public override object AddNewRow()
		{
            try
            {
                // Create resource row and fill with default data
                ResourceRow newRow = new ResourceRow();
                // Default is to show the resource in the calendar
                newRow.ShowInCalBool = true;
                // Default is to set the resource to be active
                newRow.IsActiveBool = true;

                // The new row is added and selected before the license check, so the count passed
                // in includes it: with three existing resources the check receives 4. When the
                // check reports the limit exceeded, null is returned and no edit form opens.
                AddRow(newRow, true);

                // Check if we are running Lite and have reached the resource limit
                if (PelbeTec.AdCalLicense.IsLiteVersionLimitExeeded(lvCollection.Items.Count))
                    return null;

                // OpenRow edits the selected row, which is the one just added; it returns null if
                // the user does not confirm with OK.
                newRow = (ResourceRow)OpenRow();

                return newRow;
            }
            catch (Exception exp) 
            {
                // Any failure here is shown and logged, then returns null.
                CalUtil.ShowDefaultError(logger, exp);
                return null;
            }
		}

		private DialogResult AskAgainToDeleteResource()
        {
			// Button2 makes No the default, so pressing Enter does not confirm a permanent delete.
			return MessageBox.Show(this, GetAskAgainDeleteText(), GetAskAgainDeleteCaption(), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
		}

		public override bool DeleteRow()
		{
            try
            {
                // Anything except Yes cancels with false before any database work.
                DialogResult answer = AskAgainToDeleteResource();
                if (answer != DialogResult.Yes)
                    return false;

                using (AdCalDb dataBase = new AdCalDb())
                {
                    if (lvCollection.GetSelectedDataRow() != null)
                    {
                        // The row is captured before the list item is removed because its CalGrpId
                        // and ResId are needed for the remote event afterwards.
                        ResourceRow resourceRow = (ResourceRow)lvCollection.GetSelectedDataRow();
                        dataBase.ResourceCollection.Delete(resourceRow);
                        lvCollection.DeleteSelectedRows();

                        // Raised only after the database delete and list removal succeed; an
                        // exception in either skips it and returns false after showing the error.
                        RemoteEventUtil.RaiseResourceRemoteEvent(resourceRow.CalGrpId, resourceRow.ResId, ResourceRemoteEventData.ResourceEventType.ResourceDeleted);
 
                    }
                    return true;
                }
            }
            catch (Exception exp)
            {
                CalUtil.ShowDefaultError(logger, exp);
                return false;
            }

		}

		/// <summary>
		/// Opens the selected row in a modal edit form and returns that row only when the dialog
		/// ends with OK; no selection, Cancel or an error give null.
		/// </summary>
		public override object OpenRow()
		{
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                ResourceRow resourceRow = (ResourceRow)GetSelectedRow();

                if (resourceRow == null)
                    return null;

                // The using block disposes the form after ShowDialog returns, on every path.
                using (ResourceEditForm editForm = new ResourceEditForm())
                {
                    // Send the resource row, and fill the form with data
                    editForm.Row = resourceRow;

                    // Launch the editform window
                    DialogResult result = editForm.ShowDialog();
                    // if row is modified (same as clicking Save) reload the row
                    if (result == DialogResult.OK)
                    {
                        return resourceRow;
                    }
                }

                return null;
            }
            catch (Exception exp)
            {
                CalUtil.ShowDefaultError(logger, exp);
                return null;
            }
            finally 
            {
                // Restores the cursor on every path, including the early return when nothing is
                // selected.
                Cursor.Current = Cursors.Default;
            }
		}

		private string GetAskAgainDeleteCaption()
		{
			// For a selected resource named "Room 1" this gives the caption followed by a space
			// and "Room 1" in quotes.
			return askAgainDeleteCaption + " \"" + GetSelectedResourceName() + "\"";
		}

		private string GetAskAgainDeleteText()
		{
			return askAgainDeleteText1 + " \"" + GetSelectedResourceName() + "\" " + askAgainDeleteText2;
		}

		public override string GetAskDeleteCaption()
		{
			return askDeleteCaption + " \"" + GetSelectedResourceName() + "\"";
		}
		
		public override string GetAskDeleteText()
		{
			return askDeleteText + " \"" + GetSelectedResourceName() + "\"?";
		}

		public override string GetDescriptionText()
		{
			return infoText;
		}
        
		public override string GetInfoText()
		{
			return GetSelectedResourceName();
		}
		
		/// <summary>
		/// Returns an empty string when no row is selected, so the prompt and info texts still
		/// build, with empty quotes.
		/// </summary>
		private string GetSelectedResourceName()
		{
			ResourceRow resRow = (ResourceRow)GetSelectedRow();
			if (resRow != null)
				return resRow.Name;
			return "";
		}
        #endregion Overriden Methods
	}
}
