/*
 * Base for audit rules run over the APT. It holds the rule's group flags and, once setContext has
 * run, its model, descriptor, severity, reporter, languages and inspector. The message overloads
 * normalize element positions and forward to the reporter. Top-level messages go without a parent,
 * and child messages go with one. Anything that reports or pushes context needs setContext first,
 * since the reporter and inspector are null until then.
 */
using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.dataflow.fsa;

namespace com.elrevia.sapient.core.audit
{
	public abstract class AuditRule : com.elrevia.sapient.apt.AptAnalyzer
	{
		private static readonly FSA[] EMPTY_FSA_LIST = new FSA[0];
		
		/// <summary>
		/// Group bits 1, 2 and 4 combine freely, so ALL_GRP is 7. DATAFLOW_REQ at bit 12 sits above
		/// them without colliding.
		/// </summary>
		public const int STATEMENT_GRP = 1;
		public const int EXPRESSION_GRP = 2;
		public const int DECLARATION_GRP = 4;
		public static readonly int ALL_GRP = STATEMENT_GRP | EXPRESSION_GRP | DECLARATION_GRP;
		public const int DATAFLOW_REQ = 1 << 12;
		/// <summary>
		/// Checker categories as the rules name them; each stands for the groups its rules visit.
		/// </summary>
		public const int CHECKER_SIMPLE_BUGS = EXPRESSION_GRP;
		public const int CHECKER_MULTITHREADED_CORRECTNESS = EXPRESSION_GRP;
		public const int CHECKER_BAD_PRACTICE = EXPRESSION_GRP;
		public const int CHECKER_CORRECTNESS = STATEMENT_GRP | EXPRESSION_GRP;
		public const int CHECKER_PERFORMANCE = STATEMENT_GRP | EXPRESSION_GRP;
		public const int CHECKER_EXPERIMENTAL = STATEMENT_GRP | DECLARATION_GRP;
		public const int CHECKER_NOISE = DECLARATION_GRP;
		
		private IAnalyzerDescriptor analyzer;
		private int severity;
		private int group;
		private IReportManager logger;
		private AptModel model;
		private int languages;
		private ICodeInspector inspector;
		
		/// <summary>
		/// Replaces the visitor's fixed value with what setContext supplied, which is 0 before
		/// then.
		/// </summary>
		public override int SupportedLanguages
		{
			get { return this.languages; }
		}

		public AptModel Model
		{
			get { return this.model; }
		}
		
		public IAnalyzerDescriptor Analyzer
		{
			get { return this.analyzer; }
		}
		
		public int Severity
		{
			get { return this.severity; }
		}
		
		public int Group
		{
			get { return group; }
		}
		
		public virtual FSA[] FSA
		{
			get { return EMPTY_FSA_LIST; }
		}
			
		public void  pushContext(AptVisitorContext context)
		{
			this.inspector.pushContext(context);
		}
		
		public abstract IMessagesBundle MessagesBundle { get;}

		public string getMessageString(string id)
		{
			return MessagesBundle.getString(id);
		}

		/// <summary>
		/// Key is "Audit" plus the analyzer Id plus ".Autofix". For Id "DC" this gives
		/// "AuditDC.Autofix", and the numbered overload gives "AuditDC.Autofix.2".
		/// </summary>
		public string getAutoFixName(IAuditMessage m)
		{
			return MessagesBundle.getString("Audit" + m.Analyzer.Id + ".Autofix");
		}
		
		public string getAutoFixName(IAuditMessage m, int fixNo)
		{
			return MessagesBundle.getString("Audit" + m.Analyzer.Id + ".Autofix." + fixNo);
		}

		protected internal AuditRule(int group)
		{
			this.group = group;
		}
		
		public void setContext(AptModel model, IAnalyzerDescriptor analyzer, int severity, IReportManager logger, int languages, ICodeInspector inspector)
		{
			this.model = model;
			this.analyzer = analyzer;
			this.severity = severity;
			this.logger = logger;
			this.languages = languages;
			this.inspector = inspector;
		}
		
		virtual public void  setParameters(IParameterRegistry registry)
		{
		}

		/// <summary>
		/// Classes and methods are reported at getSubposition(0, 0) of their position. Other
		/// elements use their own position.
		/// </summary>
		private static AptPosition convertPosition(AptObject element)
		{
			if (element is AptClass || element is AptMethod)
			{
				return element.Position.getSubposition(0, 0);
			}
			else
				return element.Position;
		}
		
		protected internal IAuditMessage message(AptObject element, string msg, params System.Object[] values)
		{
			return message(convertPosition(element), msg, values);
		}

		/// <summary>
		/// A single value is wrapped in a one-element array. A call passing (object) null binds
		/// here, so values becomes {null} rather than a null array.
		/// </summary>
		protected internal IAuditMessage message(AptObject element, string msg, System.Object val)
		{
			AptPosition pos = convertPosition(element);
			return message(pos, msg, new System.Object[]{ val });
		}
		
		/// <summary>
		/// Top-level messages pass no parent and false. The child overload below passes the parent
		/// and true.
		/// </summary>
		protected internal IAuditMessage message(AptPosition pos, string msg, params System.Object[] values)
		{
			return this.logger.message(this, null, pos, msg, values, false);
		}


		protected internal IAuditMessage message(IAuditMessage parentMessage, AptObject element, string msg, params System.Object[] values)
		{
			return message(parentMessage, convertPosition(element), msg, values);
		}


		protected internal IAuditMessage message(IAuditMessage parentMessage, AptPosition pos, String msg, params System.Object[] values)
		{
			return this.logger.message(this, parentMessage, pos, msg, values, true);
		}
	}	
}
