using System.Windows.Forms;

namespace LorroDor.CustomControl {
	public enum TextBoxStyles {
		Normal,
		NumericOnly,
		SearchField,
		UpperCaseFirstLetter,
		UpperCaseFirstAllWords,
		OnlyFirstLetterUppercase
	}
}
