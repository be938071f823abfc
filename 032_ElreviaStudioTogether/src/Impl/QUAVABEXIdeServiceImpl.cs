/*
 * Connects the modeling layer to the host IDE's module, editor, palette and help services through
 * the IIdeService contract. Model or SCI elements are mapped to a source file, the file's module
 * is found or opened, and the editor cursor or block is placed from an offset. Editor selections
 * are read back and converted to character offsets. Diagram requests go through the diagram
 * document manager before the host is asked to show them. Shared state is small: a cached project
 * group path, a toolbox reset flag, the chosen culture and a lazily built language list. Defining
 * STDDEBUG_OUTPUT here keeps the Conditional debug-output calls in the build.
 */
#define STDDEBUG_OUTPUT

using System;
using System.Collections;
using System.ComponentModel.Design;
using System.IO;
using System.Runtime.InteropServices;
using System.Resources;

using System.Windows.Forms.Design;

using System.Windows.Forms;
using System.Diagnostics;
using System.Data;
using System.Threading;

using System.Collections.Generic;
using System.Globalization;


using Elrevia.Globalization;


using Elrevia.SCI;

using Elrevia.Together;
using Elrevia.Together.Core;
using Elrevia.Together.OpenAPI3;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.InternalAPI.Diagnostics;



using Elrevia.Together.InternalAPI.IDEInterop;

using Elrevia.Together.InternalAPI;
using Elrevia.Together.InternalAPI.Diagram;


using Branetec.Studio.Modeling.Interop;

using Elrevia.Studio.ToolsAPI;
using Elrevia.Studio.Interop;
using Elrevia.Studio.Together.Property;
using Elrevia.Studio.Together.Impl.Project;
using Elrevia.Studio.Together.Impl.Toolbox;
using Elrevia.Studio.Together.Document;

using Elrevia.Studio.Together.Win32;


//include for vfs API
using VFS;

using System.Diagnostics.CodeAnalysis;





namespace Elrevia.Studio.Together.Impl {
    /// <summary>
    /// Implements the IDE service interface. Most calls delegate to services obtained from
    /// ElreviaIDE, TogetherInterop2 or TogetherCore, and several members return fixed values or
    /// have empty bodies.
    /// </summary>
    public class QUAVABEXIdeServiceImpl : Elrevia.Together.InternalAPI.IDEInterop.IIdeService {


        #region member data

        /// <summary>
        /// Captured from the thread's UI culture when the object is constructed and afterwards
        /// replaced only through the CurrentCulture setter.
        /// </summary>
        private CultureInfo m_CurentCulture;
        /// <summary>
        /// Stays null until SupportedLanguages is first read. It is only assigned there, so a later
        /// change in the IDE's personalities does not refresh the list.
        /// </summary>
        string[] supportedLanguages;
        #endregion

