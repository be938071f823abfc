/*
 * Provides the host's options dialog, through a COM-visible interface, with the list of option
 * pages and the grouped captions of its main pages. On first use, page GUIDs are read from
 * embedded XML data sets. The formatter set is always read, and the modeling set is read only when
 * modeling is licensed. Pages for C++ or Delphi are filtered out when neither the language nor its
 * formatter is available. Page lookups use 1-based indexes into that GUID list, so the list order
 * is the dialog order. Each control handed out is remembered so that Save can commit every open
 * page and then forget them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Data;
using Elrevia.Studio.Interop;
using Elrevia.Studio.Together;
using Elrevia.Studio.Together.Options;
using Elrevia.Studio.ToolsAPI;
using Elrevia.Together.InternalAPI.IDEInterop;
using static Elrevia.Together.InternalAPI.License.LicenseManagerAccess;
using Elrevia.Together.OpenAPI3.Resources;

namespace Branetec.Studio.Modeling.Interop {
	[Guid("C509615F-CE12-49B8-829F-3FA7F5A01769")]
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	public class TogetherOptionInterop : ITogetherOptionInterop {
		private const string HELP_CONTEXT_OPTIONS = "quavabex5:13700";

		/// <summary>
		/// Main page keys in dialog order; formatter keys are added first, which
		/// GetFormatterPagesCount relies on.
		/// </summary>
		private List<string> mainpages = new List<string>();

		private List<Guid> _guids = new List<Guid>();
		/// <summary>
		/// Maps each page Guid to its dotted caption path built from the Resource table.
		/// </summary>
		private Hashtable _areas = new Hashtable();
		/// <summary>
		/// Controls handed out by getControl since the last Save; entries are null when a control
		/// is not ISavable.
		/// </summary>
		private List<ISavable> _sheets = new List<ISavable>();

		private const string TOGETHER_OPTIONS_RES_KEY = "Options";
		private const string CATEGORY_PREFIX = "Category";

		private const string RES_KEY = "ResKey";
		private const string PARENT_ID = "ParentID";
		private const string ID = "Id";
		private const string GUID = "Guid";
		private const string RESOURCE_ID = "ResourceID";

		private const string RESOURCE_TABLE = "Resource";
		private const string OPTIONS_TABLE = "Options";
		private const char OPTIONS_SEPARATOR = '.';

		/// <summary>
		/// Each key names a chain of resource parts, and dots separate the nesting levels that
		/// GetMainPageCaption translates part by part.
		/// </summary>
		public TogetherOptionInterop() {
			mainpages.Add("Formatter");
			if (IsLanguageSupportedFormatter("cpp")) {
				mainpages.Add("Formatter.Cpp");
			}
			if (IsLanguageSupportedFormatter("delphi")) {
				mainpages.Add("Formatter.Delphi");
			}
			if (LicenseManager.IsModelingEnabled()) {
				mainpages.Add("Together");

				mainpages.Add("Together.Default");
				mainpages.Add("Together.Default.Diagram");

				mainpages.Add("Together.Diagram");

				mainpages.Add("Together.Project");
				mainpages.Add("Together.Project.Diagram");

				mainpages.Add("Together.Solution");
				mainpages.Add("Together.Solution.Diagram");
			}
		}

		public static bool IsLanguageSupported(string lang) {
			foreach (string sLang in IdeService.Instance.SupportedLanguages) {
				if (sLang.Equals(lang)) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Formatter pages stay available when the language itself is supported, when no
		/// personality service exists, or when the matching Delphi or C++ personality is installed.
		/// </summary>
		private static bool IsLanguageSupportedFormatter(string lang) {
			if (IsLanguageSupported(lang)) {
				return true;
			}
			IOTAPersonalityService personalityService = (IOTAPersonalityService) ElreviaIDE.GetService(typeof(IOTAPersonalityService));
			if (personalityService == null) {
				return true; // hidden platform case, all formatter options are available
			}
			if ("delphi".Equals(lang) && personalityService.PersonalityExists(OTAIDEPersonalities.sDelphiPersonality)) {
				return true;
			}
			if ("cpp".Equals(lang) && personalityService.PersonalityExists(OTAIDEPersonalities.sCBuilderPersonality)) {
				return true;
			}
			return false;
		}

		private int TotalNumber {
			get {
				return _guids.Count;
			}
		}

		public IInteropWindow GetInteropWindow(int index) {
			ensureGuids();
			return new InteropWindow(getControl(index), true);
		}

		public void Save() {
			ensureGuids();
			foreach (ISavable _savable in _sheets) {
				if (_savable != null)
					_savable.Save();
			}

			_sheets.Clear();
		}

		public int GetCount() {
			ensureGuids();
			return TotalNumber;
		}

		public int GetMainPagesCount() {
			ensureGuids();
			return mainpages.Count;
		}

		/// <summary>
		/// Counts the leading entries that start with Formatter. With Formatter, Formatter.Cpp,
		/// Together it returns 2, and if every entry is a formatter page it returns the full count.
		/// </summary>
		public int GetFormatterPagesCount() {
			ensureGuids();
			
			int i;
			for (i = 0; i < mainpages.Count; i++) {
				if (!mainpages[i].StartsWith("Formatter")) {
					return i;
				}
			}
			return i;
		}

		public string GetMainPageCaption(int index) {
			ensureGuids();
			try {
				StringBuilder sbRet = new StringBuilder();
				// Index is 1-based. For "Formatter.Cpp" the parts look up OptionsFormatter and
				// OptionsCpp and join the two texts with a dot. A bad index or any failed lookup
				// falls through to the OutOfRange text.
				if (index >= 1 && index <= GetMainPagesCount()) {
					string[] sbKey = mainpages[index - 1].Split(OPTIONS_SEPARATOR);

					for (int i = 0; i < sbKey.Length; i++) {
						if (i > 0) {
							sbRet.Append(OPTIONS_SEPARATOR);
						}
						sbRet.Append(resProvider.GetString(TOGETHER_OPTIONS_RES_KEY + sbKey[i]));
					}
					return sbRet.ToString();
				}
			}
			catch {
			}
			return "OutOfRange" + index;
		}

		public int GetHelpContext(int index) {
			ensureGuids();
			return OptionsPagesProvider.GetHelpContext(getGuidFromIndex(index));
		}

		public string GetCaption(int index) {
			string _key = Page.GetCategory(getGuidFromIndex(index));

			string _captionRes = resProvider.GetString(CATEGORY_PREFIX + _key);

			return _captionRes;
		}

		public string GetArea(int index) {
			return _areas[getGuidFromIndex(index)] as String;
		}

		/// <summary>
		/// Linear search comparing the Id column as a string; returns null when no row matches.
		/// </summary>
		private DataRow getResourceRow(DataTable table, string resourceID) {
			foreach (DataRow row in table.Rows) {
				string id = row[ID] as String;
				if (id == resourceID) {
					return row;
				}
			}

			// extra diagnostics
			StringBuilder sbIds = new StringBuilder();
			foreach (DataRow row in table.Rows) {
				string id = row[ID] as String;
				sbIds.Append(id + ", ");
			}

			return null;
		}

		/// <summary>
		/// Recurses through ParentID links so the root text comes first. For example, a row whose
		/// parent has key Together yields "&lt;Together text&gt;.&lt;own text&gt;". A missing row
		/// looks up the bare prefix and ends the chain.
		/// </summary>
		private string preparePathString(DataTable table, string resourceID) {
			DataRow row = getResourceRow(table, resourceID);
			string _parent = null;
			string _id = null;
			if (row != null) {
				_parent = row[PARENT_ID] as String;
				_id = row[RES_KEY] as String;
			}

			string _resPart = resProvider.GetString(TOGETHER_OPTIONS_RES_KEY + _id);
			if (_parent == null) {
				return _resPart;
			}

			return preparePathString(table, _parent) + OPTIONS_SEPARATOR + _resPart;
		}

		private void ensureGuids() {
			// A non-empty list marks loading as done; when no page passes the filters, every call
			// reads the XML again.
			if (this.TotalNumber > 0) {
				return;
			}

			bool hasCpp = IsLanguageSupported("cpp");
			bool hasCppFormatter = IsLanguageSupportedFormatter("cpp");
			bool hasDelphi = IsLanguageSupported("delphi");
			bool hasDelphiFormatter = IsLanguageSupportedFormatter("delphi");

			DataSet _ds;

			_ds = new DataSet();
			_ds.ReadXml(Assembly.GetAssembly(GetType()).GetManifestResourceStream("Elrevia.Studio.Together.Options.OptionsFormatter.xml"));
			collectGuids(_ds, hasCpp, hasDelphi, hasCppFormatter, hasDelphiFormatter);

			if (LicenseManager.IsModelingEnabled()) {
				// Reset clears both schema and rows so the second resource does not merge into the
				// first; its pages are appended after the formatter pages.
				_ds.Reset();
				_ds.ReadXml(Assembly.GetAssembly(GetType()).GetManifestResourceStream("Elrevia.Studio.Together.Options.OptionsTogether.xml"));
				collectGuids(_ds, hasCpp, hasDelphi, hasCppFormatter, hasDelphiFormatter);
			}
		}

		private void collectGuids(DataSet ds, bool hasCpp, bool hasDelphi, bool hasCppFormatter, bool hasDelphiFormatter) {
			DataTable _resourceTable = ds.Tables[RESOURCE_TABLE];
			DataTable _optionsTable = ds.Tables[OPTIONS_TABLE];
			foreach (DataRow _row in _optionsTable.Rows) {
				string _guid = _row[GUID] as String;
				string _resourceId = _row[RESOURCE_ID] as String;
				// Language rows are dropped only when neither the language nor its formatter is
				// present.
				if (!hasCpp && !hasCppFormatter && "Cpp".Equals(_resourceId)) continue;
				if (!hasDelphi && !hasDelphiFormatter && "Delphi".Equals(_resourceId)) continue;

				// skip seq diagram roundtrip option if the Delphi formatter is missing
				if (!hasDelphiFormatter) {
					// GUID strings are compared ignoring case against the string form of each Page
					// constant.
					if (_guid.Equals(Page.Default.SequenceDiagramRoundtrip.ToString(), StringComparison.InvariantCultureIgnoreCase)) continue;
					if (_guid.Equals(Page.Project.SequenceDiagramRoundtrip.ToString(), StringComparison.InvariantCultureIgnoreCase)) continue;
					if (_guid.Equals(Page.Solution.SequenceDiagramRoundtrip.ToString(), StringComparison.InvariantCultureIgnoreCase)) continue;

					// skip Delphi formatter pages
					if (_guid.Equals(Page.Delphi.DelphiAlign.ToString(), StringComparison.InvariantCultureIgnoreCase)) continue;
					if (_guid.Equals(Page.Delphi.DelphiCapitalization.ToString(), StringComparison.InvariantCultureIgnoreCase)) continue;
					if (_guid.Equals(Page.Delphi.DelphiIndentation.ToString(), StringComparison.InvariantCultureIgnoreCase)) continue;
					if (_guid.Equals(Page.Delphi.DelphiLinebreaks.ToString(), StringComparison.InvariantCultureIgnoreCase)) continue;
					if (_guid.Equals(Page.Delphi.DelphiSpaces.ToString(), StringComparison.InvariantCultureIgnoreCase)) continue;
				}

				// skip C++ formatter pages
				if (!hasCppFormatter) {
					if (_guid.Equals(Page.Cpp.CppAlign.ToString(), StringComparison.InvariantCultureIgnoreCase)) continue;
					if (_guid.Equals(Page.Cpp.CppCapitalization.ToString(), StringComparison.InvariantCultureIgnoreCase)) continue;
					if (_guid.Equals(Page.Cpp.CppIndentation.ToString(), StringComparison.InvariantCultureIgnoreCase)) continue;
					if (_guid.Equals(Page.Cpp.CppLinebreaks.ToString(), StringComparison.InvariantCultureIgnoreCase)) continue;
					if (_guid.Equals(Page.Cpp.CppSpaces.ToString(), StringComparison.InvariantCultureIgnoreCase)) continue;
				}

				// A malformed GUID string throws here. _guids and _areas stay in step because both
				// are written together.
				Guid _guidReal = new Guid(_guid);
				_guids.Add(_guidReal);
				_areas[_guidReal] = preparePathString(_resourceTable, _resourceId);
			}
		}

		private IResProvider resProvider {
			get {
				// Looked up on every access rather than cached.
				return ResourcesAccess.ResManager.AssemblyResourceProvider(Assembly.GetExecutingAssembly());
			}
		}

		private Control getControl(int index) {
			Guid _guid = getGuidFromIndex(index);
			Control _ctrl = OptionsPagesProvider.GetPageControl(_guid);
			string _ctxStr = OptionsPagesProvider.GetHelpContextString(_guid);
			// add helpcontext to the control
			_ctrl.HelpRequested += new HelpEventHandler(new HelperListener(_ctxStr).HelpRequested);

			_sheets.Add(_ctrl as ISavable);
			return _ctrl;
		}

		private Guid getGuidFromIndex(int index) {
			ensureGuids();
			// Converts the 1-based dialog index; 0 or an index past the count throws
			// ArgumentOutOfRangeException.
			return _guids[index - 1];
		}
	}
}
