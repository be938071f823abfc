/*
 * Abstract base for a read-only chart document backed by a file on disk and registered with a
 * QADocumentManager under its file name. Editing, clipboard, undo, find and dirty-state members
 * are stubs that report no capability. Close raises DocumentClosed, deletes the file if it carries
 * the Temporary attribute (as the savers set for temporary charts), unregisters it, and then runs
 * the subclass hook. SaveAs and Save copy the file to a new path, clear Temporary on the copy,
 * register the copy and switch FileName. Subclasses supply Open, OnFileChanged, Type, the control
 * and the device context used for image export.
 */
using System;
using System.IO;
using Elrevia.Together.QAui.ImageExport;
using Elrevia.Together.InternalAPI.Diagram;
using Elrevia.Together.InternalAPI.Undo;
using System.Windows.Forms;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.QAui.Chart.ui;
using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.QAui.MetricView
{
    abstract class ChartDocument : IDiagramDocument
    {
        String fileName;
        QADocumentManager manager;
        private EmptyUndo undo = new EmptyUndo();
        /// <summary>
        /// Set by subclasses when they open the chart and cleared by Close.
        /// </summary>
        protected bool myOpened;
        /// <summary>
        /// Prefix for Name; it is set only from inside the assembly.
        /// </summary>
        private String myName;

        internal ChartDocument(String fileName, QADocumentManager manager)
        {
            this.fileName = fileName;
            this.manager = manager;
        }

        public abstract void Open();
        public abstract void OnFileChanged();
        public abstract String Type
        {
            get;
        }
        public bool IsOpened
        {
            get
            {
                return this.myOpened;
            }
        }
        /// <summary>
        /// Always reports true; assignments are ignored.
        /// </summary>
        public bool Activated
        {
            get
            {
                return true ;
            }
            set
            {
            }
        }
        public void Close(bool unloadModel)
        {
            // Handlers run while the file still exists and the manager still holds the document.
            if (DocumentClosed != null)
            {
                DocumentClosed(this);
            }
            FileInfo info = new FileInfo(fileName);
            // Only files marked Temporary are deleted, so a chart copied by Save or SaveAs keeps
            // its new file.
            if ((info.Attributes & FileAttributes.Temporary) == FileAttributes.Temporary)
            {
                File.Delete(fileName);
            }
            manager.removeDocument(fileName);
            myOpened = false;
            // Runs last, after the document is unregistered and marked closed.
            specificClose();
        }
        protected virtual void specificClose()
        { 
        }

        public bool IsSaveAsAllowed()
        {
            return true;
        }

        /// <summary>
        /// The copy overwrites any file at NewFileName, and the current file is left in place.
        /// FileName changes only after the copy and the registration succeed. Failures are traced
        /// and rethrown to the caller.
        /// </summary>
        public void SaveAs(String NewFileName)
        {
            if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO)
            {
                Tracer.Trace(Tracer.INFO, "ChartDocument: SaveAs Chart: " + NewFileName);
            }
            try
            {
                File.Copy(FileName, NewFileName, true);
                FileInfo info = new FileInfo(NewFileName);
                if ((info.Attributes & FileAttributes.Temporary) == FileAttributes.Temporary)
                {
                    // The copy inherits the Temporary attribute from a temporary source, so it is
                    // cleared; otherwise Close would delete the saved file.
                    info.Attributes = info.Attributes & ~FileAttributes.Temporary;
                }
                manager.putDocument(NewFileName, this);
                FileName = NewFileName;
            }
            catch (System.Exception e)
            {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
                {
                    Tracer.Trace(Tracer.ERROR, e);
                }
                throw;
            }
        }
        /// <summary>
        /// Asks the user for a target file and does nothing if the dialog is cancelled. On OK it
        /// copies the file, registers the copy, closes the diagram under the old name without
        /// saving, and reopens it under the new one. Errors are traced and shown in a message box
        /// instead of being thrown.
        /// </summary>
        public void Save()
        {
            if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO)
            {
                Tracer.Trace(Tracer.INFO, "ChartDocument: Save Chart: " + FileName);
            }

            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.CheckFileExists = false;
                dlg.RestoreDirectory = true;
                // Resource keys are built from Type; a Type of X reads "X.set.extension" and
                // "X.save.set.title".
                dlg.Filter = QAResources.GetString(Type + ".set.extension");
                dlg.FilterIndex = 1;
                dlg.Title = QAResources.GetString(Type + ".save.set.title");
                DialogResult result = dlg.ShowDialog();
                if (result == DialogResult.OK)
                {
                    String newfile = dlg.FileName;
                    try
                    {
                        File.Copy(this.FileName, newfile, true);
                        FileInfo info = new FileInfo(newfile);
                        if ((info.Attributes & FileAttributes.Temporary) == FileAttributes.Temporary)
                        {
                            info.Attributes = info.Attributes & ~FileAttributes.Temporary;
                        }
                        manager.putDocument(newfile, this);

                        // The IDE closes the diagram under the old FileName before the property is
                        // switched, so the two calls must stay on either side of the assignment.
                        IdeService.Instance.CloseDiagram(FileName, SaveChanges.NoSave);
                        FileName = newfile;
                        IdeService.Instance.OpenDiagram(FileName);
                    }
                    catch (System.Exception e)
                    {
                        if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
                        {
                            Tracer.Trace(Tracer.ERROR, e);
                        }
                        MessageBox.Show(e.Message, dlg.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        public void Reload()
        {
        }
        public bool IsReadOnly()
        {
            return true;
        }
        public bool IsDirty()
        {
            return false;
        }

        public bool CanCut()
        {
            return false;
        }

        public bool CanCopy()
        {
            return false;
        }

        public bool CanPaste()
        {
            return false;
        }

        public bool CanDelete()
        {
            return false;
        }

        /// <summary>
        /// Returns false here; subclasses can override it together with Print.
        /// </summary>
        public virtual bool CanPrint()
        {
            return false;
        }

        public void Cut()
        {
        }

        public void Copy()
        {
        }

        public void Paste()
        {
        }

        public void Delete()
        {
        }

        public virtual void Print()
        {
        }

        public bool CanExportToImage()
        {
            return true;
        }

        /// <summary>
        /// The subclass builds a fresh device context for each export, and the dialog is disposed
        /// when it closes.
        /// </summary>
        public void ExportToImage()
        {
            using (SaveToImageDialog dlg = new SaveToImageDialog(CreateDeviceContext()))
            {
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Returns -1 for every search.
        /// </summary>
        public int Find(string textToFind, int options)
        {
            return -1;
        }

        public void SelectAll()
        {
        }

        public bool OnTranslateAccelerator(Keys Key)
        {
            return false;
        }

        public String FileName
        {
            get
            {
                return fileName;
            }

            set
            {
                fileName = value;
            }
        }

        public virtual String Name
        {
            get
            {
                // The metric.chart.title resource for this Type is appended after a space; if
                // myName was never set, the result begins with that space.
                return myName + " " + QAResources.GetString("metric.chart.title." + Type);
            }

            internal set
            {
                myName = value;
            }
        }

        public event DiagramDocumentEventHandler SelectionChanged;

		public event DiagramDocumentEventHandler DocumentClosed;

		public string GetRegistrationClass()
		{
			return null;
		}

		public bool CanUndo()
		{
			return false;
		}
		
		public bool CanRedo()
		{
			return false;
		}

		public void Undo(int UndoCount)
		{
			
		}

		public void Redo(int RedoCount)
		{
			
		}

		public string[] GetUndoUnitsDescriptions()
		{
			return new string[0];
		}

		public string[] GetRedoUnitsDescriptions()
		{
			return new string[0];
		}

        public abstract DeviceContext CreateDeviceContext();
        public abstract System.Windows.Forms.Control GetControl();
    }
}
