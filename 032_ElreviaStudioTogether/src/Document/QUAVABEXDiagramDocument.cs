/*
 * Adapts a Together diagram document to the IDE's IBDSDiagramDocument interface. Create resolves a
 * file to a diagram document, using the QA document manager for QA chart files and the diagram
 * document manager for model diagram files. It wraps the result and subscribes to the document's
 * close event. When the wrapped document closes the reference is dropped, and from then on the
 * interface members return false, an empty string or null, or do nothing; the one exception is
 * CanSelectAll, which keeps returning true. Until then, edit, print, find, save and naming calls
 * forward to the wrapped document.
 */
using System;
using System.Windows.Forms;
using Elrevia.Studio.Interop;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.InternalAPI.Diagram;
using Elrevia.Together.InternalAPI.QA;
using Elrevia.Together.Diagram.Basics.Diagram.Find;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.Core;
using Elrevia.Studio.Together.Impl;
using System.IO;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;

namespace Elrevia.Studio.Together.Document
{
    public class QUAVABEXDiagramDocument : IBDSDiagramDocument
    {
        /// <summary>
        /// Last non-null file name seen, returned while the wrapped document reports no file name.
        /// </summary>
        private string cachedName;

        /// <summary>
        /// Set once in the constructor and cleared by OnDiagramClosed; null means the document has
        /// closed.
        /// </summary>
        private IDiagramDocument myDiagramDocument;

        private QUAVABEXDiagramDocument(IDiagramDocument document)
        {
        	this.myDiagramDocument = document;
        }

        /// <summary>
        /// Returns null when the file type is not handled or the manager refuses to open the file;
        /// the create flag reaches only the diagram document manager.
        /// </summary>
        public static IDiagramDocument GetDiagramDocument(string fileName, bool create)
        {
            IDiagramDocument doc = null;

            // The comparison below is case-sensitive: "Chart.mtsbar" gives "mtsbar" and goes to
            // the QA manager, while "Chart.MTSBAR" gives "MTSBAR" and falls into the model diagram
            // branch.
            string extension = Path.GetExtension(fileName).TrimStart(new char[] { '.' });

            if ("mtsbar" == extension || "mtskiviat" == extension)
            {
                IQADocumentManager qaDocMgr = TogetherCore.GetServiceProvider().GetService(typeof(IQADocumentManager)) as IQADocumentManager;

                if (qaDocMgr.IsDiagramAllowedToOpen(fileName))
                {
                    doc = qaDocMgr.getDocument(fileName);
                }
            }
            else
            {
                if (Elrevia.Together.InternalAPI.Util.Persistence.ModelSupportFiles.Instance.isModelDiagramFile(fileName))
                {
                    IDiagramDocumentManager diagramDocMgr = TogetherCore.GetServiceProvider().GetService(typeof(IDiagramDocumentManager)) as IDiagramDocumentManager;

                    if (diagramDocMgr.IsDiagramAllowedToOpen(fileName))
                    {
                        doc = diagramDocMgr.getDocument(fileName, create);
                    }
                }
            }

            return doc;
        }

        /// <summary>
        /// Returns null both for files that resolve to no document and for any exception, which is
        /// logged rather than rethrown.
        /// </summary>
        public static QUAVABEXDiagramDocument Create(string fileName)
        {
            try
            {
				// External changes are synchronized into the model before the document is looked
				// up.
				ModelAccess.getInstance().synchronizeExternalChanges();

                IDiagramDocument doc = GetDiagramDocument(fileName, true);

                if (doc == null)
                {
                    return null;
                }

                QUAVABEXDiagramDocument quavabexDow = new QUAVABEXDiagramDocument(doc);
                // Without this subscription the wrapper would keep forwarding calls to a closed
                // document.
                doc.DocumentClosed += new DiagramDocumentEventHandler(quavabexDow.OnDiagramClosed);

                return quavabexDow;
            }
            catch (System.Exception e)
            {
                GlobalLog.Instance.TraceException(String.Empty, null, e );
                return null;
            }
        }
		
        public void OnDiagramClosed(IDiagramDocument doc)
        {
            // Removing a newly created delegate works because delegate equality compares target
            // and method, so this detaches the handler added in Create.
            doc.DocumentClosed -= new DiagramDocumentEventHandler(OnDiagramClosed);
            this.myDiagramDocument = null;
        }

        #region IBDSDiagramDocument Members

        public bool CanCopy()
        {
			if (this.myDiagramDocument == null)
			{
				return false;
			}

            return this.myDiagramDocument.CanCopy();
        }

        public bool CanCut()
        {
			if (this.myDiagramDocument == null)
			{
				return false;
			}

            return this.myDiagramDocument.CanCut();
        }

        public bool CanPaste()
        {
			if (this.myDiagramDocument == null)
			{
				return false;
			}

            return this.myDiagramDocument.CanPaste();
        }

        /// <summary>
        /// Stays true after the document closes, although SelectAll then does nothing.
        /// </summary>
        public bool CanSelectAll()
        {
            return true;
        }

