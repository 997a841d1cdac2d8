using System;
using System.ComponentModel;
using System.Windows.Forms;
using LorroDor.CustomControl;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.Util;
using Jalrino.AdCalV2.Editor;

namespace Jalrino.AdCalV2.Admin
{
	/// <summary>
	/// Summary description for CalGrpAdminForm.
	/// </summary>
	public class CalGrpAdminForm : AdminForm 
	{
		/// <summary>
		/// Static field initialised from the base form's resource manager, so it is read once, the
		/// first time this form type is used.
		/// </summary>
		private static string formCaption = Jalrino.AdCalV2.Util.ResUtil.GetResourceString("calGrpAdminCaption", resMgr);		
		private CalendarGroupCollectionEditor calendarGroupCollectionEditor1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		public CalGrpAdminForm()
		{			
			this.InitializeComponent();
			this.Text = formCaption;

			this.NewBtnIcon = (int)NewButtonIcons.CalendarGroups;

			// The editor has to know its admin form before the selection handlers are attached and
			// the UI state is set.
			this.calendarGroupCollectionEditor1.SetAdminEditor(this);
			this.calendarGroupCollectionEditor1.RowSelected += new RowSelectedHandler(OnRowSelected);
			this.calendarGroupCollectionEditor1.RowUnSelected += new RowUnSelectedHandler(OnRowUnSelected);
			this.calendarGroupCollectionEditor1.Select();
			// Sets the buttons for the first row that FillList may already have selected.
			this.SetUIState(this.calendarGroupCollectionEditor1);
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Form"/> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			calendarGroupCollectionEditor1 = new CalendarGroupCollectionEditor();
			base.SuspendLayout();
			// 
			// calendarGroupCollectionEditor1
			// 
			calendarGroupCollectionEditor1.Dock = DockStyle.Fill;
			calendarGroupCollectionEditor1.Location = new System.Drawing.Point(0, 42);
			calendarGroupCollectionEditor1.Name = "calendarGroupCollectionEditor1";
			calendarGroupCollectionEditor1.Size = new System.Drawing.Size(664, 427);
			calendarGroupCollectionEditor1.TabIndex = 3;
			// 
			// CalGrpAdminForm
			// 
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			ClientSize = new System.Drawing.Size(664, 485);
			Controls.Add(calendarGroupCollectionEditor1);
			Name = "CalGrpAdminForm";
			base.Controls.SetChildIndex(calendarGroupCollectionEditor1, 0);
			base.ResumeLayout(false);

		}
		protected override string GetAskDeleteCaption()
		{
			return this.calendarGroupCollectionEditor1.GetAskDeleteCaption();
		}


		protected override string GetAskDeleteText()
		{
			return this.calendarGroupCollectionEditor1.GetAskDeleteText();
		}

		/// <summary>
		/// Called when [row selected].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="rce">The <see cref="Jalrino.AdCalV2.Editor.RowEventArgs"/> instance containing the event data.</param>
		protected void OnRowSelected(object sender, RowEventArgs rce)
		{
			// Select and unselect both recompute the button state from the editor's current
			// selection.
			this.SetUIState(this.calendarGroupCollectionEditor1);
		}

		/// <summary>
		/// Called when [row un selected].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="rce">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void OnRowUnSelected(object sender, EventArgs rce)
		{
			this.SetUIState(this.calendarGroupCollectionEditor1);
		}

		

		
		
	}
}
