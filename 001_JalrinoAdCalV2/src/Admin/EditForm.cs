/*
 * Base dialog for editing one row. It supplies the Ok and Cancel buttons, the modified flag and
 * the ask-to-save logic. Subclasses supply Row, OnOkClicked, SetFocusOnEditor and GetCaptionText,
 * whose base versions throw NotImplementedException; the last two throw only when Name is not
 * "EditForm". A subclass hooks its editor to OnRowModified, and both Cancel and any close without
 * DialogResult.OK go through the save prompt. A Cancel answer travels in cancelClose to the
 * Closing handler, which then vetoes the close.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using log4net;
using Jalrino.AdCalV2.Editor;
using Jalrino.AdCalV2.Util;
using LorroDor.CustomControl;

namespace Jalrino.AdCalV2.Admin
{
    public class EditForm : System.Windows.Forms.Form
    {
        #region Gui fields
        protected CButton btnCancel;
        protected CButton btnOk;
        protected CGroupBox gpBottomLine;
        private System.Windows.Forms.Panel pnlBotton;
        #endregion
        #region Other Fields...


        /// <summary>
        /// Set by OnRowModified and cleared in this class only when the user declines to save.
        /// While it is false, OnCancelClicked asks nothing.
        /// </summary>
        protected bool isModified;
        /// <summary>
        /// Set when the user answers Cancel to the save prompt. CheckStayOpen consumes it to veto
        /// one close and then resets it.
        /// </summary>
        protected bool cancelClose;

        /// <summary>
        /// Subclasses must override both accessors, because the base getter and setter always
        /// throw.
        /// </summary>
        public virtual Object Row
        {
            get
            {
                throw new NotImplementedException("EditForm Row property not implemented for " + this.Name);
            }
            set
            {
                throw new NotImplementedException("EditForm Row property not implemented for " + this.Name);
            }
        }
        /// <summary>
        /// Defaults for the save prompt, replaced from the Common resource set in the constructor.
        /// </summary>
        protected string askToSaveText = "Spara ändringar?";
        protected string askToSaveCaption = "Spara";
        #endregion

        private System.ComponentModel.Container components = null;

        public EditForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            System.Resources.ResourceManager resMgr = ResMgrFactory.GetResMgr(ResMgrFactory.Common);
            this.btnOk.Text = ResUtil.GetResourceString("btnOk", resMgr);
            this.btnCancel.Text = ResUtil.GetResourceString("btnCancel", resMgr);

            this.askToSaveText = ResUtil.GetResourceString("saveChangesText", resMgr);
            this.askToSaveCaption = ResUtil.GetResourceString("saveChangesCaption", resMgr);

            // Until a row is modified, Enter triggers Cancel rather than Ok.
            this.SetCancelBtnAsDefault();
            this.isModified = false;
            this.cancelClose = false;

            // Closing routes window closes through the save prompt. Load sets the caption after
            // the subclass constructor has finished.
            this.Closing += new System.ComponentModel.CancelEventHandler(this.EditForm_Closing);
            this.Load += new System.EventHandler(this.EditForm_Load);
        }

        private void SetCancelBtnAsDefault()
        {
            AcceptButton = btnCancel;
            CancelButton = btnCancel;
        }

        private void SetOkBtnAsDefault()
        {
            CancelButton = btnCancel;
            AcceptButton = btnOk;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlBotton = new System.Windows.Forms.Panel();
            this.btnCancel = new LorroDor.CustomControl.CButton();
            this.btnOk = new LorroDor.CustomControl.CButton();
            this.gpBottomLine = new LorroDor.CustomControl.CGroupBox();
            this.pnlBotton.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBotton
            // 
            this.pnlBotton.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.btnCancel,
            this.btnOk,
            this.gpBottomLine});
            this.pnlBotton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBotton.Location = new System.Drawing.Point(0, 108);
            this.pnlBotton.Name = "pnlBotton";
            this.pnlBotton.Size = new System.Drawing.Size(314, 43);
            this.pnlBotton.TabIndex = 2;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.btnCancel.Location = new System.Drawing.Point(226, 13);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Avbryt";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.btnOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnOk.Location = new System.Drawing.Point(140, 13);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(80, 24);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "&Ok";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // gpBottomLine
            // 
            this.gpBottomLine.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right));
            this.gpBottomLine.Location = new System.Drawing.Point(8, 0);
            this.gpBottomLine.Name = "gpBottomLine";
            this.gpBottomLine.Size = new System.Drawing.Size(298, 8);
            this.gpBottomLine.TabIndex = 5;
            this.gpBottomLine.TabStop = false;
            // 
            // EditForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(314, 151);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.pnlBotton});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "EditForm";
            this.pnlBotton.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Private helper methods

        /// <summary>
        /// With no modification, OnCancelClicked does nothing itself.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.OnCancelClicked();
        }

        private void CloseForm()
        {
            Close();
        }
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            // Clears a veto left by an earlier Cancel answer, so it cannot block a close that
            // follows the save.
            this.cancelClose = false;
            this.OnOkClicked();
        }
        #endregion

        #region LORRODOR METHODS

        #region OKBUTTON_CLICKED
        /// <summary>
        /// Subclasses do the save here. It is called both from the Ok button and from a Yes answer
        /// to the save prompt.
        /// </summary>
        protected virtual void OnOkClicked()
        {
            throw new NotImplementedException("EditForm.OnOkClicked not implemented for form " + this.Name);
        }
        #endregion

        #region CANCELBUTTON_CLICKED
        /// <summary>
        /// Example: after an edit, answering Yes runs OnOkClicked, No discards the changes and
        /// closes, and Cancel leaves isModified true and sets cancelClose.
        /// </summary>
        protected void OnCancelClicked()
        {
            if (this.isModified)
            {
                System.Windows.Forms.DialogResult dlgResult = this.AskToSaveRow();
                if (dlgResult == DialogResult.Yes)
                {
                    this.OnOkClicked();
                }
                else if (dlgResult == DialogResult.No)
                {
                    this.cancelClose = false;
                    this.isModified = false;
                    this.CloseForm();
                }
                else
                {
                    // The form is not closed here. The flag only takes effect when a close is
                    // under way or follows, where CheckStayOpen cancels it.
                    this.cancelClose = true;
                }
            }
        }
        #endregion

        #region SETFOCUSONEDITOR
        /// <summary>
        /// Called after a vetoed close to put focus back on the editing control. The base version
        /// throws except on the bare EditForm instance.
        /// </summary>
        protected virtual void SetFocusOnEditor()
        {
            if (this.Name != "EditForm")
                throw new NotImplementedException("EditForm.SetFocusOnEditor not implemented for " + this.Name);
        }
        #endregion

        #region ASK_TO_SAVE_ROW
        /// <summary>
        /// Offers Yes, No and Cancel with Yes preselected, so pressing Enter saves.
        /// </summary>
        private System.Windows.Forms.DialogResult AskToSaveRow()
        {
            return MessageBox.Show(this,
                this.askToSaveText,
                this.askToSaveCaption,
                MessageBoxButtons.YesNoCancel,
                MessageBoxIcon.Warning,
                MessageBoxDefaultButton.Button1);
        }
        #endregion

        #region ROW_MODIFIED_EventHandler
        /// <summary>
        /// Handler for subclasses to attach to their editor's row events. Every change re-reads the
        /// caption through GetCaptionText.
        /// </summary>
        protected void OnRowModified(object sender, RowEventArgs rce)
        {
            this.isModified = true;
            this.SetOkBtnAsDefault();
            this.SetCaption();
        }
        #endregion

        #region SET_CAPTION

        private void SetCaption()
        {
            this.Text = this.GetCaptionText();
        }

        /// <summary>
        /// Subclasses return the window title, which is re-read after every change. The bare
        /// EditForm gets an empty title.
        /// </summary>
        protected virtual string GetCaptionText()
        {
            if (this.Name != "EditForm")
                throw new NotImplementedException("EditForm.GetCaptionText not implemented for " + this.Name);
            else
                return string.Empty;
        }

        #endregion

        #region WINDOW_EVENTS

        #region Closing
        /// <summary>
        /// A close with DialogResult.OK passes through untouched. Any other close is first checked
        /// for a pending veto and then routed through the save prompt.
        /// </summary>
        private void EditForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Mono raises Closing already when OnOkClicked sets DialogResult, before isModified is cleared.
            if (this.DialogResult == DialogResult.OK)
                return;
            // A veto left from an earlier Cancel answer stops this close without asking again.
            if (!CheckStayOpen(e))
            {
                this.OnCancelClicked();
                // Checked again so that a Cancel answer given in the prompt just shown cancels
                // this same close. After a Yes or No answer this handler does not cancel it.
                CheckStayOpen(e);
            }
        }

        /// <summary>
        /// When a veto is pending, cancels the close, resets the flag and returns focus to the
        /// editor, returning true. Otherwise it returns false.
        /// </summary>
        private bool CheckStayOpen(System.ComponentModel.CancelEventArgs e)
        {
            if (this.cancelClose)
            {
                e.Cancel = true;
                this.cancelClose = false;
                this.SetFocusOnEditor();
                return true;

            }
            else
                return false;
        }

        #endregion

        #region Load

        /// <summary>
        /// The caption is set here rather than in the constructor, because GetCaptionText is
        /// virtual and subclass overrides run here after construction.
        /// </summary>
        private void EditForm_Load(object sender, System.EventArgs e)
        {
            this.SetCaption();
            // The bottom panel is made taller when the separator line is shown.
            if (this.gpBottomLine.Visible)
                this.pnlBotton.Height = 45;
            else
                this.pnlBotton.Height = 40;
        }
        #endregion

        #endregion

        #endregion
    }
}
