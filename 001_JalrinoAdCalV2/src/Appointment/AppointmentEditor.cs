/*
 * Holds two sub-editors in the same area and shows one at a time: a customer search list and an
 * appointment row editor. EditorState switches between them, hides and disables the inactive one,
 * and raises EditorStateChange on every assignment. Choosing a customer writes it into
 * CurrAppt.BookedCustomer, and a confirming selection also moves the editor to EditAppointment.
 * Mediator, MinTime, MaxTime, CurrAppt, saving and validation are passed straight through to the
 * appointment row editor. That editor's RowModified event and the search list's selection events
 * are raised again with this control as the sender, so callers should set CurrAppt and then call
 * InitEditorState.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.Customer;
using Jalrino.AdCalV2.DayCal;
using Jalrino.AdCalV2.Editor;
using Jalrino.AdCalV2.Util;

namespace Jalrino.AdCalV2.Appointment
{
	/// <summary>
	/// Container for embedding customer searching and appointment editing
	/// as an alternative to using it as a dialog.
	/// </summary>
    public class AppointmentEditor : LocalizableEditor
	{		
		private CustomerSearchEditor custSearchEditor;
		private AppointmentRowEditor apptRowEditor;

		/// <summary>
		/// These hide the base class events with the same names; only these are raised here, always
		/// with this control as the sender.
		/// </summary>
		public new event RowModifiedHandler RowModified;
		public new event RowSelectedHandler RowSelected;
		public new event RowUnSelectedHandler RowUnSelected;

		/// <summary>
		/// Each value names the sub-editor that is visible and enabled.
		/// </summary>
		public enum ApptEditState
		{
			FindCustomer = 0,
			EditAppointment = 1,
		} 


		public delegate void EditorStateChangeHandler(object apptEditor, CurrentApptEditorStateEventArgs apptEditorInfo);
		public event EditorStateChangeHandler EditorStateChange;
		/// <summary>
		/// The field defaults to FindCustomer, but the setter's show and hide logic does not run
		/// until EditorState is first assigned.
		/// </summary>
		private ApptEditState editorState;

		[System.ComponentModel.DesignerSerializationVisibilityAttribute(
			 System.ComponentModel.DesignerSerializationVisibility.Hidden)] 
		public DayCalEditor Mediator
		{
			get { return apptRowEditor.Mediator; }
			set { apptRowEditor.Mediator = value; } 
		}

		[System.ComponentModel.DesignerSerializationVisibilityAttribute(
			 System.ComponentModel.DesignerSerializationVisibility.Hidden)] 
		public int MinTime
		{
			get { return apptRowEditor.MinTime; }
			set { apptRowEditor.MinTime = value; }
		}

		[System.ComponentModel.DesignerSerializationVisibilityAttribute(
			 System.ComponentModel.DesignerSerializationVisibility.Hidden)] 
		public int MaxTime
		{
			get { return apptRowEditor.MaxTime; }
			set { apptRowEditor.MaxTime = value; }
		}

		[System.ComponentModel.DesignerSerializationVisibilityAttribute(
			 System.ComponentModel.DesignerSerializationVisibility.Hidden)] 
		public AppointmentRow CurrAppt
		{
			get { return apptRowEditor.CurrAppt; }
			set 
			{ 
				apptRowEditor.CurrAppt = value;
				// Assigning an appointment also clears any earlier customer search, so an old
				// query does not carry over to the new appointment.
				custSearchEditor.ClearSearch();
			}
		}

		[System.ComponentModel.DesignerSerializationVisibilityAttribute(
			 System.ComponentModel.DesignerSerializationVisibility.Hidden)] 
		public ApptEditState EditorState
		{
			get { return editorState; }
			set
			{
				editorState = value;
                
				// Going back to the search view clears the appointment fields; switching to
				// EditAppointment keeps whatever the row editor already holds.
				if(editorState == ApptEditState.FindCustomer)
				{
					custSearchEditor.Show();
					apptRowEditor.Hide();

					custSearchEditor.Enabled = true;
					apptRowEditor.Enabled = false;
                    
					apptRowEditor.ClearFormFields();
				}
				else
				{
					apptRowEditor.Show();
					apptRowEditor.Enabled = true;

					custSearchEditor.Hide();
					custSearchEditor.Enabled = false;
				}
                
                
				// Fire state change event
				if(this.EditorStateChange != null)
				{
					// The event fires even when the new state is the same as the old one.
					this.EditorStateChange(this, new CurrentApptEditorStateEventArgs(editorState));
				}
			}
		}

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Constructor update the appointment row editor and the customer
		/// search editor by adding callback events.
		/// </summary>
		public AppointmentEditor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Prevent Keyboard navigation for parent control (map call for manual tabbing
			this.TabStop = false; 
			// Setup callbacks between sub-editors and parent

			apptRowEditor.RowModified += new RowModifiedHandler(ApptRowEditor_RowModified);

			// Selection changes in the search list go through the handlers below, which only act
			// while in FindCustomer state.
			custSearchEditor.RowSelected += new RowSelectedHandler(custSearchEditor_RowSelected);
			custSearchEditor.RowUnSelected += new RowUnSelectedHandler(custSearchEditor_RowUnSelected);
			custSearchEditor.CustomerRowSelected += new RowSelectedHandler(custSearchEditor_CustomerRowSelected);
			// These settings override the designer values, since InitializeComponent set
			// IsApptCustList and NewBtnVisible to false.
			custSearchEditor.IsApptCustList = true;
			Resize += new EventHandler(AppointmentEditor_Resize);
			custSearchEditor.SelectMode = SelectClientMode.DblClickSelect;
			custSearchEditor.NewBtnVisible = true;
			SetLocalization(ResMgrFactory.GetResMgr(ResMgrFactory.Appointment));
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}


		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.custSearchEditor = new Jalrino.AdCalV2.Customer.CustomerSearchEditor();
            this.apptRowEditor = new AppointmentRowEditor();
            this.SuspendLayout();
            // 
            // custSearchEditor
            // 
            this.custSearchEditor.IsApptCustList = false;
            this.custSearchEditor.Location = new System.Drawing.Point(8, 8);
            this.custSearchEditor.Name = "custSearchEditor";
            this.custSearchEditor.NewBtnVisible = false;
            this.custSearchEditor.Resource = null;
            this.custSearchEditor.ShowResCustOnly = false;
            this.custSearchEditor.Size = new System.Drawing.Size(360, 304);
            this.custSearchEditor.TabIndex = 0;
            // 
            // apptRowEditor
            // 
            this.apptRowEditor.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.apptRowEditor.Location = new System.Drawing.Point(344, 8);
            this.apptRowEditor.Name = "apptRowEditor";
            this.apptRowEditor.Size = new System.Drawing.Size(368, 320);
            this.apptRowEditor.TabIndex = 1;
			//
			// AppointmentEditor
			//
			this.Controls.Add(apptRowEditor);
			this.Controls.Add(custSearchEditor);			
			this.Name = "AppointmentEditor";
			this.Size = new System.Drawing.Size(720, 328);
			this.ResumeLayout(false);
		}

		#endregion

		/// <summary>
		///  Initialize the editor state based on the appointment in CurrAppt
		/// </summary>
		public void InitEditorState()
		{
			// If there is no appointment, the current state is left unchanged.
			if(this.CurrAppt == null)
			{
				return;
			}
			// An appointment already stored in the database opens straight into editing; one that
			// is not stored yet starts with a customer search.
			if(this.CurrAppt.IsStoredInDB())
			{
				// Not a placeholder
				EditorState = ApptEditState.EditAppointment;
			}
			else
			{
				// Placeholder -- search for a customer
				EditorState = ApptEditState.FindCustomer;
			}
		}

		/// <summary>
		/// Sub-editors handle focus
		/// </summary>
		public void SetFocusOnEditor()
		{
			// Pass on to sub-editors
			apptRowEditor.SetFocusOnEditor();
		}

		/// <summary>
		/// Save current appointment to backend
		/// </summary>
		public bool SaveAppointment()
		{
			return apptRowEditor.SaveAppointment();
		}

		/// <summary>
		/// Validate fields in the appointment row editor
		/// </summary>
		public bool ValidateFields()
		{
			return apptRowEditor.ValidateFields();
		}

		public bool SelectCustomer()
		{
			// CurrAppt must be set because it is read here. A CustId of 0 means no customer is
			// booked, so nothing changes and the method returns false.
			if(CurrAppt.BookedCustomer.CustId != 0)
			{
				SelectCustomerAndChangeToApptState(CurrAppt.BookedCustomer);
				return true;
			}
			return false;
		}



		// Event handlers start here //
		private void AppointmentEditor_Resize(object sender, EventArgs e)
		{
			// Both sub-editors are stretched over the whole control from the origin, so whichever
			// one EditorState shows fills the area.
			custSearchEditor.Width = this.Width;
			custSearchEditor.Height = this.Height;
			custSearchEditor.Top = 0;
			custSearchEditor.Left = 0;			
            
			apptRowEditor.Size = this.Size;
			apptRowEditor.Top = 0;
			apptRowEditor.Left = 0;
		}

		private void custSearchEditor_CustomerRowSelected(object sender, RowEventArgs rce)
		{
			SelectCustomerAndChangeToApptState((CustomerRow)rce.Row);
		}

		/// <summary>
		/// The customer is set before the state changes, so EditorStateChange listeners already see
		/// the booked customer.
		/// </summary>
		private void SelectCustomerAndChangeToApptState(CustomerRow row)
		{
			CurrAppt.BookedCustomer = row;
			EditorState = ApptEditState.EditAppointment;
		}

		public bool IsFindCustomerEditState()
		{
			return EditorState == ApptEditState.FindCustomer;
		}

		private void custSearchEditor_RowSelected(object sender, RowEventArgs rce)
		{
			if(EditorState == ApptEditState.FindCustomer)
			{
				// A plain selection only records the customer and relays the event; the state
				// stays FindCustomer until CustomerRowSelected or SelectCustomer switches it.
				CurrAppt.BookedCustomer = (CustomerRow)rce.Row;
				if(RowSelected != null)
					RowSelected(this,rce);
			}
		}

		private void custSearchEditor_RowUnSelected(object sender, System.EventArgs rce)
		{
			if(EditorState == ApptEditState.FindCustomer)
			{
				// Clearing the selection replaces the booked customer with a new empty CustomerRow
				// instead of null.
				CurrAppt.BookedCustomer = new CustomerRow();
				if(RowUnSelected != null)
					RowUnSelected(this,rce);
			}
		}

		private void ApptRowEditor_RowModified(object sender, RowEventArgs rce)
		{
			// The event is raised again with this control as the sender, so listeners see the
			// container rather than the inner row editor.
			if(RowModified != null)
			{
				RowModified(this, rce);
			}
		}
		
	}
}
