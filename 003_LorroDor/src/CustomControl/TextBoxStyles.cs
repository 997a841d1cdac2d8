/*
 * Enumerates the input and formatting styles a custom text box can take; the members have no
 * explicit values, so they number from 0 in declaration order.
 */
using System.Windows.Forms;

namespace LorroDor.CustomControl {
	/// <summary>
	/// How a CTextBox filters what is typed and how FormatText formats the text.
	/// </summary>
	public enum TextBoxStyles {
		Normal,
		NumericOnly,
		SearchField,
		UpperCaseFirstLetter,
		UpperCaseFirstAllWords,
		OnlyFirstLetterUppercase,
		Default,
		String,
		NoSpaces,
		Numeric,
		NumericInput,
		LowerCase,
		ProperCase,
		PhoneNumber,
		Address,
		Basic,
		AllowSpaces,
		None
	}
}
