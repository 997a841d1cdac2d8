using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Resources;
using Jalrino.AdCalV2.MainGui;

namespace Jalrino.AdCalV2.Editor
{
	/// <summary>
	/// Base control that copies translated captions from a resource set onto its child controls,
	/// matched by control name.
	/// </summary>
	public class LocalizableEditor : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private bool isLocalized = false;
		protected ResourceManager resMgr = null;

		public LocalizableEditor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Gets a string from the given resource manager.
		/// </summary>
		/// <param name="name">resource name</param>
		/// <param name="resourceManager">the resource manager to read from</param>
		/// <returns>the resource string</returns>
		public string GetResourceString(string name, ResourceManager resourceManager)
		{
			// A missing resource manager or a missing entry is treated as an error here, unlike
			// Localize, which skips missing entries.
			if (resourceManager == null)
			{
				throw new Exception("LocalizableEditor.GetResourceString() Resource Manager not set");
			}

			string resourceValue = resourceManager.GetString(name);
			if (resourceValue == null)
			{
				throw new Exception("LocalizableEditor.GetResourceString() Could not find resource string for: " + name);
			}
			return resourceValue;
		}

		/// <summary>
		/// The manager must be stored before Localize runs, because Localize reads the field. The
		/// flag is set afterwards, so later Localize calls return without doing anything.
		/// </summary>
		public void SetLocalization(ResourceManager resMgr)
		{
			this.resMgr = resMgr;
			
			Localize();

			isLocalized = true;
		}

		public void Localize()
		{
			Localize(Controls);			
		}

		private void Localize(System.Windows.Forms.Control.ControlCollection cc)
		{
			if (isLocalized) return;
			if (cc == null) return;

			foreach(Control c in cc)
			{
				// A nested editor is localized with its own resource manager, not this one. If
				// that manager is not set and the nested editor has named children, this throws.
				if (c is LocalizableEditor)
				{
					LocalizableEditor le = (LocalizableEditor)c;
					le.Localize();
				}
				else
				{
					// Children are done before the parent's own caption, and a control whose name
					// has no entry keeps its designer text.
					if (c.Controls.Count > 0) Localize(c.Controls);

					if (c.Name != null)
					{
						if (resMgr == null) 
							throw new NullReferenceException("Resource manager not set for Editor: " + this.Name);					
					
						string s = this.resMgr.GetString(c.Name);						
						if (s != null)
						{
							c.Text = s;
						}
					}
				}
			}
		}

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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
