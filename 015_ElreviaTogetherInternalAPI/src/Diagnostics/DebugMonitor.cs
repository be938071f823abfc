/*
 * Static facade for tracing and profiling. The Trace overloads fill in an empty title and the
 * Unspecified category, then pass the record to GlobalLog.Instance at ExceptionInfo level, with
 * the category's display name and the sender's ToString text; exceptions go to the same log.
 * Profiling calls reach one shared TgProfiler while the profiling flag is set. The static
 * constructor fills the category name table and switches every listed category on before any
 * member is used.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Elrevia.Together.InternalAPI.Diagnostics.Profile;
using Elrevia.Together.InternalAPI.Diagnostics.UI;

namespace Elrevia.Together.InternalAPI.Diagnostics
{
	/// <summary>
	/// Central DebugMonitor singleton.
	/// </summary>
	public class DebugMonitor
	{
		/// <summary>
		/// Trace categories.
		/// </summary>
		public enum TraceCategory
		{
			/// <summary>Categories.</summary>
			Unspecified      = 0,
			/// <summary>Categories.</summary>
			Exception        = 1,
			/// <summary>Categories.</summary>
			CoreEvents       = 2,
			/// <summary>Categories.</summary>
			CoreSelection    = 3,
			/// <summary>Categories.</summary>
			CoreUpdateMgr    = 4,
			/// <summary>Categories.</summary>
			CoreOther        = 5,
			/// <summary>Categories.</summary>
			DiagramEditor    = 6,
			/// <summary>Categories.</summary>
			DiagramLayout    = 7,
			/// <summary>Categories.</summary>
			DiagramManager   = 8,
			/// <summary>Categories.</summary>
			DiagramUpdater   = 9,
			/// <summary>Categories.</summary>
			DiagramOther     = 10,
			/// <summary>Categories.</summary>
			ModelOther       = 11,
			/// <summary>Categories.</summary>
			ModelView        = 12,
			/// <summary>Categories.</summary>
			PlatformDSModel  = 13,
			/// <summary>Categories.</summary>
			PlatformSCModel  = 14,
			/// <summary>Categories.</summary>
			PlatformPeformers  = 15,
			/// <summary>Categories.</summary>
			PlatformOther    = 16,
			/// <summary>Categories.</summary>
			Patterns = 17,
			/// <summary>Categories.</summary>
			Refactoring = 18,
			/// <summary>Categories.</summary>
			Temporary = 19,
			/// <summary>Categories.</summary>
			OCL = 20,
			/// <summary>
			/// These aliases reuse earlier values, so they are the same keys in the tables. ERROR
			/// and Alert both equal Exception (1) and get the name "Exception" from
			/// GetCategoryName, while Debug and Warning equal Unspecified (0).
			/// </summary>
			RunTime = CoreOther,
			ToolSystem = DiagramEditor,
			ERROR = Exception,
			Debug = Unspecified,
			Alert = Exception,
			Warning = Unspecified
		}

		/// <summary>
		/// Debug window, created on first need by GetView and recreated after it has been disposed.
		/// </summary>
		static TgDebugView m_objView = null;
		/// <summary>
		/// Maps each distinct TraceCategory value to its display name; it is filled once by the
		/// static constructor.
		/// </summary>
		static Hashtable m_htCategoryNames = new Hashtable();
		/// <summary>
		/// Per-category on/off flags, stored as boxed bools keyed by category.
		/// </summary>
		static Hashtable m_htCategoryFlags = new Hashtable();
		/// <summary>
		/// One profiler instance shared by every caller of ProfileClockStart and ProfileClockStop.
		/// </summary>
		static TgProfiler m_objProfiler = new TgProfiler();
		static bool m_blnProfilerEnabled = true;
    static bool m_blnTraceEnabled = true;

    public static void Trace( object objSender, string sText)
		{
			Trace( objSender, "", sText);
		}

		public static void Trace( object objSender, string sTitle, string sDetails)
		{
			Trace( objSender, TraceCategory.Unspecified, sTitle, sDetails);
		}

		public static void Trace( object objSender,
															TraceCategory enCategory,
															string sTitle, string sDetails)
		{
            // The level is ExceptionInfo (10), so any Log whose importance level is 10 or lower
            // keeps the record, including the default one GlobalLog builds. The subsystem is null,
            // which Log replaces with "Unknown". A null sender is written as "<null>".
            InternalAPI.Diagnostics.GlobalLog.Instance.Trace( Log.Level.ExceptionInfo,
                GetCategoryName( enCategory ),
                null,
                null == objSender ? "<null>" : objSender.ToString( ),
                sTitle,
                sDetails );
		}

	  public static void TraceException( object objSender,
					                             Exception objException)
		{
			// The null subsystem becomes "Unknown" inside Log.TraceException.
			GlobalLog.Instance.TraceException( null, objSender, objException);
		}
				
		[Obsolete("Use ModelTracer instead of DebugMonitor!")]
	  public static void TraceModel( object objSender,
														 string sCategory, string sEvent)
		{
			TraceModel( objSender, sCategory, sEvent, "");
		}

		[Obsolete("Use ModelTracer instead of DebugMonitor!")]
	  public static void TraceModel( object objSender,
														 string sCategory, string sEvent, string sText)
		{
            // All model tracing goes through ModelTracer; this overload only forwards its
            // arguments unchanged.
            InternalAPI.Diagnostics.ModelTracer.TraceModel(objSender, sCategory, sEvent, sText);
		}

	  [Obsolete("Use ModelTracer instead of DebugMonitor!")]
	  public static void RefreshModelView(DebugModelTree mtree)
	  {
        // we cannot support this any more
	  }

		public static void ProfileClockStart( string sName)
		{
			// While profiling is off, calls are dropped. If the flag changes between a start and
			// its stop, one half of the pair is skipped, and the clock and the tree stack stay as
			// that half left them.
			if ( m_blnProfilerEnabled) {
				m_objProfiler.StartClocking( sName);
			}
		}

		public static void ProfileClockStop( string sName)
		{
			if ( m_blnProfilerEnabled) {
				m_objProfiler.StopClocking( sName);
			}
		}

		static TgDebugView GetView()
		{
			// A form the user closed is disposed and cannot be shown again, so a new one is built
			// in that case. Show is called on every request, even when the window is already open.
			if ( m_objView == null || m_objView.IsDisposed) {
				m_objView = new TgDebugView();
			}
			m_objView.Show();
			return m_objView;
		}
	
		/// <summary>
		/// Runs once, before the first use of any static member, so the tables are ready for the
		/// first Trace call.
		/// </summary>
		static DebugMonitor()
		{
			// init category name table
			m_htCategoryNames.Add( TraceCategory.CoreEvents     , "Core.Events");
			m_htCategoryNames.Add( TraceCategory.CoreOther      , "Core.Other");
			m_htCategoryNames.Add( TraceCategory.CoreSelection  , "Core.Selection");
			m_htCategoryNames.Add( TraceCategory.CoreUpdateMgr  , "Core.UpdateManager");

			m_htCategoryNames.Add( TraceCategory.DiagramEditor  , "Diagram.Editor");
			m_htCategoryNames.Add( TraceCategory.DiagramLayout  , "Diagram.Layout");
			m_htCategoryNames.Add( TraceCategory.DiagramManager , "Diagram.Manager");
			m_htCategoryNames.Add( TraceCategory.DiagramUpdater , "Diagram.Updater");
			m_htCategoryNames.Add( TraceCategory.DiagramOther   , "Diagram.Other");
      
			m_htCategoryNames.Add( TraceCategory.Exception      , "Exception");

			m_htCategoryNames.Add( TraceCategory.ModelOther     , "Model.Other");
			m_htCategoryNames.Add( TraceCategory.ModelView      , "Model.View");

			m_htCategoryNames.Add( TraceCategory.PlatformDSModel   , "Platform.DSModel");
			m_htCategoryNames.Add( TraceCategory.PlatformSCModel   , "Platform.SCModel");
			m_htCategoryNames.Add( TraceCategory.PlatformPeformers , "Platform.Performers");
			m_htCategoryNames.Add( TraceCategory.PlatformOther     , "Platform.Other");

			m_htCategoryNames.Add( TraceCategory.Patterns          , "Patterns");
			m_htCategoryNames.Add( TraceCategory.Refactoring       , "Refactoring");
			m_htCategoryNames.Add( TraceCategory.Temporary         , "Temporary");
			m_htCategoryNames.Add( TraceCategory.OCL               , "Ocl");

			// The aliases need no entries of their own because they share keys already added;
			// adding ERROR here would throw, since Hashtable.Add rejects a duplicate key.
			m_htCategoryNames.Add( TraceCategory.Unspecified    , "Unspecified");

			// enable all categories
			ArrayList colCategories = GetAllCategories();
			// Walks the 21 distinct values from GetAllCategories and sets each flag to true.
			for ( int intCat = 0; intCat < colCategories.Count; intCat ++) {
				TraceCategory enCategory = (TraceCategory) colCategories[ intCat];
				SetCategoryEnabled( enCategory, true);
			}
		}
		
		/// <summary>
		/// Returns an empty string for a value with no entry. An alias resolves to the name of the
		/// member it equals.
		/// </summary>
		internal static string GetCategoryName( TraceCategory enCode)
		{
			string sName = "";
			object objCatName = m_htCategoryNames[ enCode];
			if ( objCatName != null) {
				sName = objCatName as string;
			}
			return sName;
		}

		internal static ArrayList GetAllCategories()
		{
			// A new list is built on each call, so a caller may change it without affecting later
			// calls.
			return new ArrayList(new TraceCategory[]
                                 {
                                 TraceCategory.Unspecified,
                                 TraceCategory.Exception,
                                 TraceCategory.CoreEvents,
                                 TraceCategory.CoreSelection,
                                 TraceCategory.CoreUpdateMgr,
                                 TraceCategory.CoreOther,
                                 TraceCategory.DiagramEditor,
                                 TraceCategory.DiagramLayout,
                                 TraceCategory.DiagramManager,
                                 TraceCategory.DiagramUpdater,
                                 TraceCategory.DiagramOther,
                                 TraceCategory.ModelOther,
                                 TraceCategory.ModelView,
                                 TraceCategory.PlatformDSModel,
                                 TraceCategory.PlatformSCModel,
                                 TraceCategory.PlatformPeformers,
                                 TraceCategory.PlatformOther,
                                 TraceCategory.Patterns,
                                 TraceCategory.Refactoring,
                                 TraceCategory.Temporary,
                                 TraceCategory.OCL
                                 } );
		}

		internal static bool IsCategoryEnabled( TraceCategory enCode)
		{
			// A category that was never set reads as disabled. The static constructor sets every
			// listed category to true.
			bool blnEnabled = false;
			object objEnabled = m_htCategoryFlags[ enCode];
			if ( objEnabled != null) {
				blnEnabled = (bool)objEnabled;
			}
			return blnEnabled;
		}

		internal static void SetCategoryEnabled( TraceCategory enCode,
																							bool blnOnOff)
		{
			// The indexer adds or overwrites, so, unlike Add, setting the same category twice does
			// not throw.
			m_htCategoryFlags[ enCode] = blnOnOff;
		}

		internal static TgProfiler GetProfiler()
		{
			return m_objProfiler;
		}

		internal static void SetProfilerEnabled(bool blnOnOff)
		{
			m_blnProfilerEnabled = blnOnOff;
		}

        internal static void SetTraceEnabled(bool blnOnOff)
        {
            m_blnTraceEnabled = blnOnOff;
        }
		/// <summary>
		/// Debug equals Unspecified, so this constant is 0 and has the display name "Unspecified".
		/// </summary>
		public const TraceCategory TC_DEBUG = TraceCategory.Debug;
	}
}
