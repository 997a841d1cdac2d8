using System;
using System.ComponentModel;
using System.Windows.Forms;
using Jalrino.AdCalV2.MainGui;
using Jalrino.AdCalV2.Util;
using log4net;
using LorroDor.CustomControl;
using System.Collections;

namespace Jalrino.AdCalV2.Editor
{
	/// <summary>
	/// Summary description for Editor.
	/// </summary>
	public class RowEditor : LocalizableEditor, ISupportsEdit
	{
		/// <summary>
		/// Raised by RaiseModifiedEvent with the current row as its argument.
		/// </summary>
		public event RowModifiedHandler RowModified;

		private Container components = null;
		
		/// <summary>
		/// Held as object, so each subclass casts it to its own row type in its hooks.
		/// </summary>
		protected object row;

		protected ErrorProvider errorProvider	= null;
		
		protected FieldValidator validator		= null;
		
		protected Editor mediator;
		
		/// <summary>
		/// Holds only the non-nullable controls added through AddValidatorsText; ValidateFields
		/// checks just these for empty text.
		/// </summary>
		protected ArrayList fieldsToValidate	= null;
		
		protected bool isModified				= false;

		
		public object Row
		{
			get
			{
				return row;
			}
			set 
			{
				// Compares references, so assigning the row already held leaves the controls
				// untouched. A subclass must override UpdateFormFields before any row is assigned,
				// or the base version throws.
				if (row != value) 
				{
					row = value;
					UpdateFormFields();
				}
			}
		}

		public RowEditor()
		{
			InitializeComponent();

			this.TabStop = false;
			fieldsToValidate = new ArrayList();
			this.errorProvider = new ErrorProvider();

			// The validator shows its messages through errorProvider, so errorProvider has to
			// exist before the validator is created.
			validator = new FieldValidator(errorProvider);
			// Each time the editor becomes visible, SetFocusOnFirstField runs, including through
			// ISupportsEdit.Show.
			this.VisibleChanged += new EventHandler(RowEditor_VisibleChanged);
		}

		protected virtual void UpdateDatabase()
		{
			throw new NotImplementedException("virtual method UpdateDatabase() not implemented");
		}

		protected virtual void UpdateFromForm()
		{
			throw new NotImplementedException("virtual method UpdateFromForm() not implemented");
		}

		protected virtual void ClearFormFields()
		{
			throw new NotImplementedException("virtual method ClearFormFields() not implemented");
		}

		protected virtual void UpdateFormFields()
		{
			throw new NotImplementedException("virtual method UpdateFormFields() not implemented");
		}

		protected virtual void FormatTextInput()
		{
			throw new NotImplementedException("virtual method FormatTextInput() not implemented");
		}

		protected virtual void EnableFields(bool enable)
		{
			throw new NotImplementedException("EnableFields() not implemented for editor " + this.Name);
		}
		
		/// <summary>
		/// Sets the focus on first field.
		/// </summary>
		public virtual void SetFocusOnFirstField()
		{
			// Only an instance still named "RowEditor" gets through without throwing. A subclass
			// that renames itself in its own InitializeComponent must override this, or showing it
			// throws.
			if (this.Name != "RowEditor") 
			{
				throw new NotImplementedException("SetFocusOnFirstField() not implemented for editor " + this.Name);
			}
		}

		/// <summary>
		/// Gets the caption text.
		/// </summary>
		/// <returns></returns>
		public virtual string GetCaptionText()
		{
			throw new NotImplementedException("RowEditor.GetCaptionText " + this.Name);
		}

		#region protected functions
		/// <summary>
		/// Raises the modified event.
		/// </summary>
		protected void RaiseModifiedEvent()
		{
			if (RowModified != null) 
			{
				RowModified(this, new RowEventArgs(row));
			}
		}
		
		
		public bool ValidateFields()
		{
			// Checks every listed control instead of stopping at the first failure. With two
			// required fields where one is empty, it marks that one and returns false.
			bool bRet = true;
      
			foreach(Control ctrl in fieldsToValidate)
			{
				if (ctrl.Text.Length == 0)
				{
					errorProvider.SetError(ctrl, "Enter text");
					bRet = false;
				}
			}
			return bRet;
		}

		protected void InitCheckBox(CheckBox ctrl)
		{
			ctrl.CheckedChanged += new EventHandler(FormFieldChanged);
		}

		protected void InitText(TextBox ctrl, Type t, bool nullable)
		{
			ctrl.TextChanged += new EventHandler(FormFieldChanged);

			AddValidatorsText(ctrl, t, nullable);
		}
		/// <summary>
		/// Adds validators and enables the control but hooks no TextChanged handler, so edits made
		/// here do not raise RowModified.
		/// </summary>
		protected void EnableText(TextBox ctrl, Type t, bool nullable)
		{
			AddValidatorsText(ctrl, t, nullable);

			ctrl.Enabled = true;
		}
		protected void EnableShortDate(TextBox ctrl, bool nullable)
		{
			AddValidatorsShortDate(ctrl, nullable);
			ctrl.Enabled = true;
		}

		protected void InitShortDate(TextBox ctrl, bool nullable)
		{
			ctrl.TextChanged += new EventHandler(FormFieldChanged);

			AddValidatorsShortDate(ctrl, nullable);
		}
		protected void InitList(ComboBox cbControl)
		{
			cbControl.SelectedIndexChanged += new EventHandler(FormFieldChanged);
		}
		protected void InitRadioBtn(RadioButton rbControl)
		{
			rbControl.CheckedChanged += new EventHandler(FormFieldChanged);
		}
		
