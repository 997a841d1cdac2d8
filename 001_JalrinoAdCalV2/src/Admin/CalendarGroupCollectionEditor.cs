using System;
using System.ComponentModel;
using System.Windows.Forms;
using LorroDor.CustomControl;
using LorroDor.RemoteEvent;
using Jalrino.AdCalV2.Util;
using log4net;
using Jalrino.AdCalV2.Editor;
using Jalrino.AdCalV2.Db;

namespace Jalrino.AdCalV2.Admin
{
	/// <summary>
	/// Summary description for CalendarGroupCollectionEditor.
	/// </summary>
	public class CalendarGroupCollectionEditor : CollectionEditor
	{
		private Container components = null;

		private static readonly ILog logger = LogManager.GetLogger(typeof(CalendarGroupCollectionEditor));

		/// <summary>
		/// These Swedish defaults are replaced in the constructor from the Admin resources; being
		/// static, every new instance overwrites them for all.
		/// </summary>
		private static string askDeleteCaption	= "Ta bort";
		private static string askDeleteText		= "Ta bort Kalenderflik";
		private static string infoText			= "Kalenderflikar";
		private static string groupNameColumn	= "Gruppnamn";
		
		/// <summary>
		/// Initializes a new instance of the <see cref="CalendarGroupCollectionEditor"/> class.
		/// </summary>
		public CalendarGroupCollectionEditor()
		{
			InitializeComponent();

			// get resource manager
			base.resMgr = ResMgrFactory.GetResMgr(ResMgrFactory.Admin);

			// get texts for forms caption and infotext
			askDeleteCaption	= AdCalV2.Util.ResUtil.GetResourceString("askDelGroupCaption",	resMgr);
			askDeleteText		= AdCalV2.Util.ResUtil.GetResourceString("askDelGroupText",		resMgr);				
			infoText			= AdCalV2.Util.ResUtil.GetResourceString("groupsInfoText",		resMgr);
			groupNameColumn		= AdCalV2.Util.ResUtil.GetResourceString("groupNameColumn",		resMgr);
			
			// Must run after the resource lookup above, or the column header falls back to the
			// built-in default.
			InitGridColumns();
		}


		#region CollectionEditor implementation
		/// <summary>
		/// Inits the grid columns.
		/// </summary>
		protected override void InitGridColumns()
		{
			lvCollection.ClearColumns();
			lvCollection.AddColumn(groupNameColumn);
		}

		/// <summary>
		/// Fills the list.
		/// </summary>
		protected override void FillList()
		{
			try
			{
				using (AdCalDb db = new AdCalDb())
				{
					CalendarGroupRow[] calGrpRows = db.CalendarGroupCollection.GetAll();

					// EndUpdate is skipped if anything below throws, which leaves the list without
					// redraws until the editor is rebuilt.
					lvCollection.BeginUpdate();

					lvCollection.Items.Clear();

					foreach (CalendarGroupRow calGrpRow in calGrpRows)
					{
						AddRow(calGrpRow, false);
					}

					// select first row
					if (lvCollection.Items.Count > 0) 
					{
						// Only the first row is selected; an empty result leaves nothing selected.
						lvCollection.Items[0].Selected = true;
					}

					lvCollection.EndUpdate();
				}//using
			}
			catch (Exception ex)
			{

				CalUtil.ShowDefaultError(logger, ex);
			}
			
		}

		/// <summary>
		/// The row object is stored in Tag so selection and UpdateInList can find the record again
		/// by reference.
		/// </summary>
		private void AddRow(CalendarGroupRow calGrpRow, bool selectRow)
		{
			// add row to ui list
			ListViewItem item = new ListViewItem(calGrpRow.Description);

			// save record in rowdata
			item.Tag = calGrpRow;

			lvCollection.Items.Add(item);

			// select if necessary
			if (selectRow) 
			{
				item.Selected = true;
				item.Focused  = true;
			}
		}


