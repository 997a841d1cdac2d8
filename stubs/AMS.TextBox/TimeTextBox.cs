// Stand-in for the AMS time text box (AMS.TextBox.TimeTextBox), which can't be had here: a WinForms
// TextBox taking a time as HH:mm (HH:mm:ss with ShowSeconds), digits only, the colons coming by
// themselves, kept within RangeMin..RangeMax when the focus leaves.
using System;
using System.Globalization;
using System.Windows.Forms;

namespace AMS.TextBox
{
	public class TimeTextBox : System.Windows.Forms.TextBox
	{
		private int flags = 0;
		private bool showSeconds = true;
		private DateTime rangeMin = new DateTime(1900, 1, 1, 0, 0, 0);
		private DateTime rangeMax = new DateTime(1900, 1, 1, 23, 59, 59);

		public TimeTextBox()
		{
			MaxLength = 8;
		}

		/// <summary>
		/// The behaviour flags of the original control; kept, the stand-in has one behaviour.
		/// </summary>
		public int Flags
		{
			get { return flags; }
			set { flags = value; }
		}

		public bool ShowSeconds
		{
			get { return showSeconds; }
			set
			{
				showSeconds = value;
				MaxLength = value ? 8 : 5;
			}
		}

		public DateTime RangeMin
		{
			get { return rangeMin; }
			set { rangeMin = value; }
		}

		public DateTime RangeMax
		{
			get { return rangeMax; }
			set { rangeMax = value; }
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if (!Char.IsControl(e.KeyChar))
			{
				if (!Char.IsDigit(e.KeyChar))
				{
					e.Handled = true;
				}
				else if (SelectionLength == 0 && SelectionStart == TextLength && (TextLength == 2 || (showSeconds && TextLength == 5)))
				{
					SelectedText = ":" + e.KeyChar;
					e.Handled = true;
				}
			}
			base.OnKeyPress(e);
		}

		protected override void OnLeave(EventArgs e)
		{
			DateTime time;
			string format = showSeconds ? "HH:mm:ss" : "HH:mm";
			if (DateTime.TryParse(Text, CultureInfo.CurrentCulture, DateTimeStyles.NoCurrentDateDefault, out time))
			{
				TimeSpan t = time.TimeOfDay;
				if (t < rangeMin.TimeOfDay)
				{
					t = rangeMin.TimeOfDay;
				}
				if (t > rangeMax.TimeOfDay)
				{
					t = rangeMax.TimeOfDay;
				}
				string text = DateTime.MinValue.Add(t).ToString(format, CultureInfo.InvariantCulture);
				if (text != Text)
				{
					Text = text;
				}
			}
			base.OnLeave(e);
		}
	}
}