		protected void SetText(TextBox ctrl, decimal val)
		{
			ctrl.Text = val.ToString();
		}

		protected void SetText(TextBox ctrl, int val)
		{
			ctrl.Text = val.ToString();
		}

		protected void SetText(TextBox ctrl, string val)
		{
			ctrl.Text = val;
		}

		protected void SetCheckBox(CheckBox ctrl, bool val)
		{
			ctrl.Checked = val;
		}
		
		protected void SetRadioBtn(RadioButton ctrl, int val)
		{
			// Any nonzero value checks the button; for example, 2 gives Checked true.
			ctrl.Checked = (val == 0) ? false : true;
		}

		protected void SetShortDate(TextBox ctrl, DateTime val)
		{
			ctrl.Text = val.ToShortDateString();
		}

		protected void SetShortDate(TextBox ctrl)
		{
			ctrl.Text = "";
		}
		
		protected void SetList(ComboBox cbControl, object[] list, string dispMbr, 
			string valueMbr, int selId)
		{
			cbControl.Items.Clear();
			cbControl.BeginUpdate();
		
			cbControl.Items.AddRange(list);
			
			cbControl.DisplayMember = dispMbr;
			cbControl.ValueMember   = valueMbr;
		
			// An id that matches nothing selects the first entry; an empty list selects nothing.
			cbControl.SelectedIndex = list.Length > 0 ? GetIndex(list, selId) : -1;
		
			cbControl.EndUpdate();
		}


		/// <summary>
		/// For a non-nullable string field, such as the calendar group name, this sets the OldLace
		/// background, adds the not-empty check and lists the control for ValidateFields. The type
		/// argument only adds a decimal, integer or date check.
		/// </summary>
		protected void AddValidatorsText(Control ctrl, Type type, bool nullable)
		{
			errorProvider.SetIconAlignment(ctrl, ErrorIconAlignment.MiddleLeft);
			
			if (!nullable)
			{
				ctrl.BackColor = System.Drawing.Color.OldLace;
				ctrl.Validating += new CancelEventHandler(validator.txtValidateNotEmpty);

				fieldsToValidate.Add(ctrl);
			}
			if(type == typeof(decimal))
			{
				ctrl.Validating += new CancelEventHandler(validator.txtValidateDecimal);
			}
				
			if (type == typeof(int))
			{
				ctrl.Validating += new CancelEventHandler(validator.txtValidateInteger);
			}
				
			if(type == typeof(DateTime))
			{
				ctrl.Validating += new CancelEventHandler(validator.txtValidateShortDate);
			}
		}

		protected void AddValidatorsShortDate(Control ctrl, bool nullable)
		{
			// The field is not added to fieldsToValidate, so ValidateFields never checks it; only
			// its Validating handlers check it.
			if (!nullable)
			{
				ctrl.BackColor = System.Drawing.Color.OldLace;
				ctrl.Validating += new CancelEventHandler(validator.txtValidateNotEmpty);
			}
			ctrl.Validating += new CancelEventHandler(validator.txtValidateShortDate);
		}
		
		#endregion	
		
		/// <summary>
		/// Formfields the changed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected  void FormFieldChanged(object sender, System.EventArgs e)
		{
			//// WORKAROUND - får 'onchange' vid första envent.focused då texten fyllts i programmatiskt
			if(((Control)sender).Focused)
			{
				// Only a focused control raises the event, so text set by code, for example
				// through SetText, does not mark the row as modified.
				this.RaiseModifiedEvent();
			}
		}

		private int GetIndex(object[] c, int id)
		{
			// Matches the id against each item's GetHashCode and returns the first hit, or 0 if
			// none match. For items hashing to 5, 7 and 9, id 7 gives 1 and id 4 gives 0.
			for (int i=0; i < c.Length; i++)
			{
				if (c[i].GetHashCode() == id)
					return i;
			}
			return 0;
		}
		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/> and optionally releases the managed resources.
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
			// RowEditor
			// 
			this.Name = "RowEditor";
			this.Size = new System.Drawing.Size(490, 600);
		}
 
		/// <summary>
		/// Like the other ISupportsEdit members here, this throws unless a subclass overrides it.
		/// </summary>
		public virtual EditState GetState()
		{
			throw new NotImplementedException();	
		}

		/// <summary>
		/// Gets the description text.
		/// </summary>
		/// <returns></returns>
		public virtual string GetDescriptionText()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Gets the info text.
		/// </summary>
		/// <returns></returns>
		public virtual string GetInfoText()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Validates and saves changes in row
		/// </summary>
		/// <returns></returns>
		public virtual bool SaveRow()
		{
			throw new NotImplementedException("SaveRow is not implemented by roweditor " + this.Name);
		}

		private void RowEditor_VisibleChanged(object sender, EventArgs e)
		{
			if (this.Visible) 
			{
				SetFocusOnFirstField();
			}
		}


		void ISupportsEdit.Show()
		{
			// Forwards to Control.Show, which raises VisibleChanged and moves the focus to the
			// first field.
			base.Show();
		}
		void ISupportsEdit.Hide()
		{
			base.Hide();
		}
	}
}
