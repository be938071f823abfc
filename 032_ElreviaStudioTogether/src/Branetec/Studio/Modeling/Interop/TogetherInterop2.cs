/*
 * Connects the Together modeling engine to a COM-hosted IDE. The host calls SetHost and then asks
 * for the model view and class browser windows, which are built on first request from services in
 * TogetherCore's provider and then cached. Activation and deactivation notices pass window focus
 * to IdeClientService and set isDiagramShown, which Update reads before it synchronizes external
 * changes. Menu queries and commands go through the action registry with a menu-access context.
 * FormatSource reads the active editor's text, formats it and writes it back. Two static flags,
 * set by SetHost and CSharpLoaded in either order, gate ensureLoaded.
 */
using Elrevia.Studio.Interop;
using Elrevia.Studio.Together.Document;
using Elrevia.Studio.Together.Selection;
using Elrevia.Studio.ToolsAPI;
using Elrevia.Studio.Together;
using Elrevia.Together.Core;
using Elrevia.Together.Core.Config;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.InternalAPI.ModelView;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.IDECore;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.IDECore.SourceCodeEditor;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.InternalAPI.Util.Persistence;
using System;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;

namespace Branetec.Studio.Modeling.Interop {
	/// <summary>
	/// The fixed Guid and ClassInterfaceType.None mean COM clients reach this class only through
	/// ITogetherInterop2, not through a generated class interface.
	/// </summary>
	[Guid("A1635D14-25B6-421E-9FE7-1906419BDCB1")]
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	public class TogetherInterop2 : ITogetherInterop2
	{
		/// <summary>
		/// Help context passed to the listener attached to the model view control in GetModelView.
		/// </summary>
		public const int SHelpContext_ModelViewID = 13809;
		public const int SHelpContext_DiagramID = 15028;
		/// <summary>
		/// Palette state name that GetPaletteStateName hands to the host.
		/// </summary>
		public const string DIAGRAM_PALETTE	   = "sDiagramDesignerActive";
		private ITogetherHost2 host = null;
		private IInteropWindow modelViewInterop = null;
		private IInteropWindow classBrowserInterop = null;
		/// <summary>
		/// Static so that the static CSharpLoaded can set it before any instance exists;
		/// ensureLoaded does nothing until this flag and _isDelphiPartLoaded are both true.
		/// </summary>
		private static bool _isCSharpLoaded = false;
		private static bool _isDelphiPartLoaded = false;
		/// <summary>
		/// Set by NotifyDiagramActivated and cleared by NotifyDiagramDeactivated, but only while a
		/// project group is open.
		/// </summary>
		private bool isDiagramShown = false;
		/// <summary>
		/// Linear buffer offsets of the selection start and end, set by
		/// SetSourceSelectionAndOptions; -1 means no selection was recorded.
		/// </summary>
		private static int offset1 = -1;
		private static int offset2 = -1;
		/// <summary>
		/// Holds the most recently constructed instance so that CSharpLoaded can reach it.
		/// </summary>
		internal static TogetherInterop2 Instance;
		public TogetherInterop2() {
			Instance = this;
		}

		/// <summary>
		/// Needs SetHost to have run first, since host starts out null.
		/// </summary>
		internal void Activate() {
			host.Activate();
		}

		/// <summary>
		/// Looked up on every access rather than cached; GetModelView checks the result for null
		/// before using it.
		/// </summary>
		public Elrevia.Together.InternalAPI.ModelView.IModelViewService ModelViewService {
			get {
				return
				((Elrevia.Together.InternalAPI.ModelView.IModelViewService)
				Elrevia.Together.Core.TogetherCore.GetServiceProvider()
				.GetService(
				typeof(Elrevia.Together.InternalAPI.ModelView.IModelViewService)));
			}
		}

		public Elrevia.Together.InternalAPI.IDEInterop.IClassBrowserService ClassBrowserService {
			get {
				return
				((Elrevia.Together.InternalAPI.IDEInterop.IClassBrowserService)
				Elrevia.Together.Core.TogetherCore.GetServiceProvider()
				.GetService(
				typeof(Elrevia.Together.InternalAPI.IDEInterop.IClassBrowserService)));
			}
		}

		public Elrevia.Together.InternalAPI.IDEInterop.IFormatterService FormatterService {
			get {
				return
				((Elrevia.Together.InternalAPI.IDEInterop.IFormatterService)
				Elrevia.Together.Core.TogetherCore.GetServiceProvider()
				.GetService(
				typeof(Elrevia.Together.InternalAPI.IDEInterop.IFormatterService)));
			}
		}

		public Elrevia.Together.InternalAPI.IDEInterop.IComEditorService ComEditorService {
			get {
				return
				((Elrevia.Together.InternalAPI.IDEInterop.IComEditorService)
				Elrevia.Together.Core.TogetherCore.GetServiceProvider()
				.GetService(
				typeof(Elrevia.Together.InternalAPI.IDEInterop.IComEditorService)));
			}
		}

		/// <summary>
		/// Storing the host also marks the Delphi side as loaded, so ensureLoaded proceeds here if
		/// CSharpLoaded already ran.
		/// </summary>
		public void SetHost(ITogetherHost2 host) { 
			this.host = host;
			DelphiPartLoaded();
		}

		public ITogetherHost2 Host {
			get {	return host; }
		}
			   
		/// <summary>
		/// Built once and cached; if the service is missing, null is returned and creation is
		/// retried on the next call. The help handler is attached only when the window is first
		/// created.
		/// </summary>
		public Elrevia.Studio.Interop.IInteropWindow GetModelView() {
			if (modelViewInterop == null)
			{
				Elrevia.Together.InternalAPI.ModelView.IModelViewService modelViewService = ModelViewService;
				if (modelViewService != null)
				{
					System.Windows.Forms.Control control = modelViewService.GetControl();
					control.HelpRequested += new System.Windows.Forms.HelpEventHandler(new Elrevia.Studio.Together.HelperListenerByContextID(SHelpContext_ModelViewID).HelpRequested);
                    modelViewInterop = new Elrevia.Studio.Interop.InteropWindow(control, true);
				}
			}
			return modelViewInterop;
		}

		/// <summary>
		/// The host interface wraps the current Host so the class browser can ask the host whether
		/// its form is visible; no null check is made on the service.
		/// </summary>
		public Elrevia.Studio.Interop.IInteropWindow GetClassBrowser() {
			if (classBrowserInterop == null)
			{
				Elrevia.Together.InternalAPI.IDEInterop.IClassBrowserService classBrowserService = ClassBrowserService;
				classBrowserService.setHostInterface(new ClassBrowserHostInterface(Host));
				System.Windows.Forms.Control control = classBrowserService.getControl();
                classBrowserInterop = new Elrevia.Studio.Interop.InteropWindow(control, true);
			}
			return classBrowserInterop;
		} 

		/// <summary>
		/// Creates a new document object on every call; nothing is cached per file name.
		/// </summary>
		public Elrevia.Studio.Together.Document.IBDSDiagramDocument GetDiagramDocument(string fileName) {
			return Elrevia.Studio.Together.Document.QUAVABEXDiagramDocument.Create(fileName);
		}

		public void NotifyModelViewActivated() {
			Elrevia.Studio.Together.DelphiUtils.CheckForModelSupport();
			Elrevia.Together.InternalAPI.Diagnostics.DebugMonitor.Trace(this, "NotifyModelViewActivated");
			Elrevia.Together.InternalAPI.ModelView.IModelViewService modelViewService = ModelViewService;
			// Null stands for the model view, which has no file name, while the diagram notices
			// pass their file name.
			Elrevia.Together.InternalAPI.IDEInterop.IdeClientService.Instance.WindowFocusGot(null);
		}

		/// <summary>
		/// Requests support and then queries it again, so the result is false both for a project
		/// not found in the group and for one that still reports no support.
		/// </summary>
		public bool AddModelingSupport(string projectName) {
			bool supported = false;
			IIdeProject p = ProjectManagerAccess.Instance.IdeGroup.GetProject(projectName);
			if (p != null) {
				ProjectManagerAccess.Instance.AddProjectSupport(p);
				supported = ProjectManagerAccess.Instance.IsSupported(projectName);
			}	
			return supported;
		}

		public bool IsModelingEnabled(string projectName) {
			bool isEnabled = false;
			IIdeProject p = ProjectManagerAccess.Instance.IdeGroup.GetProject(projectName);
			if (p != null) {
				isEnabled = ProjectManagerAccess.Instance.IsSupported(projectName);
			}
			return isEnabled;
		}

		public void NotifyModelViewDeactivated() {
			Elrevia.Together.InternalAPI.IDEInterop.IdeClientService.Instance.WindowFocusLost(null);
		}

		/// <summary>
		/// With no project group open, the notice is ignored and isDiagramShown keeps its old
		/// value.
		/// </summary>
		public void NotifyDiagramActivated(string fileName) {
			if (!Elrevia.Studio.Together.DelphiUtils.IsProjectGroupOpened)
				return;

			isDiagramShown = true;
			Elrevia.Together.InternalAPI.IDEInterop.IdeClientService.Instance.WindowFocusGot(fileName);
			SelectionListener.UpdateSelection();
		}

		public void NotifyDiagramDeactivated(string fileName) {
			if (!Elrevia.Studio.Together.DelphiUtils.IsProjectGroupOpened)
				return;
			
			isDiagramShown = false;
			Elrevia.Together.InternalAPI.IDEInterop.IdeClientService.Instance.WindowFocusLost(fileName);
			SelectionListener.UpdateSelection();
		}

		/// <summary>
		/// Only the extension counts, compared without regard to case: "Main.TXVCLS" yields
		/// ".TXVCLS", which matches ".txvcls". A null name yields a null extension that matches
		/// nothing, and any exception is logged and reported as false.
		/// </summary>
		public bool IsDiagramFile(string fileName) {
			try
			{
                string extension = Path.GetExtension(fileName);
				return	string.Equals(extension, ".txaPackage", StringComparison.OrdinalIgnoreCase) ||
						string.Equals(extension, ".txvpck", StringComparison.OrdinalIgnoreCase) ||
						string.Equals(extension, ".txvcls", StringComparison.OrdinalIgnoreCase) ||
						string.Equals(extension, ".txvact", StringComparison.OrdinalIgnoreCase) ||
						string.Equals(extension, ".txvint", StringComparison.OrdinalIgnoreCase) ||
						string.Equals(extension, ".txvcmp", StringComparison.OrdinalIgnoreCase) ||
						string.Equals(extension, ".txvdpl", StringComparison.OrdinalIgnoreCase) ||
						string.Equals(extension, ".txvstc", StringComparison.OrdinalIgnoreCase) ||
						string.Equals(extension, ".txvuse", StringComparison.OrdinalIgnoreCase) ||
						string.Equals(extension, ".txvStateDiagram20", StringComparison.OrdinalIgnoreCase) ||
						string.Equals(extension, ".txvActivityDiagram20", StringComparison.OrdinalIgnoreCase) ||
						string.Equals(extension, ".txvComponentDiagram20", StringComparison.OrdinalIgnoreCase) ||
						string.Equals(extension, ".txvDeploymentDiagram20", StringComparison.OrdinalIgnoreCase) ||
						string.Equals(extension, ".txvCompositeStructureDiagram20", StringComparison.OrdinalIgnoreCase) ||
						string.Equals(extension, ".txvUseCaseDiagram20", StringComparison.OrdinalIgnoreCase) ||
						string.Equals(extension, ".txvClassDiagram20", StringComparison.OrdinalIgnoreCase) ||
						string.Equals(extension, ".txvSequenceDiagram20", StringComparison.OrdinalIgnoreCase) ||
						string.Equals(extension, ".txvCommunicationDiagram20", StringComparison.OrdinalIgnoreCase) ||
						string.Equals(extension, ".tvsconfig", StringComparison.OrdinalIgnoreCase);
			}
			catch (System.Exception e)
			{
				Elrevia.Together.InternalAPI.Diagnostics.GlobalLog.Instance.TraceException(string.Empty, this, e);
			}
			return false;
		}
		
	   public string GetPaletteStateName() {
		   return DIAGRAM_PALETTE;
	   }
	   
		public void DelphiPartLoaded() {
			_isDelphiPartLoaded = true;
			ensureLoaded();
		}

		/// <summary>
		/// The update runs only with a project group open and a model present. Because
		/// isModelViewShown returns true, the second guard passes whatever isDiagramShown holds.
		/// </summary>
		public void Update() {
			if (!Elrevia.Studio.Together.DelphiUtils.IsProjectGroupOpened)
				return;

            if (!isModelViewShown && !isDiagramShown)
                return;

            if (Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess.getInstance() == null)
                return;

            try {               
                // Selection updates are switched off during synchronization, and the finally block
                // switches them back on even when synchronization throws.
                SelectionListener.UpdateEnabled = false;
                Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess.getInstance().synchronizeExternalChanges();
            }
            finally {
                SelectionListener.UpdateEnabled = true;
            }
		}

		/// <summary>
		/// The importer receives the active project's file name, its folder and its full path; for
		/// example, dir\App.x gives "App.x", "dir" and "dir\App.x".
		/// </summary>
		public string RunMDLImport() {
			string path = Elrevia.Studio.ToolsAPI.ElreviaIDE.ModuleServices.ActiveProject.FileName;
			Elrevia.Together.OpenAPI3.MDL.IMDLImporterService impService = ((Elrevia.Together.OpenAPI3.MDL.IMDLImporterService)Elrevia.Together.Core.TogetherCore.GetServiceProvider().GetService(typeof(Elrevia.Together.OpenAPI3.MDL.IMDLImporterService)));

			return impService.RunMDLImport(Path.GetFileName(path), Path.GetDirectoryName(path), path);
		}

        public string RunMDXImport()
        {
            string path = Elrevia.Studio.ToolsAPI.ElreviaIDE.ModuleServices.ActiveProject.FileName;
            Elrevia.Together.OpenAPI3.MDL.IMDLImporterService impService = ((Elrevia.Together.OpenAPI3.MDL.IMDLImporterService)Elrevia.Together.Core.TogetherCore.GetServiceProvider().GetService(typeof(Elrevia.Together.OpenAPI3.MDL.IMDLImporterService)));

            return impService.RunMDXImport(Path.GetFileName(path), Path.GetDirectoryName(path), path);
        }
		
		public void SynchronizeModelView() {
			ExecuteAction("$synchronize_model_view");
		}

		/// <summary>
		/// Unlike IsActionMenuItemVisible, this also requires CanApply, and any exception is traced
		/// and reported as not visible.
		/// </summary>
		public bool IsSynchronizeModelViewVisible() {
			try {
				IAction action = ActionsAccess.ActionRegistry.GetAction("$synchronize_model_view");
				IActionContext context = ActionsAccess.ContextCreator.CreateContext(ActionUseArea.MenuAccess,true);
				return action != null && action.IsApplicable(context) && action.CanApply(context);
			} catch (System.Exception e) {
				Elrevia.Together.InternalAPI.Diagnostics.DebugMonitor.TraceException(this, e);
				return false;
			}
		}
		
		public void ExploreClass() {
			ClassBrowserService.navigateToEditorElement();
		}

		public bool IsExploreClassVisible() {
			return ClassBrowserService.isClassBrowserActive();
		}

		/// <summary>
		/// Returns early when the formatter is disabled, no editor or service is available, or the
		/// user declines. Otherwise it records the selection, formats the whole text, and writes it
		/// back through either the editor buffer or the project's platform file.
		/// </summary>
		public void FormatSource() {
			try{
				if (!Elrevia.Together.Core.Config.ConfigHelper.formatterEnabled())
					return;
				
				IOTAModule module = ElreviaIDE.ModuleServices.CurrentModule;
				IOTAEditor editor = module.CurrentEditor;
				IOTASourceEditor iordOTASourceEditor = editor as IOTASourceEditor;
				IFormatterService service = FormatterService;
				if (service == null || editor == null)
					return;
				
				string filename = editor.FileName;
				
				bool confirm = false;
				
				//---Check if there is a selection---
				if (iordOTASourceEditor == null || iordOTASourceEditor.EditViewCount == 0)
					return;
				
				// Only the first edit view's block is consulted for the selection.
				IOTAEditView iordOTAEditView = iordOTASourceEditor.GetEditView(0);
				IOTAEditBlock iordOTAEditBlock = iordOTAEditView.Block;
				
				// A valid block asks for confirmation to format the selection; otherwise
				// confirmation is asked for the whole file.
				if (iordOTAEditBlock.IsValid)
					confirm = ConfigHelper.confirmSelection(filename);
				else
					confirm = ConfigHelper.confirm(filename);			
				
				if (!confirm)
					return;
				
				IFormatter formatter = service.getFormatterByFilename(filename);
				
				// Must run before formatSource so the formatter knows the selected range, if any.
				SetSourceSelectionAndOptions(formatter);
				
				// Bookmarks are saved here and restored after the text is written back on either
				// branch.
				formatter.saveBookMarks(false);

				IIdeSourceCodeEditor sourceCodeEditor = IdeCoreAccess.IdeSourceCodeEditor;
				string cltProjectName = sourceCodeEditor.GetActiveDocumentProject();
				// A null project name means the text comes from the IDE editor buffer; otherwise
				// it is read from the project's platform file.
				if (cltProjectName == null){
					iordOTASourceEditor = module.CurrentEditor as IOTASourceEditor;
                    Elrevia.Studio.ToolsAPI.IOTAFileReader reader = iordOTASourceEditor.CreateReader();
					// Reads chunks of up to 65535 bytes and appends each one by copying into a new
					// array. For example, a 70000-byte buffer reads 65535, then 4465, then 0,
					// which ends the loop.
					int chunkSize = 65535;
					byte[] allBytes = new byte[0];
					byte[] content;
					while(true){
						content = reader.Read(chunkSize, 0);
						if (content.Length <= 0)
							break;
						byte[] tmpVar = new byte[allBytes.Length + content.Length];
						System.Array.Copy(allBytes, tmpVar, allBytes.Length);
						System.Array.Copy(content, 0, tmpVar, allBytes.Length, content.Length);
						allBytes = tmpVar;
					}
					
					reader.Close();
					// The buffer bytes are decoded as UTF-8, and the same encoding is used to
					// write the result back.
					System.Text.Encoding currentEncoding = System.Text.Encoding.UTF8;
					string stringFromFile = currentEncoding.GetString(allBytes);

					string result = formatter.formatSource(stringFromFile);
					
					bool replaced = false;
					
					// setBlockText returns true only when formatting changed nothing, and in that
					// case the buffer is left untouched.
					if (iordOTAEditBlock.IsValid)
						replaced = setBlockText(stringFromFile, result);
					
					if (!replaced){
				        // Trailing line breaks are dropped. The writer then deletes the original
				        // allBytes.Length bytes and inserts the new text, replacing the whole
				        // buffer.
				        result = result.TrimEnd(new char[]{'\n', '\r'});
						byte[] bytesTmp = currentEncoding.GetBytes(result);
						iordOTASourceEditor = module.CurrentEditor as IOTASourceEditor;
						Elrevia.Studio.ToolsAPI.IOTAFileWriter writer = iordOTASourceEditor.CreateWriter();
						writer.DeleteTo(allBytes.Length);
						writer.Insert(bytesTmp, 0, bytesTmp.Length);
						writer.Close();	
					}
					formatter.restoreBookMarks(false);
				}
				else{
					// The cast to VFS.PlatformProject throws for other project types, and the
					// outer catch traces the exception.
					IIdeProject project = ProjectManagerAccess.Instance.IdeGroup.GetProject(cltProjectName);
					string stringFromFile = ((VFS.PlatformProject)project).GetPlatformFile(filename).Text;
                    string result = formatter.formatSource(stringFromFile);

                    bool replaced = false;

					if (iordOTAEditBlock.IsValid)
						replaced = setBlockText(stringFromFile, result);
					
					if (!replaced)
                        ((VFS.PlatformProject)project).GetPlatformFile(filename).Text = result;

					formatter.restoreBookMarks(false);
				}
				
					

			}catch (System.Exception e) {
				Elrevia.Together.InternalAPI.Diagnostics.DebugMonitor.TraceException(this, e);
			}	
		}
		
		/// <summary>
		/// Returns true only when source and result are equal, which FormatSource treats as nothing
		/// to write.
		/// </summary>
		private bool setBlockText(string source, string result){
			try{
				if (source.Equals(result))
					return true;//---Nothing changed---
				
				return false;
			}catch{return false;}
		}

		/// <summary>
		/// Resets both offsets first, so a call without a valid block leaves them at -1. No null
		/// check is made on the source editor; FormatSource has already checked it.
		/// </summary>
		private void SetSourceSelectionAndOptions(IFormatter formatter) {
			
			//---Set selection state on -1
			offset1 = -1;
			offset2 = -1;
			
			IOTAModule module = ElreviaIDE.ModuleServices.CurrentModule;
			IOTAEditor editor = module.CurrentEditor;
			IOTASourceEditor iordOTASourceEditor = editor as IOTASourceEditor;
			
			//---Check if there is a selection---
			if (iordOTASourceEditor.EditViewCount == 0)
				return;
			
			IOTAEditView iordOTAEditView = iordOTASourceEditor.GetEditView(0);
			IOTAEditBlock iordOTAEditBlock = iordOTAEditView.Block;
			if (!iordOTAEditBlock.IsValid)
				return;
			
			//---Convert line and column to offset---
			Elrevia.Studio.ToolsAPI.OTACharPos iordOTACharPos1 = new Elrevia.Studio.ToolsAPI.OTACharPos((short)iordOTAEditBlock.StartingColumn, iordOTAEditBlock.StartingRow);
			Elrevia.Studio.ToolsAPI.OTACharPos iordOTACharPos2 = new Elrevia.Studio.ToolsAPI.OTACharPos((short)iordOTAEditBlock.EndingColumn, iordOTAEditBlock.EndingRow);
			
			//---offset1 - selection start---
			offset1 = iordOTAEditView.CharPosToPos(iordOTACharPos1) - 1;
			//---offset2 - selection end---
			offset2 = iordOTAEditView.CharPosToPos(iordOTACharPos2) - 1;
			// The range goes to the formatter only when the end does not come before the start.
			if (offset2 >= offset1){
				formatter.setModified(offset1, offset2);
			}
		}
		
		/// <summary>
		/// Hidden when the formatter is off, when there is no source editor or subview, when the
		/// subview id is empty or belongs to the file history or form designer views, or when the
		/// file extension is not supported.
		/// </summary>
		public bool IsFormatSourceVisible() {
			try{
				if (!Elrevia.Together.Core.Config.ConfigHelper.formatterEnabled())
					return false;
				
				IOTAModule module = ElreviaIDE.ModuleServices.CurrentModule;
				IOTAEditor editor = module.CurrentEditor;
				IOTASourceEditor iordOTASourceEditor = editor as IOTASourceEditor;
				if (iordOTASourceEditor == null || iordOTASourceEditor.SubViewCount == 0)
					return false;
				
				int index = iordOTASourceEditor.SubViewIndex;
				string subViewId = iordOTASourceEditor.GetSubViewIdentifier(index);
				if (string.IsNullOrEmpty(subViewId) || subViewId.Equals("Elrevia.FileHistoryView") || subViewId.Equals("Elrevia.FormDesignView"))
					return false;
				
				IFormatterService service = FormatterService;
				if (service == null)
					return false;
				
				string filename = editor.FileName;
				
				
				return service.isFileExtensionSupported(filename);
				
			}catch{}
			return false;
		}
		
			
		/// <summary>
		/// The index is not range-checked, so an index past the end throws; an entry "abc" yields
		/// ".abc".
		/// </summary>
		public string GetDefaultExtension(int index) {
			return "." + DiagramFileExtension.ALL_EXTENSIONS[index];
		}
		
		public int GetDefaultExtensionsCount() {
			return DiagramFileExtension.ALL_EXTENSIONS.Length;
		}
		
		/// <summary>
		/// Visibility requires only IsApplicable, and unknown action names are reported as hidden.
		/// </summary>
		public bool IsActionMenuItemVisible(string name) {
			IAction action = ActionsAccess.ActionRegistry.GetAction(name);
			if (action == null)
				return false;
			
			IActionContext context = ActionsAccess.ContextCreator.CreateContext(ActionUseArea.MenuAccess,true);
			return action.IsApplicable(context);
		}
		
		/// <summary>
		/// Enabled requires both IsApplicable and CanApply in the same menu-access context.
		/// </summary>
		public bool IsActionMenuItemEnabled(string name) {
			IAction action = ActionsAccess.ActionRegistry.GetAction(name);
			if (action == null)
				return false;
			
			IActionContext context = ActionsAccess.ContextCreator.CreateContext(ActionUseArea.MenuAccess,true);
			return action.IsApplicable(context) && action.CanApply(context);
		}

		/// <summary>
		/// Unknown names are ignored silently. Known actions are applied and then post-applied,
		/// without checking IsApplicable or CanApply.
		/// </summary>
		public void ExecuteAction(string name) {
			IAction action = ActionsAccess.ActionRegistry.GetAction(name);
			if (action == null)
				return;
			
			IActionContext context = ActionsAccess.ContextCreator.CreateContext(ActionUseArea.MenuAccess,true);
			action.Apply(context);
			action.PostApply(context);
		}

		/// <summary>
		/// Returns true, so Update does not depend on model view visibility.
		/// </summary>
		private bool isModelViewShown {
			get { return true; }
		}

		/// <summary>
		/// Returns until both load flags are set, then requests the model view service from the
		/// provider; the result is not kept.
		/// </summary>
		private void ensureLoaded() {
			if (!_isCSharpLoaded || !_isDelphiPartLoaded)
				return;

			object modelViewService = TogetherCore.GetServiceProvider().GetService(
				typeof(Elrevia.Together.InternalAPI.ModelView.IModelViewService));
		}

		/// <summary>
		/// May run before any instance exists; ensureLoaded then waits until SetHost sets the
		/// Delphi flag.
		/// </summary>
		public static void CSharpLoaded() {
			_isCSharpLoaded = true;
			if (Instance != null)
				Instance.ensureLoaded();
		}
	}

	
	/// <summary>
	/// Gives the class browser one query on the host: whether the class browser form is visible.
	/// </summary>
	internal class ClassBrowserHostInterface : Elrevia.Together.InternalAPI.IDEInterop.IClassBrowserHostInterface
	{
		public ClassBrowserHostInterface(ITogetherHost2 host) {
			this.host = host;
		}

		public bool isFormVisible() {
			return host.IsClassBrowserVisible();
		}

		/// <summary>
		/// Set once by the constructor from the Host value at the time GetClassBrowser first ran.
		/// </summary>
		ITogetherHost2 host = null;
	}
}
