/*
 * A base list editor that shows data rows in a CollectionListView and turns list selection and
 * outside edit commands into calls on virtual methods. Subclasses supply the columns, the list
 * contents and the add, open, delete and update behaviour; the base versions of these throw
 * NotImplementedException. SetAdminEditor connects the New, Open and Delete events of an
 * IRaisesEditEvents source and then fills the list. Selection changes in the list raise
 * RowSelected or RowUnSelected. Double-click, Enter and the Open event all take the same edit
 * path.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LorroDor.CustomControl;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.MainGui;
using log4net;

namespace Jalrino.AdCalV2.Editor
{
    public class CollectionEditor : LocalizableEditor, ISupportsEdit
    {
        private System.ComponentModel.Container components = null;

        public event RowSelectedHandler RowSelected;
        public event RowUnSelectedHandler RowUnSelected;

        protected Editor mediator;
        protected CollectionListView lvCollection;
        protected IRaisesEditEvents adminEditor;
		
        /// <summary>
        /// New is always enabled, and Delete and Open are added only while a row is selected. For
        /// example, with no selection the result is just NewEnabled.
        /// </summary>
        public virtual EditState GetState() 
        { 
            EditState state = EditState.NewEnabled;
            if (GetSelectedRow() != null)
            {
                state |= EditState.DeleteEnabled;
                state |= EditState.OpenEnabled;
            }

            return state;
        }

        public virtual string GetDescriptionText()
        {
            throw new NotImplementedException();    
        }

        public virtual string GetInfoText()
        {
            throw new NotImplementedException();
        }

        public virtual object AddNewRow()
        {
            throw new NotImplementedException("AddNewRow for editor " + Name + " not implemeneted.");
        }

        public virtual bool DeleteRow()
        {
            throw new NotImplementedException("DeleteRow for editor " + Name + " not implemeneted.");
        }

        public virtual object OpenRow()
        {
            throw new NotImplementedException("OpenRow for editor " + Name + " not implemeneted.");
        }

        public object GetSelectedRow()
        {
            return lvCollection.GetSelectedDataRow();
        }

	    public CollectionEditor()
	    {
		    // This call is required by the Windows.Forms Designer.
		    InitializeComponent();

            lvCollection.Dock = DockStyle.Fill;

            // This virtual call runs a derived override before that derived class's constructor
            // body has run. The base version returns only while Name is still "CollectionEditor",
            // as InitializeComponent sets it, and throws otherwise.
            InitGridColumns();

            lvCollection.DoubleClick += new EventHandler(lvCollection_DoubleClick);
            lvCollection.KeyDown += new KeyEventHandler(lvCollection_KeyDown);

            // The Subscribe and UnSubscribe pair can bracket changes to the list so that
            // SelectionChanged does not fire during them.
            SubscribeIndexChangedEvent();
	    }

        protected void SubscribeIndexChangedEvent()
        {
            lvCollection.SelectedIndexChanged += new EventHandler(this.SelectionChanged);
        }

        protected void UnSubscribeIndexChangedEvent()
        {
            // Removal works with a newly created delegate because delegate equality compares the
            // target and the method.
            lvCollection.SelectedIndexChanged -= new EventHandler(this.SelectionChanged);
        }

        protected virtual void InitGridColumns()
        {
            if (Name == "CollectionEditor")
            {
                return;
            }
            throw new NotImplementedException("CollectionEditor.InitGridColumns not implemented for " + Name);
        }
           
        /// <summary>
        /// Each call adds the three handlers again, so calling it twice makes every command run
        /// twice. The list is filled only here, once an admin editor is set.
        /// </summary>
        public void SetAdminEditor(IRaisesEditEvents adminEditor)
        {
            this.adminEditor = adminEditor;
            this.adminEditor.NewRow += new NewRowHandler(this.OnNewRow);
            this.adminEditor.OpenRow += new OpenRowHandler(this.OnOpenRow);
            this.adminEditor.DeleteRow += new DeleteRowHandler(this.OnDeleteRow);

            LoadData();
        }

        /// <summary>
        /// Selecting the top item fires SelectedIndexChanged, so RowSelected is raised for the
        /// first row. An empty list is left with no selection.
        /// </summary>
        protected void LoadData()
        {
            FillList();

            if (lvCollection.Items.Count > 0)
            {
                lvCollection.TopItem.Selected = true;
            }
        }

        protected virtual void FillList()
        {
            throw new NotImplementedException("CollectionEditor.FillList for " + Name);
        }

        /// <summary>
        /// ListView.Clear removes the columns as well as the items, and any exception it throws is
        /// swallowed. Dispose relies on this.
        /// </summary>
        protected void Clear()
        {
            try
            {
                lvCollection.Clear();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Removes only the items and keeps the columns built by InitGridColumns.
        /// </summary>
        protected void ClearList()
        {
            lvCollection.Items.Clear();
        }

        protected virtual void UpdateInList(object row)
        {
            throw new NotImplementedException("CollectionEditor.UpdateInList for " + Name);
        }

        protected void RaiseSelectedEvent(object row)
        {            
            if (RowSelected != null)
            {
                RowSelected(this, new RowEventArgs(row));
            }
        }

        protected void RaiseUnSelectedEvent()
        {
            if (RowUnSelected != null)
            {
                RowUnSelected(this, EventArgs.Empty);
            }
        }

        public void SelectionChanged(object sender, EventArgs e)
        {
            // The sender must be a CListView, or the cast throws.
            CListView cl = (CListView)sender;
            if (cl.GetSelectedDataRow() == null)
            {
                RaiseUnSelectedEvent();
            }
            else
            {
                RaiseSelectedEvent(cl.GetSelectedDataRow());
            }
        }

        protected virtual void AddNewRow(object row)
        {
            throw new NotImplementedException("CollectionEditor.AddNewRow");
        }

        protected virtual void RemoveSelectedRow()
        {
            lvCollection.DeleteSelectedRows();
        }

	    /// <summary> 
	    /// Clean up any resources being used.
	    /// </summary>
	    protected override void Dispose( bool disposing )
	    {
            // This runs on every Dispose call, whether or not disposing is true.
            Clear();

		    if( disposing )
		    {
                if (components != null) 
                {
				    components.Dispose();
			    }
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
            this.lvCollection = new CollectionListView();
            this.SuspendLayout();
            // 
            // lvCollection
            // 
            this.lvCollection.FullRowSelect = true;
            this.lvCollection.HideSelection = false;
            this.lvCollection.Location = new System.Drawing.Point(5, 209);
            this.lvCollection.MultiSelect = false;
            this.lvCollection.Name = "lvCollection";
            this.lvCollection.Size = new System.Drawing.Size(161, 279);
            this.lvCollection.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvCollection.TabIndex = 0;
            this.lvCollection.View = System.Windows.Forms.View.Details;
            this.Controls.Add(this.lvCollection);
            // 
            // CollectionEditor
            // 
            this.Name = "CollectionEditor";
            this.Size = new System.Drawing.Size(194, 612);
            this.ResumeLayout(false);

	    }
	
        #endregion

        /// <summary>
        /// When AddNewRow returns a row, the list is updated and RowSelected is raised for it. When
        /// it returns null, the currently selected list row is deleted instead.
        /// </summary>
        private void OnNewRow(object sender, EventArgs ea)
        {
            object newRow = AddNewRow();

            if (newRow != null)
            {
                UpdateInList(newRow);
                
                RaiseSelectedEvent(newRow);
            }
            else
            {
                RemoveSelectedRow();
            }
        }

        private void OnOpenRow(object sender, EventArgs ea)
        {
            EditSelectedRow();
        }

        private void OnDeleteRow(object sender, EventArgs ea)
        {
            DeleteRow();
        }

        /// <summary>
        /// This path is shared by the Open event, double-click and the Enter key. If OpenRow
        /// returns null, the list and the selection events are left unchanged.
        /// </summary>
        protected virtual void EditSelectedRow()
        {           
            object row = OpenRow();

            if (row != null)
            {
                UpdateInList(row);

                RaiseSelectedEvent(row);
            }
            
        }

        public virtual string GetAskDeleteCaption()
        {
            throw new NotImplementedException("CollectionEditor.GetAskDeleteCaption not implemented for " + Name);
        }

        public virtual string GetAskDeleteText()
        {
            throw new NotImplementedException("CollectionEditor.GetAskDeleteText not implemented for " + Name);
        }

        private void lvCollection_DoubleClick(object sender, EventArgs e)
        {
            EditSelectedRow();
        }

        private void lvCollection_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                EditSelectedRow();
            }
        }

        #region ISupportsEdit Members


        /// <summary>
        /// These explicit interface members forward to Control.Show and Control.Hide.
        /// </summary>
        void ISupportsEdit.Show()
        {
            this.Show();
        }

        void ISupportsEdit.Hide()
        {
            this.Hide();
        }


        #endregion
    }
}
