/*
 * Presents a design-model package as a diagram document whose view is only a text label. Open and
 * Close flip an opened flag and raise the internal Opened and Closed events. Close also caches the
 * package's data file name and drops the package, so FileName still answers afterwards. Save,
 * Reload and IsDirty forward to the design model. The editing commands report themselves
 * unavailable, and the document reports itself read-only.
 */
using System;

using System.Collections.Generic;

using System.Text;

using Elrevia.Together.InternalAPI.Diagram;

using Elrevia.Together.DesignModel.DSModel;

using System.Windows.Forms;

using Elrevia.Together.OpenAPI3.Resources;




namespace Elrevia.Together.Diagram.Core {

	class PackageDocument : IDiagramDocument {

		/// <summary>
		/// Holds the package until Close clears it.
		/// </summary>
		internal PackageDocument(IDSPackage dsPackage) {

			this.myDSPackage = dsPackage;

		}



		public event DiagramDocumentEventHandler SelectionChanged {

			add { this.mySelectionChanged = (DiagramDocumentEventHandler)Delegate.Combine(this.mySelectionChanged, value); }

			remove { this.mySelectionChanged = (DiagramDocumentEventHandler)Delegate.Remove(this.mySelectionChanged, value); }

		}



		public event DiagramDocumentEventHandler DocumentClosed {

			add { this.myDocumentClosed = (DiagramDocumentEventHandler)Delegate.Combine(this.myDocumentClosed, value); }

			remove { this.myDocumentClosed = (DiagramDocumentEventHandler)Delegate.Remove(this.myDocumentClosed, value); }

		}



		/// <summary>
		/// The internal events are backed by fields that Open and Close invoke directly, and a null
		/// field means there are no subscribers, which is why each is checked before the call.
		/// </summary>
		internal event InternalPackageDocumentEventHandler Opened {

			add { this.myOpenedBound = (InternalPackageDocumentEventHandler)Delegate.Combine(this.myOpenedBound, value); }

			remove { this.myOpenedBound = (InternalPackageDocumentEventHandler)Delegate.Remove(this.myOpenedBound, value); }

		}



		internal event InternalPackageDocumentEventHandler Closed {

			add { this.myClosedBound = (InternalPackageDocumentEventHandler)Delegate.Combine(this.myClosedBound, value); }

			remove { this.myClosedBound = (InternalPackageDocumentEventHandler)Delegate.Remove(this.myClosedBound, value); }

		}



		/// <summary>
		/// While the package is held, reads its data file name and refreshes the cache. After Close
		/// has cleared the package, returns the name cached at that point.
		/// </summary>
		public string FileName {

			get {

				if (this.myDSPackage != null) {

					this.myCachedFileName = this.myDSPackage.GetDataFile();

					return this.myDSPackage.GetDataFile();

				}

				else

					return this.myCachedFileName;

			}

		}



		public string Name {

			get { return this.myDSPackage.getProperty("$name"); }

		}



		public string Uin {

			get { return this.myDSPackage.Uid; }

		}



		/// <summary>
		/// Always reports true, and the setter ignores the value it is given.
		/// </summary>
		public bool Activated {

			get { return true; }

			set { }

		}



		/// <summary>
		/// Raises Opened only on the change from closed to open, so repeated calls notify
		/// subscribers once until Close resets the flag.
		/// </summary>
		public void Open() {

			if (!this.IsOpened) {

				this.myOpened = true;

				if (this.myOpenedBound != null)

					this.myOpenedBound(this);

			}

		}



		public bool IsOpened {

			get { return this.myOpened; }

		}		

		/// <summary>
		/// Closed is raised on every call, including when the document was not open.
		/// </summary>
		public void Close(bool unloadModel) {

			this.myOpened = false;							

			if (this.myClosedBound != null)

				this.myClosedBound(this);

			// The file name is captured before the package is released, so FileName keeps
			// returning it.
			if (this.myDSPackage != null) {

				this.myCachedFileName = this.myDSPackage.GetDataFile();

				this.myDSPackage = null;

			}

			// Dropping the label makes the next GetControl build a fresh one.
			this.myControl = null;

		}



		public void Save() {

			DesignModelAccess.Model.SaveStorageFile(this.myDSPackage);

		}



		/// <summary>
		/// Reverts the package to its stored state, then has the model pick up external changes
		/// with the notification listener turned off. The finally block turns the listener back on
		/// even if synchronization throws.
		/// </summary>
		public void Reload() {

			DesignModelAccess.Model.RevertPackage(this.myDSPackage);	

			try {

				DesignModelAccess.Model.disableNotificationListener();

				Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess.getInstance().synchronizeExternalChanges();

			}

			finally {

				DesignModelAccess.Model.enableNotificationListener();

			}

		}



		/// <summary>
		/// Save-as, printing, clipboard, delete, undo and redo, find and image export are all
		/// reported unavailable. Their action methods do nothing, the description lists are empty
		/// and Find returns -1.
		/// </summary>
		public bool IsSaveAsAllowed() {

			return false;

		}



		public void SaveAs(string NewFileName) {

		}



		public bool CanPrint() {

			return false;

		}



		public void Print() {

		}



		public bool OnTranslateAccelerator(Keys Key) {

			return false;

		}



		public bool CanCut() {

			return false;

		}



		public void Cut() {

		}



		public bool CanCopy() {

			return false;

		}



		public void Copy() {

		}



		public bool CanPaste() {

			return false;

		}



		public void Paste() {

		}



		public bool CanDelete() {

			return false;

		}



		public void Delete() {

		}



		public bool CanUndo() {

			return false;

		}



		public void Undo(int UndoCount) {

		}



		public bool CanRedo() {

			return false;

		}



		public void Redo(int RedoCount) {

		}



		public string[] GetUndoUnitsDescriptions() {

			return new string[0];

		}



		public string[] GetRedoUnitsDescriptions() {

			return new string[0];

		}



		public void SelectAll() {

		}



		public int Find(string textToFind, int options) {

			return -1;

		}



		public bool CanExportToImage() {

			return false;

		}



		public void ExportToImage() {

		}



		/// <summary>
		/// Read-only whatever the package's dirty state.
		/// </summary>
		public bool IsReadOnly() {

			return true;

		}



		public bool IsDirty() {

			var result = DesignModelAccess.Model.IsDirty(myDSPackage);

			return result;

		}



		/// <summary>
		/// Builds a visible label with localized text on the first request, and reuses it until
		/// Close clears it.
		/// </summary>
		public Control GetControl() {

			if (this.myControl == null) {

				this.myControl = new Label();

				this.myControl.Text = ResourcesAccess.ResManager.CallerResourceProvider().GetString("PackageDocumentText");

				this.myControl.Visible = true;

			}

			return this.myControl;

		}



		private DiagramDocumentEventHandler mySelectionChanged;

		private DiagramDocumentEventHandler myDocumentClosed;



		private InternalPackageDocumentEventHandler myOpenedBound;

		private InternalPackageDocumentEventHandler myClosedBound;



		/// <summary>
		/// Set by the constructor and cleared by Close.
		/// </summary>
		private IDSPackage myDSPackage;

		private bool myOpened;

		private Label myControl;

		/// <summary>
		/// Last data file name seen, which FileName returns once the package is gone.
		/// </summary>
		private string myCachedFileName;

	}

}