		/// <summary>
		/// Updates the in list.
		/// </summary>
		/// <param name="row">The row.</param>
		protected override void UpdateInList(object row)
		{		
			CalendarGroupRow rowUpd = (CalendarGroupRow)row;

			ListViewItem item = lvCollection.GetListViewItem(rowUpd);

			if (item != null) 
			{
				// Only the first column is refreshed, which matches the single column set up in
				// InitGridColumns.
				item.SubItems[0].Text = rowUpd.Description;
			}
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.ComponentModel.Component"/> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			// 
			// CalendarGroupCollectionEditor
			// 
			this.Name = "CalendarGroupCollectionEditor";
		}

		/// <summary>
		/// Adds the new row.
		/// </summary>
		/// <returns></returns>
		public override object AddNewRow()
		{
			try 
			{
				// add new item to list
				CalendarGroupRow calGrpRow = new CalendarGroupRow();
				
				// The unsaved row goes into the list and is selected first, because OpenRow edits
				// whatever row is selected.
				AddRow(calGrpRow, true);

				// show in row editor and return result
				return OpenRow();
			}
			catch (Exception ex)
			{		
				// Any failure, including one from the edit dialog, is shown and then reported as
				// "nothing added".
				CalUtil.ShowDefaultError(logger, ex);
				return null;
			}
		}

		/// <summary>
		/// Deletes the row.
		/// </summary>
		/// <returns></returns>
		public override bool DeleteRow()
		{
			try 
			{
				using (AdCalDb db = new AdCalDb())
				{
					// With no selection this is a no-op and still returns true.
					if (lvCollection.GetSelectedDataRow() != null) 
					{
						CalendarGroupRow row = (CalendarGroupRow)lvCollection.GetSelectedDataRow();
						
						// Delete 
						db.CalendarGroupCollection.Delete(row);

						// remove from list
						lvCollection.DeleteSelectedRows();

						// raise remote event of deleted calgrp
						RaiseDeleteCalGrpRemoteEvent(row);
					}
				}

				return true;
			}
			catch (Exception)
			{
				throw;
			}
		}

		private void RaiseDeleteCalGrpRemoteEvent(CalendarGroupRow row)
		{
			RemoteEventUtil.RaiseCalGrpRemoteEvent(row.CalGrpId, CalGrpRemoteEventData.CalGrpEventType.GrpDeleted);
		}

		/// <summary>
		/// Opens the row.
		/// </summary>
		/// <returns></returns>
		public override object OpenRow()
		{
			try 
			{
				Cursor.Current = Cursors.WaitCursor;
				
				// Null when nothing is selected; the caller then gets null just as for a cancelled
				// dialog.
				CalendarGroupRow row = (CalendarGroupRow)GetSelectedRow();
				
				if (row == null) 
				{
					return null;
				}
				
				using (CalGrpEditForm dlgCalGrpEdit	= new CalGrpEditForm())
				{
					dlgCalGrpEdit.Row = row;
					
					DialogResult result = dlgCalGrpEdit.ShowDialog();
					
					if (result == DialogResult.OK) 
					{
						// Returning the row tells the caller the dialog was confirmed; any other
						// result gives null.
						return row;
					}
				}

				return null;
			}
			finally 
			{
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Gets the ask delete caption.
		/// </summary>
		/// <returns></returns>
		public override string GetAskDeleteCaption()
		{
			// Without a selection the group name is empty, leaving a trailing space after the
			// caption.
			return askDeleteCaption + " " + GetSelectedGroupName();
		}

		/// <summary>
		/// Gets the ask delete text.
		/// </summary>
		/// <returns></returns>
		public override string GetAskDeleteText()
		{
			return askDeleteText + " " + GetSelectedGroupName() + "?";
		}
	
		/// <summary>
		/// Gets the info text.
		/// </summary>
		/// <returns></returns>
		public override string GetInfoText()
		{
			return GetSelectedGroupName();
		}


		/// <summary>
		/// Gets the description text.
		/// </summary>
		/// <returns></returns>
		public override string GetDescriptionText()
		{
			return infoText;
		}

		private string GetSelectedGroupName()
		{
			CalendarGroupRow row = (CalendarGroupRow)GetSelectedRow();

			if (row != null)
			{
				return row.Description;
			}

			return "";
		}

		#endregion

		
	}
}
