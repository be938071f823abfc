/*
 * Declares the contracts that connect the modelling tool's internal services to each other and to
 * the host IDE. They cover undo over file contents, diagram and model-view documents, property
 * sheets, IDE interop, formatting, class browsing, type-library names, licensing and dependency
 * storage. Only interfaces, delegates, enums and constant-holder structs appear here, so all
 * behaviour lives in implementers. Several enums give one number many names, and a few interfaces
 * carry ComVisible with a fixed Guid, which fixes their identity for COM callers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using Elrevia.Studio.ToolsAPI;
using Elrevia.Together.OpenAPI3;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.ModelView;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Undo;
using Elrevia.Together.OpenAPI3.Diagram;

namespace Elrevia.Together.InternalAPI.Util {
/// <summary>
/// Pairs an image with a path string; both are get-only, so callers cannot replace either through
/// this interface.
/// </summary>
public interface ImageHolder {
Image Image {get;}
string Path {get;}
}
} // end namespace Elrevia.Together.InternalAPI.Util
namespace Elrevia.Together.InternalAPI.Inspector {
using System;
using System.ComponentModel;
/// <summary>
/// Adds a readable and writable IsRefreshEnabled switch to IPropertyManager, which callers holding
/// only the base interface cannot reach.
/// </summary>
public interface IPropertyManagerEx : IPropertyManager {
bool IsRefreshEnabled {get;set;}
}
} // end namespace Elrevia.Together.InternalAPI.Inspector
namespace Elrevia.Together.InternalAPI.Undo {
using System;
/// <summary>
/// GetUndoManager hands out a manager per IUndoContext, and ExecuteUndoableCommand returns an
/// IUndoUnit for the command it runs. Providers are added and removed by instance, discarding can
/// be limited to one project, and the two events bracket an undo run.
/// </summary>
public interface IUndoService {
IUndoManager GetUndoManager(IUndoContext context);
IUndoUnit ExecuteUndoableCommand(IUndoableCommand command);
void AddUndoProvider(IUndoProvider undoProvider);
void RemoveUndoProvider(IUndoProvider undoProvider);
void DiscardUndoUnitsForProject(IIdeProject project);
event UndoEventHandler OnUndoStarting;
event UndoEventHandler OnUndoFinished;
}
/// <summary>
/// Dispose is an ordinary member here, not IDisposable, so a using block cannot release a manager
/// and callers must call it themselves; Undo and Redo also have count overloads for several units
/// at once.
/// </summary>
public interface IUndoManager {
bool CanUndo();
bool CanRedo();
void Undo();
void Redo();
void Undo(int count);
void Redo(int count);
IUndoUnit[] GetUndoUnits();
IUndoUnit[] GetRedoUnits();
void Dispose();
}
/// <summary>
/// StartSavingChanges returns the same IFileChanges type that FinishSavingChanges accepts, so one
/// object can travel from the start call to the finish call; Priority is a plain int with no range
/// given here.
/// </summary>
public interface IUndoProvider {
IFileChanges StartSavingChanges();
void FinishSavingChanges(IFileChanges changes);
string GetOriginalContentForFile(string filePath);
int Priority {get;}
}
/// <summary>
/// Carries only the sender, so handlers of OnUndoStarting and OnUndoFinished receive no detail
/// about which unit runs.
/// </summary>
public delegate void UndoEventHandler(object sender);
/// <summary>
/// Applicability is offered both as a full list from GetApplicableContexts and as a yes/no test for
/// one context via IsApplicable.
/// </summary>
public interface IUndoUnit {
void Do();
IUndoContext[] GetApplicableContexts();
bool IsApplicable(IUndoContext context);
string Description {get;}
}
/// <summary>
/// Sorts proxies into new, deleted and modified arrays; Clear empties the record.
/// </summary>
public interface IFileChanges {
IFileProxy[] GetNewFiles();
IFileProxy[] GetDeletedFiles();
IFileProxy[] GetModifiedFiles();
void Clear();
}
/// <summary>
/// Wraps one path with text read and write plus create and delete; IsDirectory marks entries that
/// are folders.
/// </summary>
public interface IFileProxy {
string FilePath {get;}
string GetContent();
void SetContent(string content);
void Create();
void Delete();
void PrepareForUndo();
bool IsDirectory {get;}
}
/// <summary>
/// A sequence of IFileState entries addressed by int index, with Count entries and a separately
/// settable CurrentStateIndex; AddState records existence and text and returns the new state.
/// </summary>
public interface IFileHistory {
string FilePath {get;}
int CurrentStateIndex {get;set;}
int Count {get;}
IFileState GetState(int index);
IFileState AddState(bool exists, string text);
void Delete();
}
/// <summary>
/// Each state links back to its history and its Index there, so from a single state its neighbours
/// are reachable through History.GetState.
/// </summary>
public interface IFileState {
string FileContent {get;}
bool Exists {get;}
IFileHistory History {get;}
int Index {get;}
}
} // end namespace Elrevia.Together.InternalAPI.Undo
namespace Elrevia.Together.InternalAPI.SciService {
/// <summary>
/// Extends the SCI policy with a Locked flag and two boolean switches named for reference and file
/// renaming.
/// </summary>
public interface SciPolicyService : Elrevia.SCI.SciPolicy {
bool Locked {get;set;}
void disableReferenceRename(bool disable);
void disableFileRename(bool disable);
}
} // end namespace Elrevia.Together.InternalAPI.SciService
namespace Elrevia.Together.InternalAPI.ModelView {
public delegate void ModelViewEventHandler(object sender);
/// <summary>
/// With ComVisible and a fixed Guid, COM clients bind to this interface by that Guid and by member
/// order, so adding, removing or reordering members changes the contract seen from COM.
/// </summary>
[ComVisible(true), Guid("4A5B1900-1788-449c-9757-2CDB12BF8BC0")]
public interface IModelViewService {
bool CanCut();
bool CanCopy();
bool CanPaste();
bool CanDelete();
void Cut();
void Copy();
void Paste();
void Delete();
bool CanExportToImage();
void ExportToImage();
Control GetControl();
bool CanUndo();
bool CanRedo();
void Undo(int count);
void Redo(int count);
string Caption {get;}
event ModelViewEventHandler SelectionChanged;
}
} // end namespace Elrevia.Together.InternalAPI.ModelView
namespace Elrevia.Together.InternalAPI.Diagnostics {
public interface PerformerMiningDevice {
/// <summary>
/// Registration data lists the groups that query accepts; query returns an untyped collection whose
/// size is steered by the QueryType argument.
/// </summary>
System.Collections.Generic.ICollection<RegistrationData> performerCategoryGroups();
System.Collections.ICollection query(RegistrationData regData, object[] parms, QueryType queryType);
}
/// <summary>
/// The upper-case names are aliases: RETRIEVE_SINGLE, RETRIEVE_HIGH_PRIORITY and RETRIEVE_ALL equal
/// Exact (0), HighPriority (1) and AllSuitable (2), so a switch may use only one name per value and
/// ToString may return either name.
/// </summary>
public enum QueryType {Exact, HighPriority, AllSuitable,
RETRIEVE_SINGLE = Exact, RETRIEVE_HIGH_PRIORITY = HighPriority, RETRIEVE_ALL = AllSuitable};
/// <summary>
/// Children come back as a non-generic IList, so callers must cast each entry.
/// </summary>
public interface DebugModelTree {
System.Collections.IList getChildren();
}
/// <summary>
/// Like DebugModelTree, but each node also exposes the Element it stands for.
/// </summary>
public interface DebugTreeNode {
System.Collections.IList getChildren();
Element getElement();
}
public delegate void OnTraceHandler(Log.TraceRecord Trace);
} // end namespace Elrevia.Together.InternalAPI.Diagnostics
namespace Elrevia.Together.InternalAPI.UI.PropertySheet {
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
/// <summary>
/// Both delegates pass the grid first, so one handler can serve several grids; property change
/// passes one item, save passes the whole collection.
/// </summary>
public delegate void PropertyChangedEventHandler(ITgPropertyGrid objSender, IPropertySheetItem item);
public delegate void SaveEventHandler(ITgPropertyGrid objSender, IPropertySheetItems items);
/// <summary>
/// Items are reached by int index below Count or by name; the result of FindByName for an unknown
/// name is left to the implementer.
/// </summary>
public interface IPropertySheetItems {
int Count {get;}
IPropertySheetItem this[int nIndex] {get;}
void Add(IPropertySheetItem objPropertySheetItem);
IPropertySheetItem FindByName(string sName);
}
/// <summary>
/// Besides Value, each item carries a DefaultValue plus an optional UITypeEditor and TypeConverter,
/// the standard hooks a PropertyGrid uses for editing and text conversion.
/// </summary>
public interface IPropertySheetItem {
string Name {get;}
Type Type {get;}
object Value {get;set;}
string DisplayName {get;set;}
string Category {get;set;}
string Description {get;set;}
bool IsReadOnly {get;set;}
void ResetValue();
bool IsValueChanged();
object DefaultValue {get;set;}
UITypeEditor Editor {get;set;}
TypeConverter Converter {get;set;}
}
/// <summary>
/// Exposes both the WinForms PropertyGrid and a raw window handle, alongside the item list and the
/// save and change events.
/// </summary>
public interface ITgPropertyGrid {
PropertyGrid PropertyGridControl {get;}
IntPtr getHandle();
IPropertySheetItems Items {get;}
event SaveEventHandler OnSaveData;
event PropertyChangedEventHandler OnPropertyChanged;
}
} // end namespace Elrevia.Together.InternalAPI.UI.PropertySheet
namespace Elrevia.Together.InternalAPI {
namespace QA {
using System;
/// <summary>
/// Its close methods return bool and take inAnyCase, unlike IDiagramDocumentManager.closeDocuments,
/// which returns nothing and has no such flag.
/// </summary>
public interface IQADocumentManager {
InternalAPI.Diagram.IDiagramDocument getDocument(string fileName);
bool IsDiagramAllowedToOpen(string fileName);
bool closeDocuments(string folder, bool inAnyCase);
bool closeDocument(string fileName, bool inAnyCase);
}
/// <summary>
/// Defines extensions for metriscs.
/// </summary>
public struct QADocumentExtension {
/// <summary>
/// Being const, these strings are compiled into every assembly that uses them, so changing a value
/// requires rebuilding those callers.
/// </summary>
public const string BAR_CHART = "mtsbar";
public const string KIVIAT_CHART = "mtskiviat";
}
} // end namespace QA
namespace Diagram {
using System;
/// <summary>
/// Passes the document itself, so one handler subscribed to many documents can tell which one
/// raised SelectionChanged or DocumentClosed.
/// </summary>
public delegate void DiagramDocumentEventHandler(IDiagramDocument diagramDocument);
public interface IDiagramDocument {
void Close(bool unloadModel);
void Open();
void Save();
void Reload();
bool IsOpened {get;}
bool Activated {get;}
bool IsSaveAsAllowed();
void SaveAs(string NewFileName);
bool IsReadOnly();
bool IsDirty();
// Edit
bool CanCut();
bool CanCopy();
bool CanPaste();
bool CanDelete();
bool CanPrint();
void Cut();
void Copy();
void Paste();
void Delete();
void Print();
// Undo
bool CanUndo();
bool CanRedo();
void Undo(int UndoCount);
void Redo(int RedoCount);
/// <summary>
/// Undo history is readable as description arrays, while Undo and Redo take only a count of units.
/// </summary>
string[] GetUndoUnitsDescriptions();
string[] GetRedoUnitsDescriptions();
// Export to image
bool CanExportToImage();
void ExportToImage();
// Find
int Find(string textToFind, int options);
// Select all
void SelectAll();
string FileName {get;}
string Name {get;}
Control GetControl();
event DiagramDocumentEventHandler SelectionChanged;
event DiagramDocumentEventHandler DocumentClosed;
}
public interface IDiagramDocumentManager {
/// <summary>
/// The create flag on getDocument and the generic ActivatedDocuments list set this manager apart
/// from the QA one.
/// </summary>
IDiagramDocument getDocument(string fileName, bool create);
System.Collections.Generic.IList<IDiagramDocument> ActivatedDocuments {get;}
bool IsDiagramAllowedToOpen(string fileName);
void closeDocuments(string folder);
}
} // end namespace Diagram
}
namespace Elrevia.Together.InternalAPI.IDEInterop {
using System;
using System.ComponentModel;
using System.Windows.Forms;
public delegate void MenuItemClickHandler();
public interface IIdeService {
IIdeSolutionSpecific SolutionSpecific {get;}
// Toolbox
string ToolBox_GetSelectedActionID();
void ToolBox_ResetToPointer();
void ToolBox_Refresh();
void ToolBox_ActionCompleted();
void ToolBox_ForceSelectCurrentTab();
// QEQS
QueryEditResult QEQS_QueryEditFile(string FileName, QueryEditFlags Flags, bool NoSaveAs, out QueryEditResultFlags ResultFlags);
QuerySaveResult QEQS_QuerySaveFile(string FileName, bool NoSaveAs);
QueryEditResult QEQS_QueryEditFiles(string[] FileNames, QueryEditFlags Flags, bool[] NoSaveAs, out QueryEditResultFlags ResultFlags);
QuerySaveResult QEQS_QuerySaveFiles(string[] FileNames, bool[] NoSaveAs);
// get/set/...
System.Windows.Forms.IWin32Window MainIDEWindow {get;}
string StatusBarText {get;set;}
// methods
void ActivateLastActiveWindow();
void RefreshPropertyBrowser();
bool CheckOutFile(string FullFileName);
bool CheckOutProjectFor(Element Element);
void OpenSourceFileFor(Element Element);
void OpenSourceFile(Elrevia.SCI.SciObject sciObject);
void OpenSourceFile(string fileName, int offset);
void SelectElementInCenter(object SciElement, int StartOffset, int EndOffset);
void SelectElement(object SciElement, int StartOffset, int EndOffset);
void SelectElement(object SciElement, int StartOffset);
void ShowModelExplorer(bool Activate);
void ShowHelpTopicFromKeyword(string Keyword);
void OpenURLInInternalBrowser(string URL);
void ShowErrorMessageBox(string Caption, string Text);
void OpenDiagram(string fileName);
void OpenDiagram(string fileName, bool Activate);
void CloseDiagram(string FileName, SaveChanges SaveFlag);
void SearchForUsages(Elrevia.SCI.SciObject sciObject);
// EditorAdapter
string GetActiveDocumentLanguage();
string GetActiveDocumentProjectName();
string GetSolutionPath();
string GetSolutionFolder();
string GetSolutionName();
// internal
bool FileMonitoringEnable{ set; }
bool PropertyBrowserLocked { set; }
void DisableWindowsModal (bool fEnable);
void AssignParent(Control DialogControl);
bool IsTextEditorActive();
/// <summary>
/// Returns the file name and a start and end offset together through out parameters.
/// </summary>
void GetTextEditorContext(out string FileQualifiedName,
out int StartOffset, out int EndOffset);
void CreateProjectViaDialog();
object Site {get;}
void InitLocale();
CultureInfo CurrentCulture { get; set; }
IntPtr GetFocus();
void SetFocus(IntPtr Hwnd);
void ShowToolWindow(IToolWindow Content);
IIdeFileChangeMonitor IdeFileChageMonitor {get;}
bool SolutionExists {get;}
string[] SupportedLanguages {get;}
void UpdateClassBrowser();
}
/// <summary>
/// Notification surface for solution lifecycle, project, reference, project-item and window-focus
/// events; the reference methods also receive a ReferenceHandler delegate next to the reference.
/// </summary>
public interface IIdeClientService {
void SolutionOpened();
void SolutionClosing();
void SolutionClosed();
void ProjectAdded(IIdeProject project);
void ProjectRemoved(IIdeProject project);
void ProjectRenamed(IIdeProject project, string oldFileName);
void ReferenceAdded(VFS.PlatformReference reference, ReferenceHandler OnReferenceAdded);
void ReferenceRemoved(VFS.PlatformReference reference, ReferenceHandler OnReferenceRemoved);
void ProjectItemAdded(object nativeProjectItem, string projectName, string itemName, string itemFileName);
void ProjectItemRemoved(object nativeProjectItem, string projectName, string itemName, string itemFileName);
void ProjectItemRenamed(object nativeProjectItem, string projectName, string itemName, string itemFileName, string oldItemName);
void WindowFocusGot(string docFile);
void WindowFocusLost(string docFile);
}
public delegate void ReferenceHandler(VFS.PlatformReference reference);
public delegate void FileChangedHandler(string FullFileName);
/// <summary>
/// Watches are described by a full file name and a callback, and Unadvise takes the same pair as
/// Advise.
/// </summary>
public interface IIdeFileChangeMonitor
{
void Advise(string FullFileName, FileChangedHandler Callback);
void Unadvise(string FullFileName, FileChangedHandler Callback);
}
/// <summary>
/// Only three values exist (0, 1, 2) and every other name is an alias: SaveAs equals
/// SaveChangesPrompt (1), Save and IDE_SAVE equal 2, and No, NoSave, discardChanges and
/// IDE_DONT_SAVE all equal 0.
/// </summary>
public enum SaveChanges {
SaveChangesNo = 0,
SaveChangesPrompt = 1,
SaveChangesYes = 2,
discardChanges = SaveChangesNo,
Save = SaveChangesYes,
SaveAs = SaveChangesPrompt,
IDE_DONT_SAVE = SaveChangesNo,
IDE_SAVE = SaveChangesYes,
No = SaveChangesNo,
NoSave = SaveChangesNo,
}
/// <summary>
/// Two values only: 0 is named EditOk, NoError and qerAbort, 1 is named UserCanceled and EditNotOk,
/// so comparing against any alias tests the same number.
/// </summary>
public enum QueryEditResult {
EditOk = 0,
UserCanceled = 1,
// additional
EditNotOk = UserCanceled,
NoError = EditOk,
qerAbort = EditOk,
}
/// <summary>
/// AllowInMemoryEdits and its five aliases are 0 and add no bit, so (flags &amp; None) is always 0
/// and HasFlag(None) is always true; SilentMode | NoReload gives 0x24.
/// </summary>
[Flags]
public enum QueryEditFlags {
AllowInMemoryEdits = 0x00000000,
ForceInMemoryEdits = 0x00000001,
DisallowInMemoryEdits = 0x00000002,
SilentMode = 0x00000004,
ImplicitEdit = 0x00000008,
ReportOnly = 0x00000010,
NoReload = 0x00000020,
ForceEdit_NoPrompting = 0x00000040,
QueryEditSimpleWritableCheck = AllowInMemoryEdits,
QueryEditShowWarningDialog = AllowInMemoryEdits,
QF_EDIT_OK = AllowInMemoryEdits,
QF_FILE_TRACKED_BY_PROVIDER = AllowInMemoryEdits,
None = AllowInMemoryEdits
}
/// <summary>
/// NoisyPromptRequired shares bit 0x10 with NoisyCheckoutRequired, and QER_NoFileModified is 0,
/// meaning no bit set; MaybeCheckedout | MaybeChanged gives 0x3.
/// </summary>
[Flags] public enum QueryEditResultFlags {
MaybeCheckedout = 0x00000001,
MaybeChanged = 0x00000002,
InMemoryEdit = 0x00000004,
InMemoryEditNotAllowed = 0x00000008,
NoisyCheckoutRequired = 0x00000010,
NoisyPromptRequired = NoisyCheckoutRequired,
CheckoutCanceledOrFailed = 0x00000020,
EditNotPossible = 0x00000040,
ReadOnlyNotUnderScc = 0x00000080,
ReadOnlyUnderScc = 0x00000100,
QER_NoFileModified = 0x00000000
}
/// <summary>
/// Not a flags enum: values 0 to 4 are separate outcomes, and the other names map onto them, e.g.
/// QSR_SAVE_CANCELLED equals NoSave_Continue (3) and QSR_SAVE_ABORT equals
/// NoSave_NoisyPromptRequired (4).
/// </summary>
public enum QuerySaveResult {
SaveOK = 0x00000000,
NoSave_UserCanceled = 0x00000001,
NoSave_Cancel = NoSave_UserCanceled,
ForceSaveAs = 0x00000002,
NoSave_Continue = 0x00000003,
NoSave_NoisyPromptRequired = 0x00000004,
QSR_CAN_CONTINUE = SaveOK,
QSR_SAVE_OK_ALREADY_EDITED = ForceSaveAs,
QSR_SAVE_CANCELLED = NoSave_Continue,
QSR_SAVE_ABORT = NoSave_NoisyPromptRequired,
QSR_USER_CANCELLED = NoSave_UserCanceled,
NoError = SaveOK,
qsrSaveAborted = SaveOK,
}
/// <summary>
/// Values are explicit 0 to 7, so reordering the lines keeps each menu's number.
/// </summary>
public enum RootMenu
{
File = 0,
Edit = 1,
View = 2,
Project = 3,
Build = 4,
Debug = 5,
Tools = 6,
CodeContext = 7,
}
/// <summary>
/// Services are registered either as a ready instance or as a type with Singleton and NeedStartup
/// flags; Startup is a separate call.
/// </summary>
public interface IServiceProviderManager {
void Startup();
void AddService(Type ServiceType, Object Implementer);
void AddService(Type ServiceType, Type ImplementerType, bool Singleton, bool NeedStartup);
}
/// <summary>
/// Fixed COM identity as above; formatters can be looked up by language, by file name, or with no
/// argument.
/// </summary>
[ComVisible(true), Guid("A35F4576-246E-47fd-B317-B41DFE32AA32")]
public interface IFormatterService {
IFormatter getFormatter();
IFormatter getFormatter(string language);
IFormatter getFormatterByFilename(string filename);
bool isFileExtensionSupported(string filename);
}
/// <summary>
/// Has its own Guid, distinct from the service's; the extendBlock flag appears on formatSource and
/// on both bookmark calls.
/// </summary>
[ComVisible(true), Guid("A35F4576-246E-47fd-B317-B41DFE32AA33")]
public interface IFormatter {
void setModified(int start, int finish);
string formatSource(string source);
string formatSource(string source, bool extendBlock);
void init();
void setOptions (string newOptions);
string getOptions();
void setLevel(int level);
string getFormatterName();
void saveBookMarks(bool extendBlock);
void restoreBookMarks(bool extendBlock);
}
/// <summary>
/// Also COM-visible; toolbar entries are indexed by i and view types by y, both plain ints, and
/// setHostInterface hands it an IClassBrowserHostInterface.
/// </summary>
[ComVisible(true), Guid("A67F0189-386B-47fd-B317-B81DFE23DD64")]
public interface IClassBrowserService {
Control getControl();
string getToolbarCaption(int i);
int getCurrentViewType();
string getViewTypeCaption(int y);
int getViewTypeIcon(int y);
int getToolbarIcon(int i);
void viewTypeSelected(int y);
void currentProjectSelected(int index);
string getProjectName (int i);
int getCurrentProject();
void navigateToEditorElement();
bool isClassBrowserActive();
void startListening();
void stopListening();
void setHostInterface(IClassBrowserHostInterface i);
}
public interface IClassBrowserHostInterface {
bool isFormVisible();
}
/// <summary>
/// Count plus getDeclaredName(idx) gives index-based enumeration, which COM supports where generic
/// collections are not available.
/// </summary>
[ComVisible(true), Guid("69503FA9-90B0-4c63-A849-987B83097A8A")]
public interface ITlbDeclaredNames {
int Count {get;}
string getDeclaredName(int idx);
}
/// <summary>
/// COM-visible as well; type libraries are named by a string that may hold either a GUID or a name.
/// </summary>
[ComVisible(true), Guid("BA5F6D6F-F049-474a-88F5-7862B34A409C")]
public interface IComEditorService {
ITlbDeclaredNames getDeclaredNames(string project, string tlbGuidOrName);
void CreateTlbFromProject(string projectName, string tlbGuidOrName);
string getExternalTypelibs(string projectName);
}
/// <summary>
/// Support is added and removed at solution level and per project; CanBeSupportAdded is the
/// per-project check, and OnRemoveProjectSupport takes a markAsRemoved flag.
/// </summary>
public interface IIdeSolutionSpecific {
void OnAddSupport();
void OnRemoveSupport();
bool CanBeSupportAdded(IIdeProject project);
void OnAddProjectSupport(IIdeProject project);
void OnRemoveProjectSupport(IIdeProject project, bool markAsRemoved);
}
public interface ISavable {
void Save();
}
/// <summary>
/// Everything ShowToolWindow needs for a pane: the control, default size, a Guid Id, caption and
/// help keyword, plus a key hook returning bool.
/// </summary>
public interface IToolWindow {
Control Control {get;}
System.Drawing.Size DefaultSize {get;}
Guid Id {get;}
string Caption {get;}
string HelpKeyword {get;}
bool OnTranslateAccelerator(Keys Key);
}
} // end namespace Elrevia.Together.InternalAPI.IDEInterop
namespace Elrevia.Together.InternalAPI.Registrator {
using System;
/// <summary>
/// compare yields an int for a registered value against an input; MaxValue and
/// getMaxValue(regValue) give upper limits, and reset takes the input value.
/// </summary>
public interface IValueComparator {
int compare(Object registeredValue, object inputValue);
string Type { get; }
int MaxValue { get; }
int getMaxValue(Object regValue);
void reset(Object inputValue);
}
} // end namespace Elrevia.Together.InternalAPI.Registrator
namespace Elrevia.Together.InternalAPI.UI.Choosers {
using System.Drawing;
public interface IAdvancedListBoxItem {
string Text { get; }
Image Image { get; }
}
} // end namespace Elrevia.Together.InternalAPI.UI.Choosers
namespace Elrevia.Together.InternalAPI.UI.Trees {
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using Elrevia.Together.OpenAPI3.ModelView;
/// <summary>
/// None is an alias of RegularNode (0); internal, so only this assembly can use it.
/// </summary>
internal enum NodeKind {RegularNode = 0, ReferencedDllNode = 1, None = RegularNode}
internal interface INodeUIProvider {
string GetNodeText(IModelTreeNode node);
IResourceData GetNodeImageData(IModelTreeNode node);
}
} // end namespace Elrevia.Together.InternalAPI.UI.Trees
namespace Elrevia.Together.InternalAPI.Util {
using System;
using System.Collections;
/// <summary>
/// Keys and values are ints; Get returns an IIdEnumerator for a key, and the two Remove overloads
/// drop either one key/value pair or the key itself.
/// </summary>
public interface IDependenciesStorage {
IIdEnumerator Get(int key);
void Put(int key, int val);
void Remove(int key);
void Remove(int key, int val);
}
/// <summary>
/// Model property keys: TYPE and TYPE2 are different strings, so data stored under one is not found
/// under the other; being const, changes need callers rebuilt.
/// </summary>
public struct DSProperties {
public const string CLASSIFIER = "@classifier";
public const string TYPE = "@mod__type";
public const string TYPE2 = "@type";
public const string REF_TYPE = "@mod__typeReferencedElement";
public const string RETURN_TYPE = "@mod__returnType";
public const string REF_RETURN_TYPE = "@mod__returnTypeReferencedElement";
public const string EXTENDS = "@mod__extends";
public const string IMPLEMENTS = "@mod__implements";
public const string ABSTRACT = "@mod__abstract";
public const string SEALED = "@mod__final";
public const string INITIAL_VALUE = "@mod__initialValue";
public const string STATIC = "@mod__static";
public const string CACHED_BASENAME = "@mod__cachedBaseName";
public const string READONLY = "@readOnly";
public const string ASSOCIATED_CLASS = "@__associationClass";
public const string DESCRIPTION = "$description";
public const string DOC = "$doc";
public const string REF_CONSTRAINT = "@mod__constraintReferencedElement";
public const string COMPOSITION = "@composition";
public const string AGGREGATION = "@aggregation";
public const string EXPLANATION = "@explanation";
public const string VISIBILITY = "@mod_Visibility";
public const string CLIENT_QUALIFIER_OLD = "@__clientQualifier";
public const string SUPPLIER_QUALIFIER_OLD = "@__supplierQualifier";
public const string OUTPUT = "@output";
public const string VERTICAL = "@vertical";
public const string VIEW_AS_CLASS = "view_as_class";
}
} // end namespace Elrevia.Together.InternalAPI.Util
namespace Elrevia.Together.InternalAPI.License {
using System;
/// <summary>
/// The SKU constants are strings, not numbers, so they compare as text; like all const values here
/// they are compiled into callers.
/// </summary>
public struct Feature {
public const string DESIGNER_SKU = "33";
public const string DEVELOPER_SKU = "32";
public const string FOUNDATION_SKU = "31";
public const string PROFESSIONAL_SKU = "30";
public const string LANGUAGE_CSHARP = "license.csharp";
public const string OPEN_NONCLASS_DIAGRAM = "license.diagram.noclass";
public const string DIAGRAM_CLASS = "license.diagram.class";
public const string DIAGRAM_USECASE = "license.diagram.usecase";
public const string DIAGRAM_INTERACTION = "license.diagram.intercation";
public const string DIAGRAM_STATECHART = "license.diagram.statechart";
public const string DIAGRAM_ACTIVITY = "license.diagram.activity";
public const string DIAGRAM_DEPLOYMENT = "license.diagram.deployment";
public const string DIAGRAM_COMPONENT = "license.diagram.component";
public const string PRINT_DIAGRAM = "license.print.diagram";
public const string EXPORT_AS_IMAGE_DIAGRAM = "license.export.asimagediagram";
public const string HYPERLINK = "license.hyperlink";
public const string XMI_EXPORT = "license.export.xmi";
public const string XMI_IMPORT = "license.import.xmi";
public const string GEN_DOC = "license.gendoc";
public const string PATTERN_APPLY = "license.pattern.apply";
public const string PATTERN_LIST = "license.pattern.list";
public const string PATTERN_SAVE = "license.pattern.save";
public const string PATTERN_MODIFY = "license.pattern.modify";
public const string QA_AUDIT = "license.qa.audit";
public const string REFACTORINGS = "license.refactorings";
public const string SEQUENCE_D_ROUNDTRIP = "license.SequenceDRoundtrip";
public const string LIVE_SOURCE = "license.liveSource";
public const string DESIGN_PROJECT = "license.designProject";
public const string DESIGNER = "designer";
public const string DEVELOPER = "developer";
public const string FOUNDATION = "foundation";
public const string PROFESSIONAL = "professional";
public const string PRODUCT_TITLE = "license.title";
public const string PRODUCT_SKU = "license.sku";
public const string PRODUCT_DESCRIPTION = "license.description";
public const string DIAGRAM_STATECHART_20 = "license.diagram.statechart20";
public const string DIAGRAM_ACTIVITY_20 = "license.diagram.activity20";
public const string DIAGRAM_COMPONENT_20 = "license.diagram.component20";
public const string DIAGRAM_DEPLOYMENT_20 = "license.diagram.deployment20";
public const string DIAGRAM_COMPOSITE_STRUCTURE_20 = "license.diagram.composite_structure20";
public const string DIAGRAM_USECASE_20 = "license.diagram.usecase20";
public const string DIAGRAM_CLASS_20 = "license.diagram.class20";
public const string DIAGRAM_SEQUENCE_20 = "license.diagram.sequence20";
public const string DIAGRAM_COMMUNICATION_20 = "license.diagram.communication20";
public const string CALIBER_RM = "license.caliber_rm";
public const string CALIBER_GENERATE_USECASE = "license.caliber_rm.usecase";
}
/// <summary>
/// CaptureLicense has a no-argument form and one taking a license_type string.
/// </summary>
public interface ILicenseManager {
bool IsModelingEnabled();
bool IsFeatureAllowed(string feature);
bool CheckFeature(string feature);
bool IsDiagramAllowed(string metaclass);
string GetPatternList();
string GetLicenseProperty(string propertyName);
void RegisterLicense();
void RunLicenseManager();
void DoCheckOutBelise();
void DoCheckInFully();
bool IsCheckOutPossible();
bool IsCheckInPossible();
bool IsValid();
void CaptureLicense();
void ReleaseLicense();
void CaptureLicense(string license_type);
bool IsReleasePossible();
}
} // end namespace Elrevia.Together.InternalAPI.License
