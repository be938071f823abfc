/*
 * Adapts a ProblemInfo found by the detect plugin into an audit message. Its text comes from
 * pi.toString(false) at INFORMATION level and is rendered through the template formatter given at
 * construction. Results, analyzer and element are read from the ProblemInfo on demand.
 * Sub-messages and fixes are not supported: adding a sub-message returns false, auto-fixes are a
 * shared empty array and the suppression fix is null.
 */
using ITemplateFormatter = com.elrevia.sapient.core.ITemplateFormatter;


namespace com.elrevia.sapient.internals.plugin.detect
{
    /// <summary>  message for detect plugin</summary>
    public class DetectMessage:com.elrevia.sapient.core.Message, com.elrevia.sapient.core.plugin.audit.IAuditMessage, com.elrevia.sapient.core.detect.IDetectMessage
    {
        public com.elrevia.sapient.core.metric.IMetricResult[] Results
        {
            get
            {
                return pi.Results;
            }
        }
        public com.elrevia.sapient.apt.AptPosition Position
        {
            get
            {
                // The position is computed on first access and cached; ScopeName also goes through
                // it.
                if (position == null)
                {
                    position = convertPosition(pi.Element);
                }
                return position;
            }
        }
        public System.String ScopeName
        {
            get
            {
                return Position.Scope.Name;
            }
        }
        public com.elrevia.sapient.core.IAnalyzerDescriptor Analyzer
        {
            get
            {
                return pi.Analyzer;
            }
        }
        public int Severity
        {
            get
            {
                // Reads the analyzer's "severity" parameter; without one the severity is 0, and a
                // present value is cast to an integer parameter.
                com.elrevia.sapient.core.IParameter param = Analyzer.ParameterRegistry.getParameter("severity", 0);
                if (param == null)
                    return 0;
                return (int) ((com.elrevia.sapient.core.IIntegerParameter) param).getValue();
            }
        }
        public com.elrevia.sapient.core.plugin.audit.IAuditMessage[] SubMessages
        {
            get
            {
                return null;
            }
        }
        /// <summary>
        /// A single zero-length array shared by every message, so AutoFixes allocates nothing.
        /// </summary>
        private static readonly com.elrevia.sapient.core.plugin.audit.AutoFix[] NO_FIXES = new com.elrevia.sapient.core.plugin.audit.AutoFix[0];
        public com.elrevia.sapient.core.plugin.audit.AutoFix[] AutoFixes
        {
            get
            {
                return NO_FIXES;
            }
        }
        public com.elrevia.sapient.core.plugin.audit.AutoFix SuppressionFix
        {
            get
            {
                return null;
            }
        }

        public bool addSubMessage(com.elrevia.sapient.core.plugin.audit.IAuditMessage msg)
        {
            return false;
        }
        private static com.elrevia.sapient.apt.AptPosition convertPosition(com.elrevia.sapient.apt.AptDeclaration element)
        {
            // Class and method declarations report the sub-position at (0, 0) of their position;
            // other declarations use their position unchanged.
            if (element is com.elrevia.sapient.apt.AptClass || element is com.elrevia.sapient.apt.AptMethod)
                return element.Position.getSubposition(0, 0);
            return element.Position;
        }
        private ProblemInfo pi;
        private com.elrevia.sapient.core.ITemplateFormatter templateFormatter;
        private com.elrevia.sapient.apt.AptPosition position;
        public void  addAutoFix(com.elrevia.sapient.core.plugin.audit.AutoFix fix)
        {
        }

        public DetectMessage(ITemplateFormatter templateFormatter, ProblemInfo pi)
        :
            base(com.elrevia.sapient.core.IMessage_Fields.INFORMATION, pi.toString(false), null)
        {
            this.templateFormatter = templateFormatter; this.pi = pi;
        }

        public override string getMessage ()
        {
        	// Uses the formatter supplied at construction; DetectPlugin passes a
        	// DetectTemplateFormatter, so its 'M' and 'R' keys are expanded.
        	return base.getMessage(templateFormatter);
        }

        public override string getMessage (bool isXML)
        {
        		return base.getMessage(templateFormatter, isXML);
        }

		private bool myLinkedSubmessages = false;
		
		public bool LinkedSubMessages {
			get {return myLinkedSubmessages;}
			set {myLinkedSubmessages = value;}
		}
	}
}
