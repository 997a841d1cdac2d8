/*
 * Shows one bold link per active calendar resource, stacked top to bottom in a scrolling panel.
 * Each link has a tooltip in HTML-like markup, built from the resource's notes and its treatments
 * with price and time. LoadResources rebuilds every link from the database. Mediator events for
 * one resource or for all resources are queued with BeginInvoke onto the control's thread. There,
 * UpdateResource either patches a single link in place or falls back to a full reload. Clicking a
 * focused link selects its resource through the mediator, first switching the mediator's calendar
 * group when the resource has one.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Jalrino.AdCalV2.Editor;
using Jalrino.AdCalV2.Db;
using System.Text;
using Jalrino.AdCalV2.Util;
using log4net;

namespace Jalrino.AdCalV2.DayCal
{
	/// <summary>
	/// A quick navigation bar for resources.
	/// This class if of type 
	/// 
	/// <pre>UserControl</pre> 
	/// .
	/// 
	/// <pre>Date: 11/1/04
	/// Time: 7:46 AM</pre> 
	/// </summary>
	public class ResQuickNavEditor : UserControl
	{
		/// <summary>
		/// Vertical spacing in pixels between links. With LnkXPos and LnkYPosStart it fixes each
		/// link's position: the third link (lnkCount 2) goes at (8, 8 + 2*20 = 48).
		/// </summary>
		private const int LnkHSpace = 20;
		private const int LnkXPos = 8;
		private const int LnkYPosStart = 8;
		/// <summary>One font for all links, released with the bar.</summary>
		private Font lnkFont = new Font("Tahoma",10,FontStyle.Bold);
		private static readonly ILog logger = LogManager.GetLogger(typeof (ResQuickNavEditor));
		
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Tooltip manager keyed by each link's window handle; SetToolTip modifies or adds the
		/// entry for a link.
		/// </summary>
		private VXPLibrary.VXPTooltipManager vxpToolTip;

		/// <summary>
		/// Link clicks read this and change its current calendar group and selected resource, so
		/// clicks only act once SetMediator has run.
		/// </summary>
		private CalendarEditor mediator;
		public void SetMediator(CalendarEditor me)
		{
			mediator = me;

			// subscribe to events
			mediator.ResourceChanged += new ResourceChangedHandler(mediator_ResourceChanged);
			mediator.ResourcesChanged += new EventHandler(mediator_ResourcesChanged);
		}
        /// <summary>
        /// Number of links added since the last clear; it gives the next link's row and is reset to
        /// zero in ClearResources.
        /// </summary>
        int lnkCount = 0;
        /// <summary>
        /// Fallback labels for tooltip text; the constructor overwrites each one with the localized
        /// resource string.
        /// </summary>
        string toolTipNotesHeader = "Anteckningar";
        string toolTipServicesHeader = "Tjänster";
        string toolTipPrice = "Pris";
        string toolTipTime = "Tid";
        string toolTipNoServices = "(Inga tjänster)";

		public ResQuickNavEditor()
		{
			// required for windows forms designer
			InitializeComponent();

			System.Resources.ResourceManager resMgr = ResMgrFactory.GetResMgr(ResMgrFactory.Resource);
			this.toolTipNotesHeader = ResUtil.GetResourceString("toolTipNotesHeader", resMgr);
			this.toolTipServicesHeader = ResUtil.GetResourceString("toolTipServicesHeader", resMgr);
			this.toolTipPrice = ResUtil.GetResourceString("toolTipPrice", resMgr);
			this.toolTipTime = ResUtil.GetResourceString("toolTipTime", resMgr);
			this.toolTipNoServices = ResUtil.GetResourceString("toolTipNoServices", resMgr);

			TabStop = false;
			//tooltips
			vxpToolTip = new VXPLibrary.VXPTooltipManager();
			vxpToolTip.ShowDelay = 0;
			vxpToolTip.HideDelay = 0;
			vxpToolTip.tool.FadeHide = 1;
			vxpToolTip.tool.FadeShow = 1;
			vxpToolTip.tool.Round = 3;
			vxpToolTip.tool.HasBorder = true;
			vxpToolTip.tool.HasShadow = true;
			vxpToolTip.tool.HasTail = true;
			vxpToolTip.Active = true;

			// The first set of links is built during construction, before any mediator is set.
			LoadResources();
		}

		private void ClearResourceLinks()
		{
			if (this.Controls == null)
				return;

			try
			{
				int i = 0; 
				// i stays 0, so each pass removes and disposes the first child until no children
				// remain.
				while(i< Controls.Count)
				{	
						Control c = Controls[i];
						Controls.RemoveAt(i);
						c.Dispose();
				}
			}
			catch (System.Exception exc)
			{
				// A failure is logged and not rethrown, which can leave the remaining links in
				// place.
				logger.Error("Clear resource links in resquicknavbar failed",exc);
			}
		}

		private void ClearResources()
		{
			// Reset together with removing the links, so a reload stacks new links from
			// LnkYPosStart again.
			lnkCount = 0;
			ClearResourceLinks();
		}

		private delegate void RefreshResourceHandler(ResourceRow res);
		private void RefreshResource(ResourceRow res)
		{
			object[] arg = new object[1] {res};

			// BeginInvoke queues the update onto the thread that owns the control and returns
			// without waiting, so the calling thread never touches the links directly.
			BeginInvoke(new RefreshResourceHandler(UpdateResource), arg);
		}

		private void UpdateResource(ResourceRow res)
		{
			// update resource row
			// Reload all if resource is NOT control (if for example visible has changed!
			try
			{
				
				// Links are matched by the ResId of the row kept in their Tag.
				foreach (Control c in Controls)
				{
					if (c != null && c is LorroDor.CustomControl.CLinkLabel)
					{
						ResourceRow r = (ResourceRow)c.Tag;
						if (r.ResId == res.ResId)
						{
							// ShowInCal?
							if (c == null || !res.ShowInCalBool )
							{
								logger.Debug("Recieved remote event update of resource with visible flag changed, reload all resources");
								// LoadResources rebuilds Controls, so the loop returns at once
								// instead of enumerating the changed collection.
								LoadResources();
								return;
							}
							else
							{
								// The resource is still shown, so this link is patched in place,
								// keeping its position, and its tooltip is rebuilt from the new
								// row.
								c.Tag = res;
								c.Text = res.ShortName;
								SetToolTip((LorroDor.CustomControl.CLinkLabel)c);
								return;
							}
						}

					}
				}
				// No link matched: a resource now shown in the calendar gets one by a reload.
				if (res.ShowInCalBool)
					LoadResources();
				return;
			}
			catch (System.Exception exc)
			{
				logger.Error("Could not update resources in Quick nav bar when recieving resource update remote event.",exc);
			}
		}
		private delegate void RefreshResourcesHandler();
		public void RefreshResources()
		{
			// Same queuing as RefreshResource, but every link is rebuilt.
			BeginInvoke(new RefreshResourcesHandler(LoadResources));
		}

		private void LoadResources()
		{
			try
			{
				// Layout is suspended while links are removed and added, and resumed in finally
				// even when the database read fails.
				this.SuspendLayout();
				ClearResources();

				using (AdCalDb db = new AdCalDb())
				{
					// Only the resources returned here get links, placed top to bottom in the
					// order given.
					ResourceRow[] resources = db.ResourceCollection.GetAllActiveCalResources();
				
					foreach(ResourceRow res in resources)
					{
						AddResourceLink(res);
					}
				}
			}
			catch (Exception exc)
			{
				Util.CalUtil.ShowDefaultError(logger,exc);
			}
			finally
			{
				this.ResumeLayout();
			}
		}

		private void AddResourceLink(ResourceRow res)
		{
			LorroDor.CustomControl.CLinkLabel lnk = CreateLinkLabel(res);

			Controls.Add(lnk);
		}

		private LorroDor.CustomControl.CLinkLabel CreateLinkLabel(ResourceRow res)
		{
			// create link label
			LorroDor.CustomControl.CLinkLabel lnkRes = new LorroDor.CustomControl.CLinkLabel();
			// Positioned from lnkCount before it is incremented below, so links stack in the order
			// they are added.
			lnkRes.Location = new Point(LnkXPos,LnkYPosStart + (lnkCount*LnkHSpace));
			// The row kept in Tag is what tooltips, updates and clicks read back.
			lnkRes.Tag = res;
			lnkRes.AutoSize = true;
			// All links share lnkFont; Dispose releases it only after the links are cleared.
			lnkRes.Font = lnkFont;
			lnkRes.LinkColor = Color.Black;
			lnkRes.ActiveLinkColor = CalendarColors.BabyBlue;
			lnkRes.TabStop = false;
			lnkRes.Visible = true;
			lnkRes.Name="lnk" + res.ShortName;
			lnkRes.Text = res.ShortName;
			lnkRes.LinkClicked +=new LinkLabelLinkClickedEventHandler(lnk_LinkClicked);
			
			SetToolTip(lnkRes);

			lnkCount++;
			return lnkRes;
		}

		private void SetToolTip(LorroDor.CustomControl.CLinkLabel	lnk)
		{
			// setup tooltip
			StringBuilder sb = new StringBuilder();

			// Builds the bold name first, then a notes section if there are notes, then a services
			// section.
			ResourceRow res = (ResourceRow)lnk.Tag;
			
			sb.Append("<body bgcolor=lightyellow text=black><b>");
			sb.Append(res.ShortName);
			sb.Append("</b>");
			sb.Append("<hr color=yellow size=1>");
			
			string comments = "";
			if (res.Comments.Length > 0)
			{
				comments = res.Comments;
				try
				{
					// Line breaks become break tags so that multi-line notes keep their lines in
					// the tooltip markup.
					comments = comments.Replace(Environment.NewLine,"<br>");
				}
				catch(Exception)
				{}

				sb.Append("<font color=black>");
				sb.Append("<br>");
				sb.Append("<i>");
                sb.Append(this.toolTipNotesHeader);
				sb.Append("</i>");
				sb.Append("<hr color=yellow size=1>");

				sb.Append("<font color=black>");
				sb.Append(comments);
				sb.Append("<br>");
			}

			string servicesList = GetResourceTreatmentList(res);

			// On a database error the list is empty, so the services section is left out. With no
			// treatments, the no-services text still appears under the header.
			if (servicesList.Length > 0)
			{
				sb.Append("<br>");
				sb.Append("<i>");
				sb.Append(this.toolTipServicesHeader);
				sb.Append("</i>");
				sb.Append("<hr color=yellow size=1>");

				sb.Append(servicesList);
			}
			// update the existing tooltip, or add a new one
			if (!vxpToolTip.windows.Modify(lnk.Handle.ToInt32(),sb.ToString()))
				vxpToolTip.windows.Add(lnk.Handle.ToInt32(),sb.ToString());
		}

		private string GetResourceTreatmentList(ResourceRow res)
		{
			
			try
			{
				// Resourcesvcs
				StringBuilder rvc = new StringBuilder();
				
				using (AdCalDb db = new AdCalDb())
				{
					ResourceTreatmentRow[] rsvcs = db.ResourceTreatmentCollection.GetTreatmentsByResId(res.ResId);

					// The separator is empty before the first row and a break tag after it, so two
					// rows give " A (...)<br> B (...)" with no leading or trailing break.
					string sep = "";
					foreach(ResourceTreatmentRow row in rsvcs)
					{
						rvc.Append(sep);
						rvc.Append(" ");
						rvc.Append(row.Description);
						rvc.Append(" (");
						rvc.Append(this.toolTipPrice);
						rvc.Append(" ");
						// "c" formats the price as currency in the current culture.
						rvc.Append((row.Price).ToString("c"));
						rvc.Append(" ");
						rvc.Append(this.toolTipTime);
						rvc.Append(" ");
						rvc.Append(row.TrtTime);
						rvc.Append(")");
						sep = "<br>";
					}
				}

				if (rvc.Length > 0)
					return rvc.ToString();
				else
					return this.toolTipNoServices;
			}
			catch (Exception exc)
			{
				// Shows the error and returns an empty string, which SetToolTip treats as having
				// no services section.
				CalUtil.ShowDefaultError(logger,exc);
				return "";
			}
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Links are removed and disposed before the shared font they use.
				ClearResources();
				lnkFont.Dispose();
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// ResQuickNavEditor
			// 
			this.AutoScroll = true;
			this.Name = "ResQuickNavEditor";

		}
		#endregion

		private void mediator_ResourceChanged(object sender, RowEventArgs rce)
		{
			try
			{
				ResourceRow res = (ResourceRow)rce.Row;
				// The row is cast to ResourceRow; any other row type throws, and the exception is
				// reported below.
				RefreshResource(res);
			}
			catch (Exception exc)
			{
				CalUtil.ShowDefaultError(logger,exc);
				
			}
		}

		private void mediator_ResourcesChanged(object sender, EventArgs e)
		{
			RefreshResources();
		}

		private void lnk_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				LorroDor.CustomControl.CLinkLabel lnk = (LorroDor.CustomControl.CLinkLabel)sender;

				ResourceRow res = (ResourceRow)lnk.Tag;
				
				//if not focused, return
				if (!lnk.Focused)
					return;

				// A CalGrpId of 0 means the resource has no calendar group. If any group exists,
				// the user is told to assign one and nothing is selected. With no groups at all,
				// the resource is selected in the current group.
				if (res.CalGrpId == 0)
				{
					// Check if there are calgroups to select here
					int calGroupCount = 0;
					using(AdCalDb db = new AdCalDb())
					{
						calGroupCount = db.CalendarGroupCollection.GetAll().Length;
					}
					
					if (calGroupCount > 0)
					{
						MessageBox.Show(this,res.ShortName + " har ingen vald kalenderflik. Ange kalenderflik för resursen under Administrera>Resurser...","Kalenderflik ej vald för " + res.ShortName,MessageBoxButtons.OK,MessageBoxIcon.Information);
					}
					else
					{
						// mediator change resource event
						mediator.SelectResource(res);
					}
				}
				else
				{
					// valid cal group selected.
					using(AdCalDb db = new AdCalDb())
					{
						// The mediator's group is switched before the selection, so the resource
						// is selected within its own calendar group.
						mediator.CurrentCalGroup = db.CalendarGroupCollection.GetByPrimaryKey(res.CalGrpId);
						mediator.SelectResource(res);
					}
				}
				
			}
			catch (Exception exc)
			{
				CalUtil.ShowDefaultError(logger,exc);
			}
		}
	}
}
