using System;
using System.Drawing;
using System.Windows.Forms;

namespace LorroDor.CustomControl
{
	/// <summary>
	/// A label that turns into a text box when it is clicked (or entered), and back into a label
	/// when the focus leaves it. An empty one shows ClickToEditText. With ControlStyle ReadOnly it
	/// stays a label.
	/// </summary>
	public class CLabelEdit : UserControl
	{
		public enum CtrlStyle
		{
			Default,
			ReadOnly
		}

		public enum CtrlState
		{
			Empty,
			ReadOnly,
			Edit
		}

		private Label label;
		private CTextBox textBox;
		private string clickToEditText = "";
		private CtrlStyle controlStyle = CtrlStyle.Default;
		private CtrlState currentState = CtrlState.Empty;

		public CLabelEdit()
		{
			label = new Label();
			textBox = new CTextBox();
			SuspendLayout();
			label.Dock = DockStyle.Fill;
			label.TextAlign = ContentAlignment.MiddleLeft;
			label.AutoEllipsis = true;
			label.Click += new EventHandler(label_Click);
			textBox.Dock = DockStyle.Fill;
			textBox.Visible = false;
			textBox.TextChanged += new EventHandler(textBox_TextChanged);
			textBox.Leave += new EventHandler(textBox_Leave);
			Controls.Add(textBox);
			Controls.Add(label);
			Size = new Size(232, 20);
			ResumeLayout(false);
			UpdateLabel();
		}

		public override string Text
		{
			get { return textBox.Text; }
			set { textBox.Text = value; }
		}

		public int MaxLength
		{
			get { return textBox.MaxLength; }
			set { textBox.MaxLength = value; }
		}

		public bool BlockSqlChars
		{
			get { return textBox.BlockSqlChars; }
			set { textBox.BlockSqlChars = value; }
		}

		public TextBoxStyles TextBoxStyle
		{
			get { return textBox.TextBoxStyle; }
			set { textBox.TextBoxStyle = value; }
		}

		public int SelectionStart
		{
			get { return textBox.SelectionStart; }
			set { textBox.SelectionStart = value; }
		}

		public int TextLength
		{
			get { return textBox.TextLength; }
		}

		/// <summary>
		/// Shown, greyed, while the text is empty and the control may be edited.
		/// </summary>
		public string ClickToEditText
		{
			get { return clickToEditText; }
			set
			{
				clickToEditText = value == null ? "" : value;
				UpdateLabel();
			}
		}

		/// <summary>
		/// Default: a click turns the label into a text box. ReadOnly: it stays a label.
		/// </summary>
		public CtrlStyle ControlStyle
		{
			get { return controlStyle; }
			set
			{
				controlStyle = value;
				if (controlStyle == CtrlStyle.ReadOnly && currentState == CtrlState.Edit)
				{
					CurrentState = CtrlState.ReadOnly;
				}
				UpdateLabel();
			}
		}

		/// <summary>
		/// Empty or ReadOnly show the label (ReadOnly one that no click opens); Edit shows the text box.
		/// </summary>
		public CtrlState CurrentState
		{
			get { return currentState; }
			set
			{
				currentState = value;
				bool edit = currentState == CtrlState.Edit;
				textBox.Visible = edit;
				label.Visible = !edit;
				UpdateLabel();
				if (edit && !ContainsFocus && Visible)
				{
					textBox.Focus();
				}
			}
		}

		private bool IsEditable
		{
			get { return Enabled && controlStyle == CtrlStyle.Default && currentState != CtrlState.ReadOnly; }
		}

		public void FormatText()
		{
			textBox.FormatText();
		}

		private void BeginEdit()
		{
			if (!IsEditable || currentState == CtrlState.Edit)
			{
				return;
			}
			int caret = textBox.SelectionStart;
			CurrentState = CtrlState.Edit;
			textBox.Focus();
			textBox.SelectionStart = caret;
		}

		private void UpdateLabel()
		{
			if (Text.Length == 0 && controlStyle == CtrlStyle.Default && currentState != CtrlState.ReadOnly)
			{
				label.Text = clickToEditText;
				label.ForeColor = SystemColors.GrayText;
			}
			else
			{
				label.Text = Text;
				label.ForeColor = ForeColor;
			}
			label.Cursor = IsEditable ? Cursors.Hand : Cursors.Default;
		}

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			BeginEdit();
		}

		private void label_Click(object sender, EventArgs e)
		{
			BeginEdit();
		}

		private void textBox_Leave(object sender, EventArgs e)
		{
			if (currentState == CtrlState.Edit)
			{
				CurrentState = CtrlState.Empty;
			}
		}

		private void textBox_TextChanged(object sender, EventArgs e)
		{
			UpdateLabel();
			OnTextChanged(e);
		}
	}
}
