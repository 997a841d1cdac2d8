/*
 * Lets the user export customer contacts to a CSV file in a folder of their choice. The
 * constructor loads localized texts and the active calendar resources, and sets the default
 * choices. The two radio groups are turned into a HeaderSelection and a Filter. On export,
 * WriteContactsFile passes these, the advertising flag and an optional resource id to CSVWriter,
 * which reports progress on the form's progress bar. Setting Resource after construction fixes the
 * export to one resource.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using log4net;
using LorroDor.CustomControl;
using Jalrino.AdCalV2.Util;
using Jalrino.AdCalV2.Db;

namespace Jalrino.AdCalV2.Customer
{
	public class ExportCustomersForm : Jalrino.AdCalV2.Forms.LocalizableForm
	{
		private static readonly ILog logger = LogManager.GetLogger( typeof( ExportCustomersForm ) );

		private CCheckBox cbOnlyAdvertising;
		private ProgressBar progressBar1;
		private CGroupBox gbHeaders;
		private RadioButton rbFieldsAll;
		private RadioButton rbFieldsPhoneEmail;
		private RadioButton rbFieldsMobile;
		private RadioButton rbFieldsEmail;
		private CGroupBox gbFilter;
		private RadioButton rbAllCustomers;
		private RadioButton rbAllWithEmail;
		private RadioButton rbAllWithMobile;
		private CLabel lblResource;
		private CCheckBox cbResourceCustomers;
		private CButton btnClose;
		private CComboBox cmbSelectedResource;
		/// <summary>
		/// Active calendar resources, loaded once by InitResources. When the query returns null,
		/// both resource controls are disabled.
		/// </summary>
		private ResourceRow[] resources = null;
		/// <summary>
		/// Set only by the combo's SelectedIndexChanged handler. WriteContactsFile reads it only
		/// when the resource checkbox is on.
		/// </summary>
		private ResourceRow selectedResource = null;
		private ResourceRow resource = null;
		private CButton btnExport;

		/// <summary>
		/// These Swedish defaults are replaced in the constructor by localized strings. The {0} in
		/// the success texts receives the exported count.
		/// </summary>
		private string ExportSuccessMsg		 = "Exporterade {0} kontakt(er) till fil:";
		private string ExportSuccessMsgCaption	= "Export klar ({0} st)";
		private string ExportFailedMsg		= "Det fanns inga kontakter i urvalet";
		private string ExportFailedMsgCaption	= "Inga kontakter exporterade";
		private string ExportNoCustomersMsg	  = "Kunde inte exportera kontakterna.\n\nDetta kan bero på att du inte har rättigheter att skriva i vald mapp.\n\nPröva att spara filen i en annan mapp.";
		private string ExportNoCustomersMsgCaption = "Export misslyckades";

		public ResourceRow Resource
		{
			get { return resource; }
			// A non-null value selects the matching ResId in the combo, forces the resource filter
			// on and disables both controls so the user cannot widen the export. A null value is
			// only stored and changes no control.
			set
			{
				resource = value;

				if ( resource != null )
				{
					CalUtil.SetList( cmbSelectedResource, resources, "ShortName", "ResId", resource.ResId );
					cbResourceCustomers.Checked = true;
					cbResourceCustomers.Enabled = false;
					cmbSelectedResource.Enabled = false;
					this.Text = "Exportera kunder - " + resource.ShortName;
				}
			}
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ExportCustomersForm()
		{
			InitializeComponent();
			SetLocalization( ResMgrFactory.GetResMgr( ResMgrFactory.Customer ) );
			this.Text = ResUtil.GetResourceString( "ExportCustomersCaption", resMgr );

			ExportSuccessMsg = ResUtil.GetResourceString( "ExportSuccessMsg", resMgr );
			ExportSuccessMsgCaption = ResUtil.GetResourceString( "ExportSuccessMsgCaption", resMgr );
			ExportFailedMsg = ResUtil.GetResourceString( "ExportFailedMsg", resMgr );
			ExportFailedMsgCaption = ResUtil.GetResourceString( "ExportFailedMsgCaption", resMgr );
			ExportNoCustomersMsg = ResUtil.GetResourceString( "ExportNoCustomersMsg", resMgr );
			ExportNoCustomersMsgCaption = ResUtil.GetResourceString( "ExportNoCustomersMsgCaption", resMgr );
			
			rbAllCustomers.Checked = true;
			rbFieldsAll.Checked = true;
			// Setting Checked in code does not run this handler, so it is called directly. This
			// makes the combo's Enabled state match the checkbox, which starts unchecked.
			cbResourceCustomers_CheckedChanged( null, EventArgs.Empty );
			InitResources();
		}

		private void InitResources()
		{
			using ( AdCalDb cDb = new AdCalDb() )
			{
				resources = cDb.ResourceCollection.GetAllActiveCalResources();
			}
			if ( resources == null )
			{
				cmbSelectedResource.Enabled = false;
				cbResourceCustomers.Enabled = false;
				return;
			}
			CalUtil.SetList( cmbSelectedResource, resources, "ShortName", "ResId", 0 );
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ExportCustomersForm));
			this.cbOnlyAdvertising = new LorroDor.CustomControl.CCheckBox();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.gbHeaders = new LorroDor.CustomControl.CGroupBox();
			this.rbFieldsEmail = new System.Windows.Forms.RadioButton();
			this.rbFieldsMobile = new System.Windows.Forms.RadioButton();
			this.rbFieldsPhoneEmail = new System.Windows.Forms.RadioButton();
			this.rbFieldsAll = new System.Windows.Forms.RadioButton();
			this.gbFilter = new LorroDor.CustomControl.CGroupBox();
			this.lblResource = new LorroDor.CustomControl.CLabel();
			this.cmbSelectedResource = new LorroDor.CustomControl.CComboBox();
			this.cbResourceCustomers = new LorroDor.CustomControl.CCheckBox();
			this.rbAllWithEmail = new System.Windows.Forms.RadioButton();
			this.rbAllWithMobile = new System.Windows.Forms.RadioButton();
			this.rbAllCustomers = new System.Windows.Forms.RadioButton();
			this.btnClose = new LorroDor.CustomControl.CButton();
			this.btnExport = new LorroDor.CustomControl.CButton();
			this.gbHeaders.SuspendLayout();
			this.gbFilter.SuspendLayout();
			this.SuspendLayout();
			// 
			// cbOnlyAdvertising
			// 
			this.cbOnlyAdvertising.Location = new System.Drawing.Point(16, 104);
			this.cbOnlyAdvertising.Name = "cbOnlyAdvertising";
			this.cbOnlyAdvertising.Size = new System.Drawing.Size(192, 16);
			this.cbOnlyAdvertising.TabIndex = 7;
			this.cbOnlyAdvertising.Text = "Bara kunder som vill ha reklam";
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(8, 368);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(376, 24);
			this.progressBar1.TabIndex = 5;
			// 
			// gbHeaders
			// 
			this.gbHeaders.Controls.Add(this.rbFieldsEmail);
			this.gbHeaders.Controls.Add(this.rbFieldsMobile);
			this.gbHeaders.Controls.Add(this.rbFieldsPhoneEmail);
			this.gbHeaders.Controls.Add(this.rbFieldsAll);
			this.gbHeaders.Location = new System.Drawing.Point(8, 8);
			this.gbHeaders.Name = "gbHeaders";
			this.gbHeaders.Size = new System.Drawing.Size(376, 128);
			this.gbHeaders.TabIndex = 11;
			this.gbHeaders.TabStop = false;
			this.gbHeaders.Text = "Välj vilken information som skall exporteras";
			// 
			// rbFieldsEmail
			// 
			this.rbFieldsEmail.Location = new System.Drawing.Point(16, 96);
			this.rbFieldsEmail.Name = "rbFieldsEmail";
			this.rbFieldsEmail.Size = new System.Drawing.Size(160, 16);
			this.rbFieldsEmail.TabIndex = 3;
			this.rbFieldsEmail.Text = "Namn och Email";
			// 
			// rbFieldsMobile
			// 
			this.rbFieldsMobile.Location = new System.Drawing.Point(16, 72);
			this.rbFieldsMobile.Name = "rbFieldsMobile";
			this.rbFieldsMobile.Size = new System.Drawing.Size(160, 16);
			this.rbFieldsMobile.TabIndex = 2;
			this.rbFieldsMobile.Text = "Namn och Mobiltelefon";
			// 
			// rbFieldsPhoneEmail
			// 
			this.rbFieldsPhoneEmail.Location = new System.Drawing.Point(16, 48);
			this.rbFieldsPhoneEmail.Name = "rbFieldsPhoneEmail";
			this.rbFieldsPhoneEmail.Size = new System.Drawing.Size(296, 16);
			this.rbFieldsPhoneEmail.TabIndex = 1;
			this.rbFieldsPhoneEmail.Text = "Namn, Telefonnummer och Email";
			// 
			// rbFieldsAll
			// 
			this.rbFieldsAll.Location = new System.Drawing.Point(16, 24);
			this.rbFieldsAll.Name = "rbFieldsAll";
			this.rbFieldsAll.Size = new System.Drawing.Size(344, 16);
			this.rbFieldsAll.TabIndex = 0;
			this.rbFieldsAll.Text = "All kundinfo";
			// 
			// gbFilter
			// 
			this.gbFilter.Controls.Add(this.lblResource);
			this.gbFilter.Controls.Add(this.cmbSelectedResource);
			this.gbFilter.Controls.Add(this.cbResourceCustomers);
			this.gbFilter.Controls.Add(this.rbAllWithEmail);
			this.gbFilter.Controls.Add(this.rbAllWithMobile);
			this.gbFilter.Controls.Add(this.rbAllCustomers);
			this.gbFilter.Controls.Add(this.cbOnlyAdvertising);
			this.gbFilter.Location = new System.Drawing.Point(8, 144);
			this.gbFilter.Name = "gbFilter";
			this.gbFilter.Size = new System.Drawing.Size(376, 216);
			this.gbFilter.TabIndex = 12;
			this.gbFilter.TabStop = false;
			this.gbFilter.Text = "Välj vilka kunder som skall exporteras";
			// 
			// lblResource
			// 
			this.lblResource.Location = new System.Drawing.Point(16, 160);
			this.lblResource.Name = "lblResource";
			this.lblResource.Size = new System.Drawing.Size(128, 16);
			this.lblResource.TabIndex = 20;
			this.lblResource.Text = "Resurs";
			// 
			// cmbSelectedResource
			// 
			this.cmbSelectedResource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSelectedResource.Location = new System.Drawing.Point(16, 176);
			this.cmbSelectedResource.Name = "cmbSelectedResource";
			this.cmbSelectedResource.Size = new System.Drawing.Size(176, 21);
			this.cmbSelectedResource.TabIndex = 9;
			this.cmbSelectedResource.SelectedIndexChanged += new System.EventHandler(this.cmbSelectedResource_SelectedIndexChanged);
			// 
			// cbResourceCustomers
			// 
			this.cbResourceCustomers.Location = new System.Drawing.Point(16, 136);
			this.cbResourceCustomers.Name = "cbResourceCustomers";
			this.cbResourceCustomers.Size = new System.Drawing.Size(192, 16);
			this.cbResourceCustomers.TabIndex = 8;
			this.cbResourceCustomers.Text = "Bara kunder för specifik resurs";
			this.cbResourceCustomers.CheckedChanged += new System.EventHandler(this.cbResourceCustomers_CheckedChanged);
			// 
			// rbAllWithEmail
			// 
			this.rbAllWithEmail.Location = new System.Drawing.Point(16, 72);
			this.rbAllWithEmail.Name = "rbAllWithEmail";
			this.rbAllWithEmail.Size = new System.Drawing.Size(160, 16);
			this.rbAllWithEmail.TabIndex = 6;
			this.rbAllWithEmail.Text = "Alla med Email";
			// 
			// rbAllWithMobile
			// 
			this.rbAllWithMobile.Location = new System.Drawing.Point(16, 48);
			this.rbAllWithMobile.Name = "rbAllWithMobile";
			this.rbAllWithMobile.Size = new System.Drawing.Size(296, 16);
			this.rbAllWithMobile.TabIndex = 5;
			this.rbAllWithMobile.Text = "Alla med Mobiltelefon";
			// 
			// rbAllCustomers
			// 
			this.rbAllCustomers.Location = new System.Drawing.Point(16, 24);
			this.rbAllCustomers.Name = "rbAllCustomers";
			this.rbAllCustomers.Size = new System.Drawing.Size(344, 16);
			this.rbAllCustomers.TabIndex = 4;
			this.rbAllCustomers.Text = "Alla";
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(288, 400);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 11;
			this.btnClose.Text = "Stäng";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnExport
			// 
			this.btnExport.Location = new System.Drawing.Point(8, 400);
			this.btnExport.Name = "btnExport";
			this.btnExport.Size = new System.Drawing.Size(120, 24);
			this.btnExport.TabIndex = 10;
			this.btnExport.Text = "Exportera kontakter";
			this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
			// 
			// ExportCustomersForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(392, 430);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.gbFilter);
			this.Controls.Add(this.gbHeaders);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.btnExport);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExportCustomersForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Exportera kunder";
			this.gbHeaders.ResumeLayout(false);
			this.gbFilter.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private void btnExport_Click( object sender, EventArgs e )
		{
			WriteContactsFile();
		}

		private HeaderSelection GetSelection()
		{
			// If no other field button is checked, All is used. Only one can be checked, since the
			// radio buttons share a group box.
			HeaderSelection headerSelection = HeaderSelection.All;
			if ( rbFieldsPhoneEmail.Checked )
			{
				headerSelection = HeaderSelection.NamePhoneEmail;
			}
			else
				if ( rbFieldsEmail.Checked )
			{
				headerSelection = HeaderSelection.NameEmail;
			}
			else
				if ( rbFieldsMobile.Checked )
			{
				headerSelection = HeaderSelection.NameMobile;
			}
			return headerSelection;
		}

		private Filter GetFilter()
		{
			// The checks do not use else, so a later match would win. The radio group lets at most
			// one of them be true.
			Filter filter = Filter.All;
			if ( rbAllWithMobile.Checked )
			{
				filter = Filter.AllWithMobile;
			}
			if ( rbAllWithEmail.Checked )
			{
				filter = Filter.AllWithEmail;
			}
			return filter;
		}

		private void WriteContactsFile()
		{
			try
			{
				using ( FolderBrowserDialog fileDialog = new FolderBrowserDialog() )
				{
					fileDialog.RootFolder = System.Environment.SpecialFolder.Desktop;
					// On Cancel nothing is written, and the finally block still restores the
					// cursor.
					DialogResult dialogResult = fileDialog.ShowDialog();
					if ( dialogResult == DialogResult.OK )
					{
						Cursor.Current = Cursors.WaitCursor;

						// Short date in the current culture becomes part of the file name; a '/'
						// in it would name folders, so it becomes '-'.
						string date = DateTime.Now.ToShortDateString().Replace('/', '-');

						string path = fileDialog.SelectedPath;
						string customerForResource = "";

						CSVWriter writer = new CSVWriter();
						if ( cbResourceCustomers.Checked )
						{
							writer.CustomersForResourceId = selectedResource.ResId;
							customerForResource = "-" + selectedResource.ShortName;
						}
						// For example "<folder>/jalrino-contacts-<date>-<ShortName>.csv"; the
						// resource part is empty when the resource checkbox is off.
						string filePath = path + "/jalrino-contacts-" + date + customerForResource + ".csv";
						// The returned count decides the message. Zero shows the warning instead
						// of the success text with the file path.
						int customers = writer.WriteCSV( progressBar1, filePath, GetSelection(), GetFilter(), cbOnlyAdvertising.Checked, true );
						if ( customers > 0 )
						{
							CalUtil.ShowInfo( String.Format( ExportSuccessMsg, customers ) + Environment.NewLine + filePath, String.Format( ExportSuccessMsgCaption, customers ) );
						}
						else
						{
							CalUtil.ShowWarn( ExportFailedMsg, ExportFailedMsgCaption );
						}
						// Reached only after a completed write. If an exception is thrown, the bar
						// keeps its last value.
						progressBar1.Value = 0;
					}
				}
			}
			catch ( Exception e )
			{
				// Any failure while choosing the folder or writing the file ends here. It is
				// logged with its stack and shown as the generic export warning.
				logger.Error( e.Message, e );
				CalUtil.ShowWarn( ExportNoCustomersMsg, ExportNoCustomersMsgCaption );
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Windows Forms dialogs such as FolderBrowserDialog need a single-threaded apartment.
		/// </summary>
		[STAThread]
		static void main( string[] args )
		{
			Application.Run( new ExportCustomersForm() );
		}

		private void btnClose_Click( object sender, EventArgs e )
		{
			this.Close();
		}

		private void cbResourceCustomers_CheckedChanged( object sender, EventArgs e )
		{
			// The combo is usable only while the checkbox is checked.
			cmbSelectedResource.Enabled = cbResourceCustomers.Checked;
		}

		private void cmbSelectedResource_SelectedIndexChanged( object sender, EventArgs e )
		{
			// The cast expects SetList to fill the combo with ResourceRow items.
			selectedResource = (ResourceRow) cmbSelectedResource.SelectedItem;
		}
	}
}
