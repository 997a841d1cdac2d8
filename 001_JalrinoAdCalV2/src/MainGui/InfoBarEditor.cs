using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LorroDor.CustomControl;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace Jalrino.AdCalV2.MainGui
{
    /// <summary>
    /// InfoBarEditor Class for the InfoBar in the YearOverview.
    /// The InfoBar can have a button that registers an UpButton- and a DownButton-Event.<br/>
    /// </summary>
    public class InfoBarEditor : UserControl
    {
        #region EVENTS
        //create specific delegate for the button events
        public delegate void UpButtonClicked(object infoBar, EventArgs notUsed);
        public delegate void DownButtonClicked(object infoBar, EventArgs notUsed);

        //create event for the two button clicks
        public event UpButtonClicked OnUpButtonClicked;
        public event DownButtonClicked OnDownButtonClicked;
        #endregion

        #region CONSTANTS
        private const int BorderSize = 2;
        private const int InfoLabelLeft = 20;
        /// <summary>
        /// The constructor applies this height last, after the strips are docked, so the docked
        /// panels share it.
        /// </summary>
        private const int InfoBarHeight = 38;
        private const int LabelTop = 5;
        private const int ButtonTop = 7;
        private const int DownButtonLeft = 228;
        /// <summary>
        /// 228 + 37 = 265. With the designer width of 32, the down button spans 228 to 260, leaving
        /// a 5 px gap before the up button.
        /// </summary>
        private const int UpButtonLeft = DownButtonLeft + 37;
        /// <summary>
        /// The button's top edge is at 7 and it is 18 px tall, so it ends at 25, inside the 30 px
        /// main area.
        /// </summary>
        private const int ButtonHeight = 18;
        #endregion

        #region MEMBERS
        /// <summary>
        /// These fields, not the controls, are what the setters compare against. A label therefore
        /// keeps its designer text until a value different from the field is assigned.
        /// </summary>
        private string infoLabelText = null;        //the current information (on normal InfoBar on left side) which is shown to the user (this will be used to manipulate the label)
        private string dayLabelText = null;         //used to manipulate the label
        private bool dayLabelVisible = true;        //used to manipulate the visibility of the label
        private bool buttonsVisible = true;         //used to manipulate the visibility of the buttons
        /// <summary>
        /// This starts as Color.Empty, so pnlMain keeps its inherited colour until a different
        /// colour is set.
        /// </summary>
        private Color backColor;                    //reference the backColor property
        /// <summary>
        /// Both labels take this one colour, so they can never differ while this property is used.
        /// </summary>
        private Color labelColor;                   //to manipulate the forecolor of the labels (save it so we dont rely on label forecolors)
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Gets or sets the InfoLabel text.
        /// </summary>
        public string InfoLabelText
        {
            get { return infoLabelText; }
            set
            {
                // Assigning the same text again does nothing, which avoids a needless relabel of
                // the control.
                if (infoLabelText != value)
                {
                    infoLabelText = value;
                    lblInfo.Text = infoLabelText;
                }
            }
        }

        /// <summary>
        /// Gets or sets the DayLabel text.
        /// </summary>
        public string DayLabelText
        {
            get { return dayLabelText; }
            set
            {
                if (dayLabelText != value)
                {
                    dayLabelText = value;
                    lblDay.Text = dayLabelText;
                }
            }
        }

        /// <summary>
        /// Gets or sets the DayLabel visibility.
        /// </summary>
        public bool DayLabelVisible
        {
            get { return dayLabelVisible; }
            set
            {
                if (dayLabelVisible != value)
                {
                    dayLabelVisible = value;
                    lblDay.Visible = dayLabelVisible;
                }
            }
        }

        /// <summary>
        /// Gets or sets the visibility of the up- and down-buttons.
        /// </summary>
        public bool ButtonsVisible
        {
            get { return buttonsVisible; }
            set
            {
                if (buttonsVisible != value)
                {
                    buttonsVisible = value;
                    // Both buttons always change together, so one can never be shown without the
                    // other.
                    btnDown.Visible = buttonsVisible;
                    btnUp.Visible = buttonsVisible;
                }
            }
        }

        /// <summary>
        /// Gets or sets the background color of the InfoBar.
        /// </summary>
        public Color InfoPanelColor
        {
            get { return backColor; }
            set
            {
                if (backColor != value)
                {
                    backColor = value;  //goto color we want
                    pnlMain.BackColor = backColor;  //change color of main panel (look of whole infobar)
                }
            }
        }

        /// <summary>
        /// Gets or sets the color of the infoLabel and the dayLabel at once.
        /// </summary>
        public Color LabelTextColor
        {
            get { return labelColor; }
            set
            {
                if (labelColor != value)
                {
                    labelColor = value;     //take forecolor we want
                    lblInfo.ForeColor = labelColor; //change forecolors
                    lblDay.ForeColor = labelColor;
                }
            }
        }
        #endregion


        /// <summary>
        /// Constructor of the InfoBarEditor.
        /// </summary>
        public InfoBarEditor()
        {
            // The designer code places every part at fixed sizes: 6 px borders, a 40 px height,
            // and buttons at 216 and 256. The assignments below replace those values, so they must
            // run after this call or they would be overwritten.
            InitializeComponent();  //initialize all components

            //set the unchangable properties
            lblInfo.AutoSize = true;

            //set the first panel sizings
            pnlTop.Dock = DockStyle.Top;
            // Top and bottom strips are BorderSize + 2 = 4 px, while the sides are 2 px. With the
            // 38 px total height, that leaves 38 - 4 - 4 = 30 px for the main panel.
            pnlTop.Height = BorderSize + 2;
            pnlBottom.Dock = DockStyle.Bottom;
            pnlBottom.Height = BorderSize + 2;
            pnlRight.Dock = DockStyle.Right;
            pnlRight.Width = BorderSize;
            pnlLeft.Dock = DockStyle.Left;
            pnlLeft.Width = BorderSize;
            pnlMain.Dock = DockStyle.Fill;

            //set Positioning of our panel and the items in it
            pnlButtons.Dock = DockStyle.Right;
            // The day caption sits at the left of pnlButtons. Its designer width of 216 ends
            // before the down button at 228.
            lblDay.Left = 0;
            lblDay.Top = LabelTop;
            // The info label is AutoSize, so its width follows the text, starting 20 px in from
            // the main panel's left edge.
            lblInfo.Left = InfoLabelLeft;
            lblInfo.Top = LabelTop;
            //set the button positions and heights
            btnDown.Top = ButtonTop;
            btnDown.Left = DownButtonLeft;
            btnDown.Height = ButtonHeight;
            btnUp.Top = ButtonTop;
            btnUp.Left = UpButtonLeft;
            btnUp.Height = ButtonHeight;

            //set the total height of the infobar
            this.Height = InfoBarHeight;
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private LorroDor.CustomControl.CPanel pnlMain;
        private LorroDor.CustomControl.CPanel pnlLeft;
        private LorroDor.CustomControl.CPanel pnlRight;
        private LorroDor.CustomControl.CPanel pnlTop;
        private LorroDor.CustomControl.CPanel pnlBottom;
        private LorroDor.CustomControl.CLabel lblInfo;
        private LorroDor.CustomControl.CPanel pnlButtons;
        private LorroDor.CustomControl.CButton btnDown;
        private LorroDor.CustomControl.CButton btnUp;
        private LorroDor.CustomControl.CLabel lblDay;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlMain = new LorroDor.CustomControl.CPanel();
            this.pnlButtons = new LorroDor.CustomControl.CPanel();
            this.btnUp = new LorroDor.CustomControl.CButton();
            this.btnDown = new LorroDor.CustomControl.CButton();
            this.lblDay = new LorroDor.CustomControl.CLabel();
            this.lblInfo = new LorroDor.CustomControl.CLabel();
            this.pnlLeft = new LorroDor.CustomControl.CPanel();
            this.pnlRight = new LorroDor.CustomControl.CPanel();
            this.pnlTop = new LorroDor.CustomControl.CPanel();
            this.pnlBottom = new LorroDor.CustomControl.CPanel();
            this.pnlMain.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.pnlButtons);
            this.pnlMain.Controls.Add(this.lblInfo);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(808, 40);
            this.pnlMain.TabIndex = 0;
            // 
            // pnlButtons
            // 
            this.pnlButtons.BackColor = System.Drawing.Color.Transparent;
            this.pnlButtons.Controls.Add(this.btnUp);
            this.pnlButtons.Controls.Add(this.btnDown);
            this.pnlButtons.Controls.Add(this.lblDay);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlButtons.Location = new System.Drawing.Point(504, 0);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(304, 40);
            this.pnlButtons.TabIndex = 1;
            // 
            // btnUp
            // 
            this.btnUp.Location = new System.Drawing.Point(256, 10);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(32, 19);
            this.btnUp.TabIndex = 1;
            this.btnUp.TabStop = false;
            this.btnUp.Text = ">>";
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // btnDown
            // 
            this.btnDown.Location = new System.Drawing.Point(216, 10);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(32, 19);
            this.btnDown.TabIndex = 0;
            this.btnDown.TabStop = false;
            this.btnDown.Text = "<<";
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // lblDay
            // 
            this.lblDay.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblDay.Location = new System.Drawing.Point(8, 8);
            this.lblDay.Name = "lblDay";
            this.lblDay.Size = new System.Drawing.Size(216, 24);
            this.lblDay.TabIndex = 2;
            this.lblDay.Text = "lblDay";
            this.lblDay.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblInfo
            // 
            this.lblInfo.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblInfo.Location = new System.Drawing.Point(24, 8);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(216, 24);
            this.lblInfo.TabIndex = 0;
            this.lblInfo.Text = "lblInfoj";
            this.lblInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlLeft
            // 
            this.pnlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlLeft.Location = new System.Drawing.Point(0, 0);
            this.pnlLeft.Name = "pnlLeft";
            this.pnlLeft.Size = new System.Drawing.Size(6, 40);
            this.pnlLeft.TabIndex = 1;
            // 
            // pnlRight
            // 
            this.pnlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlRight.Location = new System.Drawing.Point(802, 0);
            this.pnlRight.Name = "pnlRight";
            this.pnlRight.Size = new System.Drawing.Size(6, 40);
            this.pnlRight.TabIndex = 2;
            // 
            // pnlTop
            // 
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(6, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(796, 6);
            this.pnlTop.TabIndex = 3;
            // 
            // pnlBottom
            // 
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(6, 34);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(796, 6);
            this.pnlBottom.TabIndex = 4;
            // 
            // InfoBarEditor
            // 
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.pnlTop);
            this.Controls.Add(this.pnlRight);
            this.Controls.Add(this.pnlLeft);
            this.Controls.Add(this.pnlMain);
            this.Name = "InfoBarEditor";
            this.Size = new System.Drawing.Size(808, 40);
            this.pnlMain.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Eventhandler for the Down-Button-Click. It just registers the event.
        /// </summary>
        /// <param name="sender">The Button, that was clicked.</param>
        /// <param name="e">EventArgs</param>
        private void btnDown_Click(object sender, EventArgs e)
        {
            // With no subscriber the click is ignored. The sender passed on is this InfoBarEditor,
            // not the button, so one handler can serve several bars.
            if (OnDownButtonClicked != null)
            {
                OnDownButtonClicked(this, new EventArgs());
            }
        }

        /// <summary>
        /// Eventhandler for the Up-Button-Click. It just registers the event.
        /// </summary>
        /// <param name="sender">The Button, that was clicked.</param>
        /// <param name="e">EventArgs</param>
        private void btnUp_Click(object sender, EventArgs e)
        {
            // This is the same pattern as the down button: the event is raised only when something
            // is subscribed, and the sender is the whole bar.
            if (OnUpButtonClicked != null)
            {
                OnUpButtonClicked(this, new EventArgs());
            }
        }
    }
}
