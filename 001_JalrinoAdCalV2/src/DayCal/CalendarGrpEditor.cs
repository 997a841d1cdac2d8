/*
 * A tab strip with one tab per calendar group loaded from the database, sorted by description,
 * with each tab's Tag holding its CalendarGroupRow. Selecting a tab writes the group into the
 * mediator's CurrentCalGroup. The mediator's CalGrpChange event selects the matching tab in
 * return, and equality checks on both sides end that round trip. A remote refresh reloads the tabs
 * on the control's thread and keeps the previous selection when it still exists.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Jalrino.AdCalV2.Util;
using Jalrino.AdCalV2.Editor;
using Jalrino.AdCalV2.Db;
using log4net;

namespace Jalrino.AdCalV2.DayCal {
	public class CalendarGrpEditor : UserControl {
		#region Members
		private static readonly ILog logger = LogManager.GetLogger(typeof(CalendarGrpEditor));
		
		private delegate void RefreshGroupsHandler();

		private Crownwood.Magic.Controls.TabControl tabControl1;

		/// <summary>
		/// True while tabs are rebuilt, so SelectionChanged events from clearing and adding tabs
		/// are ignored. LoadGroups first runs in the constructor, before a mediator exists.
		/// </summary>
		private bool isLoading = false;

		private CalendarEditor mediator;

		private System.ComponentModel.Container components = null;

		private static int tabControlHeight = 28;

		#endregion Members
		#region Construction and Disposal


		public void SetMediator(CalendarEditor me) {
			mediator = me;
			mediator.RefreshGroups += new EventHandler(OnRefreshGroups);
			mediator.CalGrpChange += new CalGrpChangeHandler(mediator_CalGrpChange);
		}
				
		public CalendarGrpEditor() {
			InitializeComponent();
			tabControl1.MouseEnter += new EventHandler(tabControl1_MouseEnter);
			tabControl1.MouseLeave += new EventHandler(tabControl1_MouseLeave);
			LoadGroups();
			// Subscribed only after the first load, so that load cannot reach the still-null
			// mediator.
			SubscribeTabChangedEvent();
			tabControl1.Height = tabControlHeight;
			tabControl1.Dock = DockStyle.Top;
		}

		private void SubscribeTabChangedEvent() {
			tabControl1.SelectionChanged += new EventHandler(tabControl1_SelectionChanged);
		}		

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}
		#endregion Construction and Disposal
		private void InitializeComponent() {
			this.tabControl1 = new Crownwood.Magic.Controls.TabControl();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tabControl1.IDEPixelArea = true;
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.Size = new System.Drawing.Size(256, 28);
			this.tabControl1.TabIndex = 2;
			// 
			// CalendarGrpEditor
			// 
			this.Controls.Add(this.tabControl1);
			this.Name = "CalendarGrpEditor";
			this.Size = new System.Drawing.Size(256, 136);
			this.ResumeLayout(false);

		}
		#region Event handlers
		private void tabControl1_SelectionChanged(object sender, EventArgs e) {
			if(isLoading) return;
			if(tabControl1.SelectedTab == null) return;
			mediator.CurrentCalGroup = GetSelectedCalendarGroup();			
		}
		#endregion Event handlers

		#region Other
		private void LoadGroups() {
			using( AdCalDb db = new AdCalDb() ) {				
				try {
					isLoading = true;
					CalendarGroupRow[] calGrps = db.CalendarGroupCollection.GetAsArray(string.Empty, "Description ASC");
					tabControl1.SuspendLayout();
					tabControl1.TabPages.Clear();
					
					foreach(CalendarGroupRow row in calGrps) {
						Crownwood.Magic.Controls.TabPage page = new Crownwood.Magic.Controls.TabPage(row.Description);
						page.Tag = row;
						tabControl1.TabPages.Add(page);
					}					
					// With no groups the control hides itself. Otherwise SendToBack puts it first
					// in the parent's docking order, so it claims the bottom edge before the day
					// calendar fills the rest.
					if(tabControl1.TabPages.Count == 0) {
						this.Dock = DockStyle.None;
						this.Visible = false;
					} else {
						this.Dock = DockStyle.Bottom;
						this.Visible = true;
						this.SendToBack();
					}

				} catch(Exception ex) {
					CalUtil.ShowDefaultError(logger, ex);
				} finally {
					// Runs even when loading fails, so layout is always resumed and the loading
					// flag is always cleared.
					tabControl1.ResumeLayout();
					isLoading = false;
				}
			}
		}
		public CalendarGroupRow GetSelectedCalendarGroup() {
			// With no selected tab, a new empty row is returned instead of null.
			if(tabControl1.SelectedTab == null) return new CalendarGroupRow();
			return (CalendarGroupRow)tabControl1.SelectedTab.Tag;
		}

		
		private void tabControl1_MouseEnter(object sender, System.EventArgs e) {
			this.Cursor = Cursors.Hand;
		}

		private void tabControl1_MouseLeave(object sender, System.EventArgs e) {
			this.Cursor = Cursors.Default;
		}

		private void OnRefreshGroups(object sender, System.EventArgs e) {			
			// BeginInvoke queues the reload to run later on the thread that owns the control.
			this.BeginInvoke(new RefreshGroupsHandler(RefreshGroups));
		}	
		private void RefreshGroups() {
			try {
				// The selection is captured before LoadGroups clears the tabs, so it can be
				// restored afterwards.
				CalendarGroupRow selGrp = GetSelectedCalendarGroup();			
				LoadGroups();
				SelectGroup(selGrp);
			} catch(Exception ex) {
				CalUtil.ShowDefaultError(logger, ex);
			}
		}

		private void mediator_CalGrpChange(object calGrp, CalGrpInfoEventArgs calGrpInfo) {
			// Returns when there is no tab or the group is already shown, which ends the round
			// trip through the mediator.
			if(tabControl1.SelectedTab == null || tabControl1.SelectedTab.Tag.Equals(calGrpInfo.currentCalGrp)) return;
			SelectGroup(calGrpInfo.currentCalGrp);
		}
		private void SelectGroup(CalendarGroupRow grp) {
			bool found = false;
			foreach(Crownwood.Magic.Controls.TabPage page in tabControl1.TabPages) {
				if(page.Tag.Equals(grp)) {
					tabControl1.SelectedTab = page;
					found = true;
					break;
				}
			}
			// If no tab matches, the mediator is set to whatever tab is now selected, so it does
			// not keep a group that has no tab.
			if(!found) {
				mediator.CurrentCalGroup = GetSelectedCalendarGroup();
			}
		}
		#endregion
	}
	public class CalGrpInfoEventArgs : System.EventArgs {
		public readonly CalendarGroupRow currentCalGrp;
		public CalGrpInfoEventArgs(CalendarGroupRow currentCalGrp) {
			this.currentCalGrp = currentCalGrp;
		}
	}
}
