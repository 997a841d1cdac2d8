/*
 * Wraps one AppointmentEditor.ApptEditState value, fixed in the constructor and read through a
 * readonly field.
 */
namespace Jalrino.AdCalV2.Appointment
{
	/// <summary>
	/// Summary description for CurrentApptEditorStateEventArgs.
	/// </summary>
	public class CurrentApptEditorStateEventArgs
	{
		public readonly AppointmentEditor.ApptEditState currentApptState;

		public CurrentApptEditorStateEventArgs(AppointmentEditor.ApptEditState currentApptState)	{
			this.currentApptState = currentApptState;
		}
	}
}
