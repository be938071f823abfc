/*
 * Declares a COM-visible contract through which a host drives modeling features. After the host is
 * set with SetHost, the host obtains windows and services, reports model view and diagram
 * activation, and queries, enables and runs menu actions by string id. It also covers model
 * import, per-project modeling support and source formatting.
 */
using System.Runtime.InteropServices;
using Elrevia.Studio.Interop;
using Elrevia.Studio.Together.Document;
using Branetec.Studio.Modeling;
using Elrevia.Together.InternalAPI.ModelView;
using Elrevia.Together.InternalAPI.IDEInterop;

namespace Branetec.Studio.Modeling.Interop
{
	/// <summary>
	/// COM clients bind to this interface by its GUID and member order, so reordering or changing
	/// members breaks existing callers unless the GUID changes too.
	/// </summary>
	[ComVisibleAttribute(true),
	GuidAttribute("B067F995-183C-40b2-A896-8C10C0E1D8C7")]
	public interface ITogetherInterop2
	{
		/**
		* General
		*/
		void SetHost(ITogetherHost2 host);
		IInteropWindow GetModelView();
		IModelViewService ModelViewService {get;}
		IBDSDiagramDocument GetDiagramDocument(string fileName);
		void NotifyModelViewActivated();
		void NotifyModelViewDeactivated();
		/// <summary>
		/// Diagrams are identified by file name, the same key that GetDiagramDocument and
		/// IsDiagramFile take.
		/// </summary>
		void NotifyDiagramActivated(string fileName);
		void NotifyDiagramDeactivated(string fileName);
		bool IsDiagramFile(string fileName);
		string GetPaletteStateName();
		void DelphiPartLoaded();
		void Update();
		string RunMDLImport();
		string RunMDXImport();
		/**
		 * Context menu handling
		 */
		void SynchronizeModelView();
		bool IsSynchronizeModelViewVisible();
		/**
		 * Options
		 */
		string GetDefaultExtension(int index);
		/// <summary>
		/// Paired with GetDefaultExtension so a caller can enumerate extensions by index.
		/// </summary>
		int GetDefaultExtensionsCount();
		/**
		 * Menu item enabling interop
		 */
		bool IsActionMenuItemVisible(string id);
		/// <summary>
		/// Visibility, enabled state and execution all share one action id string.
		/// </summary>
		bool IsActionMenuItemEnabled(string id);
		void ExecuteAction(string id);
		/**
		* Class browser functionality
		*/
		IInteropWindow GetClassBrowser();
		IClassBrowserService ClassBrowserService {get;}
		bool IsExploreClassVisible();
		void ExploreClass();
		/**
		* Com interop
		*/
		IComEditorService ComEditorService {get;}
		/**
		 * Add Modeling to project
		 */
		 bool AddModelingSupport(string projectName); 
		 bool IsModelingEnabled(string projectName); 
		/**
		 * Source formatting functionality
		 */
		IFormatterService FormatterService {get;}
		bool IsFormatSourceVisible();
		void FormatSource();
	}
}
