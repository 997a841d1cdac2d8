/*
 * Fills a treatment combo box for an appointment and keeps the appointment's end time in step with
 * a duration. LoadTreatments binds the resource's treatments and selects the current one. For a
 * new appointment with no treatment selected, it sets the end time through SetAppointmentDuration.
 * UpdateDatabase saves the row, and each database call opens and disposes its own AdCalDb.
 */
using System.Windows.Forms;

using Jalrino.AdCalV2.Db;

namespace Jalrino.AdCalV2.Appointment
{
	/// <summary>
	/// Summary description for ApptEditorModel.
	/// </summary>
	public class ApptEditorModel
	{
		private AppointmentRowEditor apptEditor;

		public ApptEditorModel(AppointmentRowEditor apptEditor)
		{
			this.apptEditor = apptEditor;
		}

		public void LoadTreatments(AppointmentRow apptRow, ComboBox cmbTreatment, string noTrtSelectedText, string noAvialableTreatmenstText)	{
			using (AdCalDb db = new AdCalDb())
			{
				cmbTreatment.SuspendLayout();
				// The data source is cleared before Items.Clear because WinForms refuses direct
				// changes to Items while a ComboBox is bound.
				cmbTreatment.DataSource = null;
				cmbTreatment.Items.Clear();
			
				ResourceTreatmentRow[] trts = db.ResourceTreatmentCollection.GetTreatmentsWithDefault(apptRow.ResId, noTrtSelectedText, noAvialableTreatmenstText, AppointmentModel.DefaultAppointmentDuration);

				cmbTreatment.DataSource    = trts;
				cmbTreatment.ValueMember   = "TrtId";
				cmbTreatment.DisplayMember = "Description";
				cmbTreatment.SelectedValue = apptRow.Treatment.TrtId;

				// set the appointment default duration to the resource treatment default
				if(cmbTreatment.SelectedValue == null || (int)cmbTreatment.SelectedValue == 0)
				{
					if (apptRow.AppId == 0)		// a new appointment
					{
						// Example: a DefaultApptLength of 0 falls back to
						// AppointmentModel.DefaultAppointmentDuration. An existing appointment
						// (AppId not 0) keeps its end time.
						int duration = apptRow.Resource.DefaultApptLength;
						if (duration==0)
							duration=AppointmentModel.DefaultAppointmentDuration;

						SetAppointmentDuration(apptRow, duration);
					}
				}
			
				// A list of one entry leaves the user nothing to choose, so the combo is disabled.
				if (cmbTreatment.Items.Count > 1)	{
					cmbTreatment.Enabled = true;
				}	else	{
					cmbTreatment.Enabled = false;
				}
				cmbTreatment.ResumeLayout(false);
			}
		}

		public void UpdateDatabase(AppointmentRow appt)
		{
			using(AdCalDb db = new AdCalDb())
			{
				db.AppointmentCollection.Save(appt);
			}
		}

		public void SetAppointmentDuration(AppointmentRow apptRow, int time)
		{
			// The duration is not stored; it lives only as the end time, so a start of 09:00 with
			// a time of 45 gives 09:45.
			apptRow.EndTime = apptRow.StartTime.AddMinutes(time);
		}
	}
}
