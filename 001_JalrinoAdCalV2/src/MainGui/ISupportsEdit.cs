/*
 * Contract for a view that reports its EditState, shows or hides itself, and supplies display
 * texts.
 */
using System.Windows.Forms;

namespace Jalrino.AdCalV2.MainGui
{
	/// <summary>
	/// ISupportsEdit
	/// </summary>
	public interface ISupportsEdit
	{
        EditState GetState();
        void Show();
        void Hide();

        string GetInfoText();

        string GetDescriptionText();
	}
}
