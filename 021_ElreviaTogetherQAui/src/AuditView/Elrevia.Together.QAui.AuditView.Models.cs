/*
 * Flattens a tree of audit items into the shortcut items to run, then collects the analyzer
 * descriptors stored in their tags. Each derived factory sets a log listener backed by a list
 * model for audits or a tree model for metrics. The static Opener helpers send URLs, diagrams and
 * source elements to the IDE. They find explanation files under the QA application home, trying a
 * locale folder before the default folder. Before selecting code, they turn character offsets in a
 * source file into UTF-8 byte offsets.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Elrevia.Together.InternalAPI.Diagram;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.InternalAPI.QA;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Elrevia.Together.QAui.Core.ListModel;
using Elrevia.Together.QAui.Core.Registry;
using Elrevia.Together.QAui.Core.TreeModel;
using Elrevia.Together.QAui.Gate;
using Elrevia.SCI;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.plugin.audit;

namespace Elrevia.Together.QAui.AuditView
{
	internal class FactoryQAModel
	{
		/// <summary>
		/// Filled once by the constructor with Shortcut-type items only, in depth-first order.
		/// getAnalizers reads it later.
		/// </summary>
		private System.Collections.ArrayList qaAudits;
		internal FactoryQAModel(AuditItem qaRoot, bool selected)
		{
			initAuditList(qaRoot, selected);
		}
		
		public ILogListener Listener
		{
			get
			{
				return auditItems;
			}
			set
			{
				auditItems = value;
			}
		}
		
		/// <summary>
		/// The root itself is never tested as a shortcut; only its children and their descendants
		/// are walked.
		/// </summary>
		private void initAuditList(AuditItem qaRoot, bool selected)
		{
			qaAudits = new System.Collections.ArrayList();
			for (int i = 0; i < qaRoot.Count; i++)
			{
				AuditItem root = qaRoot[i];
				
				addItem(root, selected);
			}
		}

		/// <summary>
		/// With selected false every shortcut is taken; with selected true only enabled ones are.
		/// Recursion into children happens whether or not the item was added, so an enabled
		/// shortcut nested under a disabled one is still collected.
		/// </summary>
		private void addItem(AuditItem item, bool selected)
		{
			if (item.Type == AuditItemType.Shortcut)
			{
				if ((selected && item.Enabled) || (!selected))
				{
					qaAudits.Add(item);
				}
			}
			
			for (int i = 0; i < item.Count; i++)
			{
				AuditItem child = item[i];
				addItem(child, selected);
			}
		}
		
		private com.elrevia.sapient.core.ILogListener auditItems;
		/// <summary>
		/// Items whose Tag is null or not an IAnalyzerDescriptor are skipped, so the result may be
		/// an empty array but is never null.
		/// </summary>
		public IAnalyzerDescriptor[] getAnalizers()
		{
			ArrayList analyzers = new ArrayList();
			for (int i = 0; i < qaAudits.Count; i++)
			{
				AuditItem item = qaAudits[i] as AuditItem;
				if (item.Tag != null && item.Tag is IAnalyzerDescriptor)
				{
					analyzers.Add(item.Tag);
				}
			}
			return (IAnalyzerDescriptor[]) analyzers.ToArray(typeof(IAnalyzerDescriptor));
		}
	}

	
	internal class FactoryAuditModel : FactoryQAModel
	{
		internal FactoryAuditModel(AuditItem qaRoot, bool selected) : 
			base(qaRoot, selected)
		{
			// Runs after the base constructor has already built the shortcut list, so the listener
			// is the only thing set here.
			Listener = new AuditListItems(new AuditListModel(null));
		}

		public AuditListItems Audits
		{
			get
			{
				// The cast is "as", so this returns null if the public Listener setter has since
				// stored a different listener type.
				return (Listener as AuditListItems);
			}
		}
	}

	internal class FactoryMetricModel : FactoryQAModel
	{
		internal FactoryMetricModel(AuditItem qaRoot, bool selected) : base(qaRoot, selected)
		{
			Listener = new MetricTreeItems(new MetricTreeModel(null));
		}

		public MetricTreeItems Metrics
		{
			get
			{
				return (Listener as MetricTreeItems);
			}
		}
	}
	
	internal class Opener
	{
        #region AuditView Models Methods

		private Opener()
		{
		}
		
		public static void OpenBrowser(string url)
		{
			IdeService.Instance.OpenURLInInternalBrowser(url);
		}
		
		public static void OpenExplanation(IAnalyzerDescriptor descriptor, string language)
		{
			string resourceFile = getLocalFile(descriptor, language, "html");
			if (resourceFile != null)
			{
				IdeService.Instance.OpenURLInInternalBrowser("file://" + resourceFile);
			}
		}

		public static void OpenExplanation(IAuditMessage message, string language)
		{
			if (message.Analyzer != null)
			{
				OpenExplanation(message.Analyzer, language);
			}
		}
		
		/// <summary>
		/// Returns an empty string when no RTF file is found or when opening or reading it throws,
		/// because the catch block swallows every exception. The reader is closed in finally either
		/// way.
		/// </summary>
		public static string ReadExplanation(IAnalyzerDescriptor descriptor, string language)
		{
			string explanation = "";
			string rtfFile = ExplanationRtfFile(descriptor, language);
			if (rtfFile != null)
			{
				StreamReader sr = null;
				try
				{
					sr = System.IO.File.OpenText(rtfFile);
					explanation = sr.ReadToEnd();
				}
				catch
				{
				}
				finally
				{
					if (sr != null)
					{
						sr.Close();
					}
				}
			}
			return explanation;
		}

		public static string ExplanationRtfFile(IAnalyzerDescriptor descriptor, string language)
		{
			return getLocalFile(descriptor, language, "rtf");
		}
		
		public static string ExplanationHtmlFile(IAnalyzerDescriptor descriptor, string language)
		{
			return getLocalFile(descriptor, language, "html");
		}
		
		public static string BlankHtmlFile()
		{
			return FolderGate.GetInstance().GetQAApplicationHome() + @"\transform\blank.html";
		}
		
		/// <summary>
		/// Returns null when the document manager service is absent or anything throws. The diagram
		/// document is fetched before the IDE is asked to show it.
		/// </summary>
		public static IDiagramDocument OpenDiagram(string fileName)
		{
			IDiagramDocument diagram = null;
			try
			{
				IQADocumentManager openHelper = (ServiceProvider.Instance.GetService(typeof(IQADocumentManager)) as IQADocumentManager);
				if (openHelper != null)
				{
					diagram = openHelper.getDocument(fileName);
					IdeService.Instance.OpenDiagram(fileName);
				}
			}
			catch(Exception ex)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
				{
					Tracer.Trace(Tracer.ERROR, ex);
				}
			}
			return diagram;
		}
		
		public static void CloseDiagram(string fileName)
		{
			try
			{
				IdeService.Instance.CloseDiagram(fileName, SaveChanges.No);
			}
			catch(Exception)
			{
			}
		}
		
		/// <summary>
		/// Returns an array only for a multi-part class with at least two parts, and null in every
		/// other case.
		/// </summary>
		public static SciClassPart[] getOpenAction(AptDeclaration ad)
		{
			if (ad == null)
			{
				return null;
			}
			SciObject sciObject = ad.getUnderlyingObject() as SciObject;
			if (sciObject == null)
			{
				return null;
			}
			
			if (sciObject is SciClass)
			{
				SciClass sc = (SciClass)sciObject;
				ArrayList parts = new ArrayList();
				if (!sc.IsSingleParted)
				{
					IEnumerable en = sc.Parts;
					foreach (SciClassPart c in en)
					{
						parts.Add(c);
					}
				}
				if (parts.Count > 1)
				{
					return (SciClassPart[]) parts.ToArray(typeof(SciClassPart));
				}
			}
			return null;			
		}
		
		public static void Open(AptDeclaration ad)
		{
			if (ad == null)
			{
				return;
			}
			SciObject sciObject = ad.getUnderlyingObject() as SciObject;
			if (sciObject == null)
			{
				return;
			}
			
			// The declaration's character start offset is converted to UTF-8 bytes before
			// selection, and an empty range is selected at that point.
			int position = sciObject.Positions.StartOffset;
			ChartoUTF8PosConverter pc = new ChartoUTF8PosConverter(sciObject);
			pc.Convert(ref position);
		
			IdeService.Instance.SelectElementInCenter(sciObject, position, position);
		}

		public static void Open(SciClassPart part)
		{
			IdeService.Instance.OpenSourceFile(part);
		}
		
		public static void Open(IAuditMessage message)
		{
			AptDeclaration scope = null;
			if (message.Position != null)
			{
				scope = message.Position.Scope;
			}
			if (scope == null)
			{
				return;
			}

			SciObject sciObject = scope.getUnderlyingObject() as SciObject;
			if (sciObject == null)
			{
				return;
			}
			
			int startPosition = message.Position.StartOffset;
			int endPosition = message.Position.EndOffset;
			// When sub-messages are linked, the selection stretches to the end offset of the last
			// sub-message.
			if (message.LinkedSubMessages)
			{
				IAuditMessage[] messages = message.SubMessages;
				if (messages.Length > 0)
				{
					endPosition = messages[messages.Length - 1].Position.EndOffset;
				}
			}

			ChartoUTF8PosConverter pc = new ChartoUTF8PosConverter(sciObject);			
			pc.Convert(ref startPosition);
			pc.Convert(ref endPosition);
		
			IdeService.Instance.SelectElementInCenter(sciObject, startPosition, endPosition);
		}
		
		/// <summary>
		/// Reads the containing file's text once per instance so several offsets from the same file
		/// can be converted.
		/// </summary>
		private class ChartoUTF8PosConverter
		{
			private char[] chars;
			private UTF8Encoding encoding = new UTF8Encoding();
		
			public ChartoUTF8PosConverter(SciObject sciObject)
			{
				SciFile cf = sciObject.ContainingFile;
				if ( cf != null )
				{
					chars = cf.GetText().ToCharArray();
				}
			}
		
			public void Convert(ref int pos)
			{
				// -1 is passed through untouched, and so is any offset when the object has no
				// containing file.
				if (pos == -1 || chars == null)
				{
					return;
				}
				// Counts the UTF-8 bytes of the characters before pos. For example, in "aéb" a
				// character offset of 2 becomes byte offset 3, because "é" takes two bytes.
				pos = encoding.GetByteCount(chars, 0, pos);
			}
		}
		
		/// <summary>
		/// For inspector "audit", locale "de" and language "en" this gives
		/// home\audit\nl\de\docs\en\. With no locale it gives home\audit\docs\en\.
		/// </summary>
		private static string getRoot(IAnalyzerDescriptor descriptor, string language, string locale)
		{
			string inspector = getInspectorPath(descriptor);
			string qahome = FolderGate.GetInstance().GetQAApplicationHome() + "\\" + inspector;
			if (locale != null && locale.Length > 0)
			{
				return qahome + "\\nl\\" + locale + "\\docs\\" + language + "\\";
			}
			else
			{
				return qahome + "\\docs\\" + language + "\\";
			}
		}

		/// <summary>
		/// Tries the current-culture folder first and then the default folder, returning the first
		/// existing full path or null.
		/// </summary>
		private static string getLocalFile(IAnalyzerDescriptor descriptor, string language, string ext)
		{
			string path = getRoot(descriptor, language, Locale);
			string id = descriptor.Id;
			
			if (System.IO.File.Exists(path + id + "." + ext))
			{
				return path + id + "." + ext;
			}
			path = getRoot(descriptor, language, null);
			if (System.IO.File.Exists(path + id + "." + ext))
			{
				return path + id + "." + ext;
			}
			return null;
		}
		
		public static string Locale
		{
			get
			{
				// Two-letter language of the current thread's culture, for example "de" for de-DE.
				return System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName;
			}
		}
		/// <summary>
		/// Same lookup as getLocalFile, but it reports where the file was found: the locale string
		/// for the locale folder, an empty string for the default folder, or null when neither has
		/// it.
		/// </summary>
		public static string getLocale(IAnalyzerDescriptor descriptor, string language, string ext)
		{
			string path = getRoot(descriptor, language, Locale);
			string id = descriptor.Id;
			
			if (System.IO.File.Exists(path + id + "." + ext))
			{
				return Locale;
			}
			path = getRoot(descriptor, language, null);
			if (System.IO.File.Exists(path + id + "." + ext))
			{
				return "";
			}
			return null;
		}

		/// <summary>
		/// Trims a trailing slash from the inspector location URI and matches it by suffix, testing
		/// "audit", then "detect", then "metric". Any other location yields null.
		/// </summary>
		public static string getInspectorPath(IAnalyzerDescriptor descriptor)
		{
			string uri = descriptor.Inspector.Location.AbsoluteUri;  
			uri = FolderGate.trimLastSlash(uri);
			if (uri.EndsWith("audit"))
			{
				return "audit";
			}
			if (uri.EndsWith("detect"))
			{
				return "detect";
			}
			if (uri.EndsWith("metric"))
			{
				return "metric";
			}
			return null;
		}
		#endregion

    }
}
