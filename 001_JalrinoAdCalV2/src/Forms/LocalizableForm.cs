/*
 * Fills in control captions from a ResourceManager, keyed by each control's Name. SetLocalization
 * stores the manager and then walks the form's controls recursively. Controls of type
 * Editor.LocalizableEditor localize themselves. Every other control has its children handled first
 * and then takes its Text from the matching resource string. GetResourceString is a separate
 * strict lookup that fails loudly.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

namespace Jalrino.AdCalV2.Forms
{
	/// <summary>
	/// Summary description for LocalizableForm.
	/// </summary>
	public class LocalizableForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        protected System.Resources.ResourceManager resMgr = null;
		public LocalizableForm()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Looks up the given manager, not the resMgr field, and throws instead of returning null
        /// when the key is missing.
        /// </summary>
        public string GetResourceString(string name, ResourceManager resourceMgr)
        {
            string s = resourceMgr.GetString(name);

            if (s == null)
            {
                throw new Exception("LocalizableForm.GetResourceString() Could not find resource string for: " + name);
            }

            return s;
        }

        public void SetLocalization(ResourceManager resMgr)
        {
            // Must be stored before walking, because Localize reads the field; a null manager
            // throws at the first non-editor control with a non-null Name.
            this.resMgr = resMgr;
            Localize(Controls);
        }
        private void Localize(System.Windows.Forms.Control.ControlCollection cc)
        {
            if (cc == null)
                return;

            foreach (Control c in cc)
            {
                // Editor subtrees are not descended into here, so the editor alone decides how its
                // children are localized.
                if (c is Editor.LocalizableEditor)
                {
                    Editor.LocalizableEditor le = (Editor.LocalizableEditor)c;
                    le.Localize();
                }
                else
                {
                    if (c.Controls.Count != 0)
                        this.Localize(c.Controls);
                    
                    if (c.Name != null)
                    {
                        if (this.resMgr == null)
                        {
                            throw new NullReferenceException("Resource manager not set for Form: " + this.Name);
                        }
                        string s = this.resMgr.GetString(c.Name);
                        // A missing key leaves the designer's text unchanged.
                        if (s != null)
                            c.Text = s;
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
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.Size = new System.Drawing.Size(300,300);
            this.Text = "LocalizableForm";
		}
		#endregion
	}
}
