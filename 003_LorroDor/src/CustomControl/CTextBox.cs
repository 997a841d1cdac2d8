using System;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace LorroDor.CustomControl
{
	/// <summary>
	/// A text box that keeps out of what is typed what its TextBoxStyle does not allow (digits only,
	/// no spaces, lower case ...) and, with BlockSqlChars, out of all its text the characters that
	/// would break the SQL built from it. FormatText gives the text the form its style asks for.
	/// </summary>
	public class CTextBox : TextBox
	{
		/// <summary>
		/// Quotes end a string literal in the SQL built from the text, a semicolon ends the statement.
		/// </summary>
		public static readonly char[] SqlChars = new char[] {'\'', '"', ';'};

		private const string PhoneChars = "+-() ";

		private TextBoxStyles textBoxStyle = TextBoxStyles.Normal;
		private bool blockSqlChars = false;
		private bool cleaning = false;

		public CTextBox()
		{
		}

		public bool BlockSqlChars
		{
			get { return blockSqlChars; }
			set
			{
				blockSqlChars = value;
				CleanText();
			}
		}

		public TextBoxStyles TextBoxStyle
		{
			get { return textBoxStyle; }
			set
			{
				textBoxStyle = value;
				CleanText();
			}
		}

		/// <summary>
		/// Gives the text the form its style asks for: trimmed, and in the case of the style.
		/// </summary>
		public void FormatText()
		{
			Text = FormatText(Text, textBoxStyle);
		}

		/// <summary>
		/// The text formatted as the style says; styles that say nothing of case leave it as it is.
		/// </summary>
		public static string FormatText(string text, TextBoxStyles style)
		{
			if (text == null)
			{
				return text;
			}
			TextInfo ti = CultureInfo.CurrentCulture.TextInfo;
			switch (style)
			{
				case TextBoxStyles.UpperCaseFirstLetter:
					text = text.Trim();
					return text.Length == 0 ? text : ti.ToUpper(text[0]) + text.Substring(1);
				case TextBoxStyles.OnlyFirstLetterUppercase:
					text = text.Trim();
					return text.Length == 0 ? text : ti.ToUpper(text[0]) + ti.ToLower(text.Substring(1));
				case TextBoxStyles.UpperCaseFirstAllWords:
				case TextBoxStyles.Address:
					return CapitalizeWords(text.Trim(), false);
				case TextBoxStyles.ProperCase:
					return CapitalizeWords(text.Trim(), true);
				case TextBoxStyles.LowerCase:
					return ti.ToLower(text.Trim());
				case TextBoxStyles.NumericOnly:
				case TextBoxStyles.Numeric:
				case TextBoxStyles.NumericInput:
				case TextBoxStyles.PhoneNumber:
				case TextBoxStyles.NoSpaces:
					return RemoveNotAllowed(text.Trim(), style, false);
				default:
					return text;
			}
		}

		/// <summary>
		/// Whether the style (and the SQL block) lets the character into the text.
		/// </summary>
		public static bool IsAllowed(char c, TextBoxStyles style, bool blockSqlChars)
		{
			if (blockSqlChars && Array.IndexOf(SqlChars, c) >= 0)
			{
				return false;
			}
			switch (style)
			{
				case TextBoxStyles.NumericOnly:
				case TextBoxStyles.Numeric:
					return Char.IsDigit(c);
				case TextBoxStyles.NumericInput:
					return Char.IsDigit(c) || CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.IndexOf(c) >= 0;
				case TextBoxStyles.PhoneNumber:
					return Char.IsDigit(c) || PhoneChars.IndexOf(c) >= 0;
				case TextBoxStyles.NoSpaces:
					return !Char.IsWhiteSpace(c);
				default:
					return true;
			}
		}

		/// <summary>
		/// The text without the characters the style and the SQL block keep out; LowerCase also
		/// lowers what it lets in.
		/// </summary>
		public static string RemoveNotAllowed(string text, TextBoxStyles style, bool blockSqlChars)
		{
			if (text == null)
			{
				return text;
			}
			StringBuilder sb = new StringBuilder(text.Length);
			foreach (char c in text)
			{
				if (IsAllowed(c, style, blockSqlChars))
				{
					sb.Append(style == TextBoxStyles.LowerCase ? Char.ToLower(c, CultureInfo.CurrentCulture) : c);
				}
			}
			return sb.ToString();
		}

		private static string CapitalizeWords(string text, bool lowerRest)
		{
			TextInfo ti = CultureInfo.CurrentCulture.TextInfo;
			StringBuilder sb = new StringBuilder(text.Length);
			bool wordStart = true;
			foreach (char c in text)
			{
				if (Char.IsLetter(c))
				{
					sb.Append(wordStart ? ti.ToUpper(c) : (lowerRest ? ti.ToLower(c) : c));
					wordStart = false;
				}
				else
				{
					sb.Append(c);
					// a name like "anna-karin" has two words
					wordStart = Char.IsWhiteSpace(c) || c == '-';
				}
			}
			return sb.ToString();
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if (!Char.IsControl(e.KeyChar))
			{
				if (!IsAllowed(e.KeyChar, textBoxStyle, blockSqlChars))
				{
					e.Handled = true;
				}
				else if (textBoxStyle == TextBoxStyles.LowerCase && Char.IsUpper(e.KeyChar))
				{
					e.Handled = true;
					if (!ReadOnly)
					{
						SelectedText = Char.ToLower(e.KeyChar, CultureInfo.CurrentCulture).ToString();
					}
				}
			}
			base.OnKeyPress(e);
		}

		/// <summary>
		/// What comes in by paste or by setting Text loses the SQL characters (and is lowered with
		/// LowerCase); the style's other limits are on typing, so stored values show as they are.
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			if (!cleaning && CleanText())
			{
				// the cleaned text raised its own TextChanged
				return;
			}
			base.OnTextChanged(e);
		}

		private bool CleanText()
		{
			string text = Text;
			TextBoxStyles style = textBoxStyle == TextBoxStyles.LowerCase ? textBoxStyle : TextBoxStyles.Normal;
			string clean = RemoveNotAllowed(text, style, blockSqlChars);
			if (clean == text)
			{
				return false;
			}
			int caret = SelectionStart - (text.Length - clean.Length);
			try
			{
				cleaning = true;
				Text = clean;
			}
			finally
			{
				cleaning = false;
			}
			SelectionStart = Math.Max(0, Math.Min(caret, clean.Length));
			return true;
		}
	}
}