        public bool CanPrint()
        {
			if (this.myDiagramDocument == null)
			{
				return false;
			}

            return this.myDiagramDocument.CanPrint();
        }

        public bool CanDelete()
        {
			if (this.myDiagramDocument == null)
			{
				return false;
			}

            return this.myDiagramDocument.CanDelete();
        }

        public bool CanUndo()
        {
			if (this.myDiagramDocument == null)
			{
				return false;
			}

            return this.myDiagramDocument.CanUndo();
        }

        public bool CanRedo()
        {
			if (this.myDiagramDocument == null)
			{
				return false;
			}

            return this.myDiagramDocument.CanRedo();
        }

        public void Copy()
        {
			if (this.myDiagramDocument == null)
			{
				return;
			}

            this.myDiagramDocument.Copy();
        }

        public void Cut()
        {
			if (this.myDiagramDocument == null)
			{
				return;
			}

            this.myDiagramDocument.Cut();
        }

        public void Paste()
        {
			if (this.myDiagramDocument == null)
			{
				return;
			}

            this.myDiagramDocument.Paste();
        }

        public void Delete()
        {
			if (this.myDiagramDocument == null)
			{
				return;
			}

            this.myDiagramDocument.Delete();
        }

        public void SelectAll()
        {
			if (this.myDiagramDocument == null)
			{
				return;
			}

            this.myDiagramDocument.SelectAll();
        }

        public void Undo()
        {
			if (this.myDiagramDocument == null)
			{
				return;
			}

            // Undo and Redo each move a single step.
            this.myDiagramDocument.Undo(1);
        }

        public void Redo()
        {
			if (this.myDiagramDocument == null)
			{
				return;
			}

            this.myDiagramDocument.Redo(1);
        }

        public void Print()
        {
			if (this.myDiagramDocument == null)
			{
				return;
			}

            this.myDiagramDocument.Print();
        }
        
        public void Find()
        {
			if (this.myDiagramDocument == null)
			{
				return;
			}

            FindManager.Instance.Find(this.myDiagramDocument);
        }
        
        public void FindAgain()
        {
			if (this.myDiagramDocument == null)
			{
				return;
			}

            FindManager.Instance.FindAgain(this.myDiagramDocument);
        }

        /// <summary>
        /// Returns null after close; otherwise the document is opened before its control is
        /// fetched, a context help handler is attached to the control, and the window is wrapped
        /// even when the control is null.
        /// </summary>
        public Elrevia.Studio.Interop.IInteropWindow GetInteropWindow()
        {
			if (this.myDiagramDocument == null)
			{
				return null;
			}

            QUAVABEXIdeServiceImpl.OutputStdDebug("QUAVABEXDiagramDocument.GetInteropWindow() #1");
            myDiagramDocument.Open();
            QUAVABEXIdeServiceImpl.OutputStdDebug("QUAVABEXDiagramDocument.GetInteropWindow() #2");
            Control docControl = myDiagramDocument.GetControl();
            QUAVABEXIdeServiceImpl.OutputStdDebug("QUAVABEXDiagramDocument.GetInteropWindow() #3");
            if (docControl != null)
            {
                docControl.HelpRequested += new HelpEventHandler(new HelperListenerByContextID(15028).HelpRequested);
                QUAVABEXIdeServiceImpl.OutputStdDebug("QUAVABEXDiagramDocument.GetInteropWindow() #4");
            }
            QUAVABEXIdeServiceImpl.OutputStdDebug("QUAVABEXDiagramDocument.GetInteropWindow() FINISHED");
            return new InteropWindow(docControl, true);
        }

        public void Save()
        {
			if (this.myDiagramDocument == null)
			{
				return;
			}

            // Saving is skipped entirely while file monitoring is disabled. The cast assumes
            // IdeService.Instance is a QUAVABEXIdeServiceImpl and throws otherwise.
            if ( ((QUAVABEXIdeServiceImpl)IdeService.Instance).FileMonitoringEnable )
            {
                myDiagramDocument.Save();
            }
        }

        public bool IsModified()
        {
			if (this.myDiagramDocument == null)
			{
				return false;
			}

            // The modified state is the wrapped document's dirty flag.
            return this.myDiagramDocument.IsDirty();
        }

        public string GetName()
        {
			if (this.myDiagramDocument == null)
			{
				return String.Empty;
			}

            return this.myDiagramDocument.Name;
        }

        /// <summary>
        /// Empty after close; otherwise the name comes from the caching fileName property.
        /// </summary>
        public string GetFileName()
        {
            return this.fileName;
        }

        private string fileName
        {
            get
            {
				if (this.myDiagramDocument == null)
				{
					return String.Empty;
				}

                // Caching the last non-null name means a document whose FileName later becomes
                // null still reports its earlier name; if FileName was never non-null, the result
                // is null.
                if (this.myDiagramDocument.FileName != null)
                {
                    cachedName = this.myDiagramDocument.FileName;
                }

                return cachedName;
            }
        }
        #endregion
    }
}
