using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Jalrino.AdCalV2.MainGui;

namespace Jalrino.AdCalV2.Editor
{
	
	#region helper class RowEventArgs
	public class RowEventArgs
	{
		#region members
		public readonly object Row;
		#endregion

		#region ctors
		public RowEventArgs(object row)
		{
			Row = row;
		}
		#endregion
	}
	#endregion

	

	#region Row Edit - RowEditEventArgs
	public class RowEditEventArgs
	{
		public readonly object Row;
		public RowEditEventArgs(object res)
		{
			Row = res;
		}
	}
	#endregion

    #region ResEditor - A class extended by all editors that use common components.
	/// <summary>
	/// Base class for editors that route New, Delete and Open from a mediator to a collection
	/// editor; subclasses must override the virtual members that throw.
	/// </summary>
	public class Editor : LocalizableEditor, Jalrino.AdCalV2.MainGui.ISupportsEdit
	{
		#region ctors
		public Editor()
		{
			InitializeComponent();
		}
		#endregion

		
		#region events - RowSelected, RowModified, RowDeleted

		public event RowSelectedHandler RowSelected;
		public event RowUnSelectedHandler RowUnSelected;
		public event RowModifiedHandler RowModified;


		#endregion

		private bool isModified = false; 
		public bool IsModified
		{
			get
			{
				return isModified;
			}
			set
			{
				isModified = value;
			}
		}


		private ICollectionEdit collEditor = null;
		/// <summary>
		/// Must be set before any mediator event fires; every handler below calls it without a null
		/// check.
		/// </summary>
		public void SetCollectionEditor(ICollectionEdit collEditor)
		{
			this.collEditor = collEditor;
		}

		// We need a mediator if this editor support add/edit/delete and so on. 
		protected IRaisesEditEvents mediator = null;
		/// <summary>
		/// Subscribes at once, so calling this twice without UnSubscribeEvents makes each request
		/// run twice.
		/// </summary>
		public void SetMediator(IRaisesEditEvents me)
		{
			mediator = me;
			SubscribeEvents();
		}

		
		public void SubscribeEvents()
		{
			// subscribe to events to act upon
			mediator.NewRow += new NewRowHandler(OnNewClicked);
			mediator.DeleteRow += new DeleteRowHandler(OnDeleteClicked);
			mediator.OpenRow += new OpenRowHandler(OnOpenClicked);
		}

		public void UnSubscribeEvents()
		{
			// UNsubscribe to events to act upon
			mediator.NewRow -= new NewRowHandler(OnNewClicked);
			mediator.DeleteRow -= new DeleteRowHandler(OnDeleteClicked);
			mediator.OpenRow -= new OpenRowHandler(OnOpenClicked);
		}

		

		#region mediator event handlers for this editor - Handle mediator requests of Add, Delete and Update

		private void OnNewClicked(object sender, System.EventArgs e)
		{
			collEditor.AddNewRow();
		}
		private void OnDeleteClicked(object sender, System.EventArgs e)
		{
			// Unselect is raised only when the delete really happened, for example not when it was
			// cancelled.
			if (collEditor.DeleteRow())
				collEditor.RaiseUnSelectedEvent();
		}
		

		#endregion

		// Must be implemented in subclass
		public virtual void AddNewRow()
		{
            throw new NotImplementedException("Editor.AddNew not implemented for " + this.Name);
		}



		public virtual EditState GetState()
		{
			throw new NotImplementedException("Implement Editor.GetState() method for " + this.Name);
		}

		public virtual string GetInfoText()
		{
            throw new NotImplementedException("Implement Editor.GetInfoText()  method for " + this.Name);
		}

		public virtual string GetDescriptionText()
		{
            throw new NotImplementedException("virtual method GetDescriptionText() not implemented");
		}

		#region fire outgoing events - method to be called by subclass to raise the events out of this component
		/// <summary>
		/// Raise RowSelected events
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="rce"></param>
		protected void OnRowSelected(object sender, RowEventArgs rce)
		{
			// If we have any handlers hooked up to this event...
			if (RowSelected != null)
			{
				RowSelected( sender, rce);
			}
		}
		/// <summary>
		/// Raise RowUnSelected events
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="rce"></param>
		protected void OnRowUnSelected(object sender, System.EventArgs rce)
		{
			// If we have any handlers hooked up to this event...
			if (RowUnSelected != null)
			{
				RowUnSelected( sender, rce);
			}
		}
		/// <summary>
		/// Raise RowModified event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="rce"></param>
		protected void OnRowModified(object sender, RowEventArgs rce)
		{
			// If we have any handlers hooked up to this event...
			if (RowModified != null)
			{
				RowModified( sender, rce);
			}
		}

		protected virtual void OnEdit(object sender, RowEditEventArgs ree)
		{
            throw new NotImplementedException("Editor.OnEdit");
		}

		#endregion

		
		private void OnOpenClicked(object sender, System.EventArgs ea)
		{
			object row = collEditor.GetSelectedRow();
			
			// Open does nothing when no row is selected.
			if (row != null)
			{
				// OnEdit throws unless a subclass overrides it.
				OnEdit(this,new RowEditEventArgs(row));
			}
		}
	
		#region Component Designer generated code
		
        private System.ComponentModel.Container components = null;
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// Editor
			// 
			this.Name = "Editor";
			this.Size = new System.Drawing.Size(700, 600);

		}
		#endregion


		#region ISupportsEdit Members - just call ancestor implementation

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
	#endregion
}
