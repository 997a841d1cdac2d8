using System;
using System.ComponentModel;
using System.Windows.Forms;

using System.Globalization;

namespace Jalrino.AdCalV2.Util
{
	public class FieldValidator
	{
		private ErrorProvider ep = null;

		#region Constructors

		public FieldValidator(ErrorProvider ep)
		{
			this.ep = ep;
		}

		#endregion //Constructors

		#region Eventhandlers

		/// <summary>This method checks that field is not empty</summary>
		/// <param name="sender">must be of type TextBox</param>
		/// <param name="e">EventArgs</param>
		public void txtValidateNotEmpty(object sender, CancelEventArgs e)
		{
			TextBox fieldControl = (TextBox)sender;
			// An empty field shows an error but does not set e.Cancel, so focus can still leave
			// the field.
			if(fieldControl.Text == null || fieldControl.Text.Length == 0)
			{
				ep.SetIconAlignment(fieldControl,ErrorIconAlignment.MiddleRight);
				ep.SetError(fieldControl, "Fältet kan ej vara tomt");
				return;
			}
			UpdateDataview(sender, e);
		}

		/// <summary>This method checks that field is of type decimal</summary>
		/// <param name="sender">must be of type TextBox</param>
		/// <param name="e">EventArgs</param>
		public void txtValidateDecimal(object sender, CancelEventArgs e)
		{
			TextBox fieldControl = (TextBox)sender;
			try
			{
				// A value outside the decimal range raises OverflowException, shown as a format
				// error is.
				decimal.Parse(fieldControl.Text);
			}
			catch (Exception fe) when (fe is FormatException || fe is OverflowException)
			{
				ep.SetIconAlignment(fieldControl, ErrorIconAlignment.MiddleRight);
				ep.SetError(fieldControl, fe.Message);
				e.Cancel = true;
				return;
			}
			UpdateDataview(sender, e);
		}

		

		/// <summary>This method checks that field is of type date</summary>
		/// <param name="sender">must be of type TextBox</param>
		/// <param name="e">EventArgs</param>
		public void txtValidateShortDate(object sender, CancelEventArgs e)
		{

			TextBox fieldControl = (TextBox)sender;
			string text = fieldControl.Text;
			// An empty date field is accepted and clears any earlier error, unlike the decimal and
			// integer checks.
			if(text.Length == 0)
			{
				UpdateDataview(sender, e);
				return;
			}

			DateTimeFormatInfo dtf = CultureInfo.CurrentCulture.DateTimeFormat; 

			try
			{
				// The "d" pattern follows the current culture's short date format, so the accepted
				// input changes with the machine's regional settings.
				DateTime.ParseExact(text, "d", dtf);
			}
			catch (FormatException fe)
			{
				ep.SetIconAlignment(fieldControl,ErrorIconAlignment.MiddleRight);
				// The error is cleared before the new message is set.
				ep.SetError(fieldControl, "");
				ep.SetError(fieldControl, fe.Message);
				e.Cancel = true;
				return;
			}

			UpdateDataview(sender, e);
		}

		/// <summary>This method checks that field is of type integer</summary>
		/// <param name="sender">must be of type TextBox</param>
		/// <param name="e">EventArgs</param>
		public void txtValidateInteger(object sender, CancelEventArgs e)
		{
			TextBox fieldControl = (TextBox)sender;
			try
			{
				// A value outside the int range raises OverflowException, shown as a format error is.
				int.Parse(fieldControl.Text);
			}
			catch (Exception fe) when (fe is FormatException || fe is OverflowException)
			{
				ep.SetIconAlignment(fieldControl, ErrorIconAlignment.MiddleRight);
				ep.SetError(fieldControl,fe.Message);
				e.Cancel= true;
				return;
			}
			UpdateDataview(sender, e);
		}

		#endregion //Eventhandlers

		#region helper methods

		/// <summary>
		/// clears the error shown for the field after a successful validation
		/// </summary>
		/// <param name="sender">must be of type Control</param>
		/// <param name="e">EventArgs</param>
		public void UpdateDataview(object sender, CancelEventArgs e)
		{
			// Clearing the error with an empty string hides the error icon for the control.
			ep.SetError((Control)sender,"");
		}

		#endregion
	}
}