        #region OutputDebugString
        /// <summary>
        /// Because of the Conditional attribute, calls to this native output function are compiled
        /// only while STDDEBUG_OUTPUT is defined.
        /// </summary>
        [Conditional("STDDEBUG_OUTPUT"), DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
        static extern void OutputDebugString(String outputString);

        [Conditional("STDDEBUG_OUTPUT")]
        public static void OutputStdDebug(TraceLevel level, string outputString) {
            // The test is equality, not a threshold. With the switch at Verbose, a message sent at
            // Info is not written.
            if(outputDbgSwitch.Level == level) {
                OutputDebugString(outputString);
            }
        }

        [Conditional("STDDEBUG_OUTPUT")]
        public static void OutputStdDebug(string outputString) {
            // This overload writes only when the switch is set exactly to Info. The OpenDiagram
            // progress messages go through it.
            if(outputDbgSwitch.Level == TraceLevel.Info) {
                OutputDebugString(outputString);
            }
        }
        #endregion

        #region IIdeService Members
        /// <summary>
        /// Path of the main project group file.
        /// </summary>
        private string cachedGroupFileName {
            get {
                // The cache is refreshed only while a project group exists and has a non-empty
                // file name. Otherwise the last path seen is returned, so the value outlives a
                // closed group.
                if((ProjectGroup != null) && (ProjectGroup.FileName.Length > 0)) {
                    _cachedGroupFileName = ProjectGroup.FileName;
                }
                return _cachedGroupFileName;
            }
        }
        /// <summary>
        /// An empty string means no group has been seen yet. GetSolutionFolder then returns null
        /// and GetSolutionName returns an empty string.
        /// </summary>
        private string _cachedGroupFileName = string.Empty;
        /// <summary>
        /// Checked by ToolBox_ResetToPointer and, through it, by ToolBox_ActionCompleted.
        /// </summary>
        private bool _resetToPointerEnabled = true;

        private bool _fileMonitoringEnable = true;

        /// <summary>
        /// Collects handles that DisableWindow switches off.
        /// </summary>
        private ArrayList _disabledList = new ArrayList();

        private IntPtr _activeWindow = IntPtr.Zero;

        public QUAVABEXIdeServiceImpl() {
            m_CurentCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
        }
        public IIdeSolutionSpecific SolutionSpecific {
            get {
                // Every instance hands out the same shared listener singleton.
                return QUAVABEXEventListener.Instance;
            }
        }

        public void AssignParent(Control DialogControl) {
            IUIService uiService = ElreviaIDE.GetService(typeof(IUIService)) as IUIService;
            IWin32Window win32w = uiService.GetDialogOwnerWindow();
            // Reading Control.Handle creates the dialog's native window if it does not exist yet.
            // That window is then made a child of the IDE's dialog owner window.
            UserImport.SetParent(DialogControl.Handle, win32w.Handle);
        }

        public string GetSolutionPath() {
            // May return an empty string when no group has ever been seen.
            return cachedGroupFileName;
        }

        public void ActivateLastActiveWindow() {
        }

        public string GetSolutionFolder() {
            // Gets the path without the file name.
            if(cachedGroupFileName != null && cachedGroupFileName != "") {
                // A group file at dir\sub\app.groupproj yields dir\sub.
                return Path.GetDirectoryName(cachedGroupFileName);
            }
            return null;
        }


        public bool CheckOutFile(string FullcachedGroupFileName) {
            return false;
        }

        public void OpenSourceFileFor(Element element) {
            if(element is Reference) {
                // References are resolved to the entity they point at, because the SCI lookup
                // needs the actual model element.
                element = ((Reference)element).getEntity();
            }
            SciObject e = Elrevia.Together.OpenAPI3.SCI.SciHelperAccess.SciHelper.FindSciElement(element);
            // Elements without an SCI counterpart are ignored without notice.
            if(e == null) {
                return;
            }
            OpenSourceFile(e);
        }

        public void OpenSourceFile(Elrevia.SCI.SciObject sciObject) {
            // Objects from DotNet-kind projects are not opened.
            if(sciObject.Project.Kind == SciProjectKind.DotNet)
                return;
            SciFile file = sciObject.ContainingFile;
            if(file == null || file.QualifiedName == "") {
                return;
            }
            int offset = sciObject.Positions.StartOffset;
            // Converts the character offset to the UTF-8 byte length of the text before it, which
            // is the form openSourceFile expects. Example: for the text "aéb", offset 3 becomes 4
            // bytes because é takes two. Passing -1 as the line selects the offset branch.
            openSourceFile(file.QualifiedName, System.Text.Encoding.UTF8.GetByteCount(file.GetText().Substring(0, offset)), -1);
        }
        public void OpenSourceFile(string qualifiedName, int offset) {
            if(qualifiedName == null) {
                return;
            }
            // The second argument is passed as the line, with offset 0. A value of 0 or more
            // scrolls to that line, and a negative value falls back to the start of the file.
            openSourceFile(qualifiedName, 0, offset);
        }

        /// <summary>
        /// Opens the file's module and positions it in one of two modes. If line is 0 or more, the
        /// line is used. Otherwise offset is used as a byte position in the editor buffer.
        /// </summary>
        private void openSourceFile(string fileQualifiedName, int offset, int line) {
            // Service
            IOTAModuleServices moduleSrv = ElreviaIDE.ModuleServices;

            // Open module
            IOTAModule module = null;
            try {
                // Failures while opening are swallowed. A module that could not be opened makes
                // the method return quietly.
                module = moduleSrv.OpenModule(fileQualifiedName);
            }
            catch {
            }

            if(module == null) {
                return;
            }
            module.ShowFileName(fileQualifiedName);
            IOTADotNetModule dotNetModule = module.GetService(typeof(IOTADotNetModule)) as IOTADotNetModule;
            // A .NET module positions itself, so the generic editor path below is skipped.
            if(dotNetModule != null) {
                if(line >= 0) {
                    dotNetModule.ShowCode(line);
                }
                else {
                    dotNetModule.ShowCodeOffset(offset);
                }
                return;
            }

            // Get selected editor
            IOTAEditor editor = module.CurrentEditor;
            if(editor == null) {
                try {
                    // Without a current editor, the first file editor is tried. An exception
                    // leaves editor null, so nothing is shown.
                    editor = module.ModuleFileEditors(0);
                }
                catch(Exception) {
                }
            }

            // Show source and get view
            if(editor != null && editor is IOTASourceEditor) {
                editor.Show();
                IOTASourceEditor source = editor as IOTASourceEditor;
                IOTAEditView view = source.GetEditView(0);
                if(view != null) {
                    if(line >= 0) {
                        // Scroll to the line
                        OTAEditPos bPos = new OTAEditPos(0, line);
                        OTACharPos cPos = new OTACharPos(0, line);
                        view.ConvertPos(false, ref bPos, ref cPos);
                        view.CursorPos = bPos;
                    }
                    else {
                        // Scroll to the item
                        OTACharPos cPos = view.PosToCharPos(offset);
                        OTAEditPos bPos = new OTAEditPos(0, 0);
                        view.ConvertPos(false, ref bPos, ref cPos);
                        view.CursorPos = bPos;
                    }
                    // The view is scrolled and repainted only after the cursor moves. Otherwise
                    // the new position would not be visible.
                    view.MoveViewToCursor();
                    view.Paint();
                }
            }
        }

        /// <summary>
        /// Reports the active editor's file and selection as character offsets. If the module,
        /// editor, source editor, view or block is missing, the outputs stay null, -1 and -1.
        /// </summary>
        public void GetTextEditorContext(out string FileQualifiedName, out int StartOffset, out int EndOffset) {
            FileQualifiedName = null;
            StartOffset = -1;
            EndOffset = -1;
            IOTAModule module = ElreviaIDE.ModuleServices.CurrentModule;
            if(module == null) {
                return;
            }
            IOTAEditor editor = module.CurrentEditor;
            if(editor == null) {
                return;
            }
            IOTASourceEditor source = editor as IOTASourceEditor;
            if(source == null) {
                return;
            }
            IOTAEditView view = source.GetEditView(0);
            if(view == null) {
                return;
            }
            IOTAEditBlock block = view.Block;
            if(block == null) {
                return;
            }
            // Columns are narrowed to short because the edit position type takes short columns.
            OTAEditPos bStart = new OTAEditPos((short)block.StartingColumn, block.StartingRow);
            OTAEditPos bEnd = new OTAEditPos((short)block.EndingColumn, block.EndingRow);
            // If the block is empty use cursor pos
            if(block.StartingColumn == block.EndingColumn && block.StartingRow == block.EndingRow) {
                // With no selection, both ends become the cursor, so StartOffset equals EndOffset.
                bEnd = bStart = view.CursorPos;
            }

            FileQualifiedName = module.CurrentEditor.FileName;
            OTACharPos cStart = new OTACharPos();
            OTACharPos cEnd = new OTACharPos();
            // Edit positions are converted to character positions and then to linear buffer
            // positions. The buffer positions are byte offsets, which are converted below.
            view.ConvertPos(true, ref bStart, ref cStart);
            view.ConvertPos(true, ref bEnd, ref cEnd);
            StartOffset = view.CharPosToPos(cStart);
            EndOffset = view.CharPosToPos(cEnd);

            VFS.PlatformFile file = Util.GetPlatformFileByName(FileQualifiedName);

            // If the file cannot be found through VFS, the outputs stay as raw buffer positions
            // without conversion to characters.
            if(file == null) {
                return;
            }

            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(file.Text);
            // Counts the characters in the leading bytes of the UTF-8 text, the reverse of
            // OpenSourceFile. Example: for the text "aéb", byte offset 3 covers "aé" and gives 2.
            StartOffset = System.Text.Encoding.UTF8.GetCharCount(bytes, 0, StartOffset);
            EndOffset = System.Text.Encoding.UTF8.GetCharCount(bytes, 0, EndOffset);
        }

        public void RefreshPropertyBrowser() {

            // Runs only while the model selection is non-empty. Reselecting the current objects
            // makes the inspector rebuild its view, and a null selection is sent as an empty
            // array.
            if(Elrevia.Together.OpenAPI3.Selection.SelectionManagerAccess.Manager.Selection.SelectedElementIds.Count > 0) {
                object[] objs = ObjectInspectorHelper.Instance.SelectedObjects;
                if(objs != null) {
                    ObjectInspectorHelper.Instance.SelectObjects(objs);
                }
                else {
                    ObjectInspectorHelper.Instance.SelectObjects(new object[0]);
                }

            }
        } // RefreshPropertyBrowser

        /// <summary>
        /// Returns null when there is no current module or no project for it.
        /// </summary>
        public string GetActiveDocumentLanguage() {
            IOTAModule module = ElreviaIDE.ModuleServices.CurrentModule;
            if(module == null) {
                return null;
            }
            IOTAProject prj = Util.GetProjectByModule(module);
            if(prj == null) {
                return null;
            }
            return Util.GetLanguage(prj);
        }

        public string GetActiveDocumentProjectName() {
            IOTAModule _module = ElreviaIDE.ModuleServices.CurrentModule;
            if(_module == null)
                return null;
            IOTAProject _project = null;
            string _fileName = null;
            // The project of the current editor's file is preferred, and the module's own file
            // name is the fallback. An empty editor file name returns null at once without trying
            // the fallback.
            if(_module.CurrentEditor != null) {
                _fileName = _module.CurrentEditor.FileName;
                if(string.IsNullOrEmpty(_fileName))
                    return null;
                _project = DelphiUtils.GetProjectForFileName(_fileName);
            }
            if(_project == null) {
                _fileName = _module.FileName;
                if(string.IsNullOrEmpty(_fileName))
                    return null;
                _project = DelphiUtils.GetProjectForFileName(_fileName);
            }
            if(_project == null)
                return null;
            // Only the project's base name is returned, without directory or extension.
            return Path.GetFileNameWithoutExtension(_project.FileName);
        }


        public Elrevia.Together.InternalAPI.IDEInterop.QuerySaveResult QEQS_QuerySaveFile(string cachedGroupFileName, bool NoSaveAs) {
            // Save queries always report an aborted save. The parameter shadows the
            // cachedGroupFileName property.
            return QuerySaveResult.qsrSaveAborted;
        }

        public Elrevia.Together.InternalAPI.IDEInterop.QueryEditResult QEQS_QueryEditFile(string cachedGroupFileName, Elrevia.Together.InternalAPI.IDEInterop.QueryEditFlags Flags, bool NoSaveAs, out Elrevia.Together.InternalAPI.IDEInterop.QueryEditResultFlags ResultFlags) {
            // Edit queries always return abort with empty result flags.
            ResultFlags = (QueryEditResultFlags)0;
            return QueryEditResult.qerAbort; // 0
        }

        public void ToolBox_Refresh() {
            IElreviaPaletteServices paletteService = ElreviaIDE.GetService(typeof(IElreviaPaletteServices)) as IElreviaPaletteServices;
            if(paletteService != null) {
                // Marks the palette as modified. Without the palette service nothing happens.
                paletteService.Modified();
            }
        }

        /// <summary>
        /// Shows the element's module and places an empty block at StartOffset, converting from
        /// buffer offset to character position and then to edit position.
        /// </summary>
        public void SelectElement(object SciElement, int StartOffset) {

            SciObject Element = SciElement as SciObject;
            if(Element == null) {
                return;
            }
            IOTAModule module = findModule(Element);
            if(module == null) {
                return;
            }
            module.ShowFileName(module.FileName);
            IOTADotNetModule dotNetModule = module.GetService(typeof(IOTADotNetModule)) as IOTADotNetModule;
            if(dotNetModule != null) {
                // Unlike openSourceFile, the editor steps below still run after a .NET module has
                // moved to the offset.
                dotNetModule.ShowCodeOffset(StartOffset);
            }
            IOTAEditor editor = module.CurrentEditor;
            IOTASourceEditor source = editor as IOTASourceEditor;
            IOTAEditView view = source.GetEditView(0);
            IOTAEditBlock block = view.Block;
            OTACharPos cPos = view.PosToCharPos(StartOffset);
            OTAEditPos bPos = new OTAEditPos(0, 0);
            view.ConvertPos(false, ref bPos, ref cPos);
            view.CursorPos = bPos;
            // Starting and ending the block at the same cursor position leaves an empty block
            // there.
            block.BeginBlock();
            block.EndBlock();
        }

        /// <summary>
        /// Maps an SCI object to an open IDE module, opening one if needed. Deleted elements give
        /// null. A file maps to itself, and any other object maps to its containing file.
        /// </summary>
        private IOTAModule findModule(SciObject Element) {
            IOTAModuleServices moduleServices = ElreviaIDE.ModuleServices;

            if(Element is SciElement && ((SciElement)Element).Deleted) {
                return null;
            }

            SciFile file;

            if(Element is SciFile) {
                file = (SciFile)Element;
            }
            else {
                file = Element.ContainingFile;
            }

            if(file != null && !file.IsDeleted) {
                string qualifiedName = file.QualifiedName;
                // An already-open module is reused, so the same file is not opened twice.
                IOTAModule module = moduleServices.FindModule(qualifiedName);
                if(module == null) {
                    module = moduleServices.OpenModule(qualifiedName);
                }
                return module;
            }
            else {
                // Objects with no usable file are handled here only for namespaces. Any exception
                // in this lookup is swallowed and leads to null.
                try {
                    Elrevia.SCI.SciNamespace sciNamespace = Element as Elrevia.SCI.SciNamespace;
                    if(sciNamespace != null) {
                        // Only namespaces whose language is delphi are resolved through their
                        // declarations.
                        if(Element.Language == "delphi") {
                            IEnumerator sciNamespaceIter = sciNamespace.NamespaceDeclarations.GetEnumerator();
                            // Only the first namespace declaration is used. Its source file's full
                            // path picks the module.
                            if(sciNamespaceIter.MoveNext()) {
                                Elrevia.SCI.Impl.Common.Source.SourceNamespaceDeclaration nds = sciNamespaceIter.Current as Elrevia.SCI.Impl.Common.Source.SourceNamespaceDeclaration;
                                Elrevia.SCI.Impl.Common.Source.SourceFile sourceFile = nds.file;
                                string _qulifaiedName = sourceFile.platformFile.FullName;
                                IOTAModule module = moduleServices.FindModule(_qulifaiedName);
                                if(module == null) {
                                    module = moduleServices.OpenModule(_qulifaiedName);
                                }
                                return module;
                            }
                        }
                    }
                }
                catch {
                }
            }
            return null;

        }

        /// <summary>
        /// Selects the range from StartOffset to EndOffset. The order matters: the block begins at
        /// the cursor after it is placed at the start, then the cursor moves to the end and the
        /// block is closed there.
        /// </summary>
        public void SelectElement(object Element, int StartOffset, int EndOffset) {
            SciObject Element_ = Element as SciObject;
            if(Element_ == null) {
                return;
            }
            IOTAModule module = findModule(Element_);
            if(module == null) {
                return;
            }
            module.ShowFileName(module.FileName);
            IOTADotNetModule dotNetModule = module.GetService(typeof(IOTADotNetModule)) as IOTADotNetModule;
            if(dotNetModule != null) {
                dotNetModule.ShowCodeOffset(StartOffset);
            }
            IOTAEditor editor = module.CurrentEditor;
            IOTASourceEditor source = editor as IOTASourceEditor;
            IOTAEditView view = source.GetEditView(0);
            IOTAEditBlock block = view.Block;
            OTACharPos cStartPos = view.PosToCharPos(StartOffset);
            OTACharPos cEndPos = view.PosToCharPos(EndOffset);
            OTAEditPos bStartPos = new OTAEditPos(0, 0);
            OTAEditPos bEndPos = new OTAEditPos(0, 0);
            view.ConvertPos(false, ref bStartPos, ref cStartPos);
            view.ConvertPos(false, ref bEndPos, ref cEndPos);
            view.CursorPos = bStartPos;
            block.BeginBlock();
            view.CursorPos = bEndPos;
            block.EndBlock();
        }

        public void ToolBox_ResetToPointer() {
            // When reset is switched off, the current palette tool is kept.
            if(!ToolboxResetToPointerEnabled) {
                return;
            }
            IOTAPaletteServices paletteServices = ElreviaIDE.GetService(typeof(IOTAPaletteServices)) as IOTAPaletteServices;
            paletteServices.SelectedTool = null;//pointer
        }

        public void ShowModelExplorer(bool Activate) {
            // The host shows the model view on every call.
            TogetherInterop2.Instance.Host.ForceShowModelView();
        }

        public void UpdateClassBrowser() {
            TogetherInterop2.Instance.Host.ForceUpdateClassBrowser();
        }

        public int Menu_AddItem(int MenuGroupId, string Text, int Position, bool BeginGroup, Elrevia.Together.InternalAPI.IDEInterop.MenuItemClickHandler ClickHandler) {
            return 0;
        }

        public int Menu_AddItem(Elrevia.Together.InternalAPI.IDEInterop.RootMenu Where, string Text, int Position, bool BeginGroup, Elrevia.Together.InternalAPI.IDEInterop.MenuItemClickHandler ClickHandler) {
            return 0;
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public bool FileMonitoringEnable {
            get {
                return _fileMonitoringEnable;
            }
            set {
                _fileMonitoringEnable = value;
            }
        }

        /// <summary>
        /// Returns false if the model view is active, there is no module, the current editor is not
        /// a source editor, or a .NET module's designer is active. Returns true otherwise.
        /// </summary>
        public bool IsTextEditorActive() {
            if(TogetherInterop2.Instance.Host.IsModelViewActive()) return false;

            IOTAModule module = ElreviaIDE.ModuleServices.CurrentModule;
            if(module == null) return false;
            IOTAEditor editor = module.CurrentEditor;
            if(!(editor is IOTASourceEditor)) return false;

            IOTADotNetModule foundDotNetModule = ElreviaIDE.ModuleServices.CurrentModule.GetService(typeof(IOTADotNetModule)) as IOTADotNetModule;
            if(foundDotNetModule != null && foundDotNetModule.DesignerActive) return false;
            return true;
        }

        private bool DisableWindow(IntPtr hwnd, int lparam) {
            // Only enabled windows whose parent handle equals lparam are disabled and recorded.
            // Every call returns true.
            if(UserImport.GetParent(hwnd).ToInt32() == lparam && UserImport.IsWindowEnabled(hwnd)) {
                UserImport.EnableWindow(hwnd, false);
                _disabledList.Add(hwnd);
            }
            return true;
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:RemoveUnusedParameters")]
        public void DisableWindowsModal(bool fDisable) {
        }

        public string GetSolutionName() {
            // Gives an empty string while no group path is cached.
            return Path.GetFileNameWithoutExtension(cachedGroupFileName);
        }
        public void OpenURLInInternalBrowser(string URL) {
            TogetherInterop2.Instance.Host.ShowURL(URL);
        }
        /// <summary>
        /// The parameter shadows the cachedGroupFileName property and names the module to close.
        /// Save and SaveAs call module.Save with different second arguments, and any other flag
        /// saves nothing. The module is closed in every case once it is found.
        /// </summary>
        public void CloseDiagram(string cachedGroupFileName, Elrevia.Together.InternalAPI.IDEInterop.SaveChanges SaveFlag) {
            IOTAModule module = ElreviaIDE.ModuleServices.FindModule(cachedGroupFileName);
            if(module == null) {
                return;
            }
            switch(SaveFlag) {
                case Elrevia.Together.InternalAPI.IDEInterop.SaveChanges.Save:
                    module.Save(false, true);
                    break;
                case Elrevia.Together.InternalAPI.IDEInterop.SaveChanges.SaveAs:
                    module.Save(false, false);
                    break;
                default:
                    break;
            }
            module.Close(true);
        }

        public void ShowHelpTopicFromKeyword(string keyword) {
            // Without a help service the keyword is ignored.
            IHelpService helpService = ElreviaIDE.GetService(typeof(IHelpService)) as IHelpService;
            if(helpService != null) {
                helpService.ShowHelpFromKeyword(keyword);
            }
        }
        public void ShowErrorMessageBox(string Caption, string Text) {
            // MessageBox.Show takes the text first and the caption second, hence the swapped
            // order.
            MessageBox.Show(Text, Caption);
        }

        public void ToolBox_ActionCompleted() {
            // Goes through ToolBox_ResetToPointer, so the reset still honours
            // ToolboxResetToPointerEnabled.
            ToolBox_ResetToPointer();
        }

        public bool ToolboxResetToPointerEnabled {
            get {
                return _resetToPointerEnabled;
            }
            set {
                _resetToPointerEnabled = value;
            }
        }

        /// <summary>
        /// Reads always give an empty string, and writes are discarded.
        /// </summary>
        public string StatusBarText {
            get {
                return string.Empty;
            }
            set {
            }
        }



        public void CreateProjectViaDialog() {
        }

        public string ToolBox_GetSelectedActionID() {
            IElreviaPaletteServices paletteService = ElreviaIDE.GetService(typeof(IElreviaPaletteServices)) as IElreviaPaletteServices;
            // Anything other than a QUAVABEXToolboxItem, including no selection, yields an empty action
            // ID.
            if((paletteService.CurrentSelection == null) ||
                !(paletteService.CurrentSelection is QUAVABEXToolboxItem)) {
                return string.Empty;
            }
            QUAVABEXToolboxItem item = paletteService.CurrentSelection as QUAVABEXToolboxItem;
            // Reached only when the selection is a QUAVABEXToolboxItem, so the cast cannot produce
            // null here.
            return item.ActionID;
        }

        public void SelectElementInCenter(object SciElement, int StartOffset, int EndOffset) {
            // Uses the same range selection as SelectElement, with no extra centring step.
            SelectElement(SciElement, StartOffset, EndOffset);
        }

        public void OpenDiagram(string fileName) {
            // Activates the diagram by default.
            OpenDiagram(fileName, true);
        }

        public bool CheckOutProjectFor(Element Element) {
            // Always reports success.
            return true;
        }
        /// <summary>
        /// The steps must run in this order: make sure the diagram manager exists, get or create
        /// the document, then build its view so IsOpened is meaningful. An already-open document
        /// opened without activation is only synchronized. In every other case the host opens the
        /// diagram. Exceptions are logged, not rethrown.
        /// </summary>
        public void OpenDiagram(string fileName, bool Activate) {
            try {
                OutputStdDebug("QUAVABEXIdeServiceImpl.OpenDiagram() #1");
                TogetherCore.GetServiceProvider().GetService(typeof(IDiagramDocumentManager)); // Initialize diagram manager
                OutputStdDebug("QUAVABEXIdeServiceImpl.OpenDiagram() #2");
                // The true argument asks for the document to be created when it is not yet loaded.
                IDiagramDocument quavabexDoc = QUAVABEXDiagramDocument.GetDiagramDocument(fileName, true);
                OutputStdDebug("QUAVABEXIdeServiceImpl.OpenDiagram() #3");
                if(quavabexDoc != null) {
                    quavabexDoc.GetControl(); // Initialize view
                    OutputStdDebug("QUAVABEXIdeServiceImpl.OpenDiagram() #4");
                    // Skips the host call for an open diagram that does not need focus.
                    if(quavabexDoc.IsOpened != false && Activate == false) {
                        OutputStdDebug("QUAVABEXIdeServiceImpl.OpenDiagram() #5");
                        updateModified(fileName);
                        OutputStdDebug("QUAVABEXIdeServiceImpl.OpenDiagram() #6");
                        return;
                    }
                    OutputStdDebug("QUAVABEXIdeServiceImpl.OpenDiagram() #7");
                    TogetherInterop2.Instance.Host.OpenDiagram(fileName, Activate);
                }
            }
            catch(Exception e) {
                // The failure is recorded with an empty message and this object as the source. The
                // caller is not told.
                GlobalLog.Instance.TraceException(string.Empty, this, e);
            }
            OutputStdDebug("QUAVABEXIdeServiceImpl.OpenDiagram() FINISHED");
        }
        /// <summary>
        /// A directory path is redirected to the default.txaPackage file inside it, which the host
        /// opens without activation. External changes are then synchronized before the dirty check,
        /// so the module's modified flag reflects them.
        /// </summary>
        public void updateModified(string fileName) {
            if(Directory.Exists(fileName)) {
                fileName = Path.Combine(fileName, "default.txaPackage");
                TogetherInterop2.Instance.Host.OpenDiagram(fileName, false);
            }

            ModelAccess.getInstance().synchronizeExternalChanges();
            IDiagramDocumentManager diagramDocManager = (IDiagramDocumentManager)TogetherCore.GetServiceProvider().GetService(typeof(IDiagramDocumentManager));
            // False looks up an existing document only. Without one, the module is not marked.
            IDiagramDocument diagramDoc = diagramDocManager.getDocument(fileName, false);
            if(diagramDoc == null) {
                return;
            }
            if(diagramDoc.IsDirty()) {
                // The IDE module is marked modified only when the diagram is dirty. A clean
                // diagram leaves the module's flag as it was.
                IOTAModule quavabexModule = ElreviaIDE.ModuleServices.FindModule(fileName);
                if(quavabexModule != null) {
                    quavabexModule.MarkModified();
                }
            }
        }

        public IntPtr GetFocus() {
            // Thin wrapper over the native focus query.
            return UserImport.GetFocus();
        }


        public void SetFocus(IntPtr ptr) {
            UserImport.SetFocus(ptr);
        }

        public IWin32Window MainIDEWindow {
            get {
                IUIService svr = (IUIService)ElreviaIDE.GetService(typeof(IUIService));
                // Fetched from the UI service on every read, not cached.
                return svr.GetDialogOwnerWindow();
            }
        }

        public Elrevia.Together.InternalAPI.IDEInterop.QuerySaveResult QEQS_QuerySaveFiles(string[] FileNames, bool[] NoSaveAs) {
            // The multi-file query always reports an aborted save, like the single-file version.
            return QuerySaveResult.qsrSaveAborted;
        }

        public void ToolBox_ForceSelectCurrentTab() {
        }

        public Elrevia.Together.InternalAPI.IDEInterop.QueryEditResult QEQS_QueryEditFiles(string[] FileNames, QueryEditFlags Flags, bool[] NoSaveAs, out QueryEditResultFlags ResultFlags) {
            // Like the single-file version, always returns abort with empty flags.
            ResultFlags = (QueryEditResultFlags)0;
            return QueryEditResult.qerAbort; // 0
        }

        public void InitLocale() {
            // Delegates to the shared resource manager.
            ResourceStringManager.InitLocale();
        }

        public object Site {
            get {
                // Always null.
                return null;
            }
        }

        public CultureInfo CurrentCulture {
            get {
                return m_CurentCulture;
            }
            set {
                // Replaces the culture captured at construction.
                m_CurentCulture = value;
            }
        }

        public void SearchForUsages(SciObject sciObject) {
            // A new executor runs each search.
            new Elrevia.Together.Refactoring.Manager.Sfu.SfuExecutor().Search(sciObject);
        }

        public IOTAProjectGroup ProjectGroup {
            get {
                IOTAModuleServices ms = ElreviaIDE.ModuleServices;
                // Read live from module services on each access. The cached path getter depends on
                // it.
                return ms.MainProjectGroup;
            }
        }

        /// <summary>
        /// Not supported
        /// </summary>
        public bool PropertyBrowserLocked {
            set {
                // Only a setter exists, and any assignment throws.
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public void ShowToolWindow(IToolWindow Content) {
            // Every call throws.
            throw new Exception("The method or operation is not implemented.");
        }

        public IIdeFileChangeMonitor IdeFileChageMonitor {
            get {
                // Each read creates a new monitor object.
                return new FileChangeMonitor();
            }
        }

        public bool SolutionExists {
            get {
                // True only for an existing group whose file name is non-null and exists on disk.
                // The cached path can still hold a value while this is false.
                return ProjectGroup != null &&
                       ProjectGroup.FileName != null &&
                       File.Exists(ProjectGroup.FileName);
            }
        }

        public string[] SupportedLanguages {
            get {
                // The list is built on the first read only.
                if(supportedLanguages == null) {
                    IOTAPersonalityService pService =
                        (IOTAPersonalityService)ElreviaIDE.GetService(typeof(IOTAPersonalityService));
                    int size = pService.PersonalityCount;

                    //Using ArrayList instead of hash table cause we want to keep the order of the output
                    ArrayList languages = new ArrayList();
                    // Personalities that no longer exist or map to no language are skipped.
                    // Several personalities mapping to the same language yield one entry, in
                    // first-seen order.
                    for(int i = 0; i < size; i++) {
                        string personalityName = pService.GetPersonality(i);
                        if(pService.PersonalityExists(personalityName)) {
                            string language = Util.GetLanguage(personalityName);
                            if(language != null && !languages.Contains(language)) {
                                languages.Add(language);
                            }
                        }
                    }

                    supportedLanguages = (string[])languages.ToArray(typeof(string));
                }

                // A copy is returned, so callers cannot change the cached array.
                return (string[])supportedLanguages.Clone();
            }
        }
        #endregion

        /// <summary>
        /// Its level is compared for equality by both OutputStdDebug overloads.
        /// </summary>
        private static TraceSwitch outputDbgSwitch = new TraceSwitch("OpenDiagram:Elrevia.Studio.Together", "TraceSwitch #1");
    }

    /// <summary>
    /// Handed out by IdeFileChageMonitor. Both methods have empty bodies, so no callback is stored
    /// or called.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
    internal class FileChangeMonitor : IIdeFileChangeMonitor {
        public void Advise(string FullFileName, FileChangedHandler Callback) {
        }

        public void Unadvise(string FullFileName, FileChangedHandler Callback) {
        }
    }
}
