/*
 * Hands out named loggers and the marker strings that frame logged blocks. On first read, each
 * logger property asks the service manager for a LoggerCreator, creates a logger for its name and
 * stores it in a static field that later reads return. Callers start with createBuffer, where a
 * null result means the logger's level does not match, pass that buffer through appendToBuffer
 * calls, and finish by sending clearBuffer's string to the logger. LayoutUtilImpl follows this
 * sequence with UtilLogger at level 0.
 */
using System;
using System.Text;
using com.tormera.modules.nlayout;
using com.tormera.modules.impl.nlayout.util;

namespace com.tormera.modules.impl.nlayout
{
    public abstract class LoggingCenter
    {
        /// <summary>
        /// Name for InteractiveLogger, which caches it in ourLMGroupEventLogger.
        /// </summary>
        private static readonly string INTERACTIVE = "com.tormera.modules.impl.nlayout.group";

        private static readonly string LABEL_HELPER = "com.tormera.modules.impl.nlayout.labelhelper";

        private static readonly string VERTEX_HELPER = "com.tormera.modules.impl.nlayout.vertexhelper";

        private static readonly string LM_LAYOUT_ACTION = "com.tormera.modules.impl.nlayout.action";

        private static readonly string LM_BODY_PREDICTION_UTIL = "com.tormera.modules.impl.nlayout.bodyprediction";

        /// <summary>
        /// Name for SideAffixedPredictionUtilLogger.
        /// </summary>
        private static readonly string LM_SAVERTEX_PREDICTION_UTIL =
            "com.tormera.modules.impl.nlayout.savertexprediction";

        /// <summary>
        /// Name shared by ConstraintedVertexPositioningLogger and AlgorithmKeerperLogger. Each of
        /// those properties still keeps its own field and makes its own createAndInit call.
        /// </summary>
        private static readonly string CONSTRAINTED_VERTEX_POSITIONING =
            "com.tormera.modules.impl.nlayout.constrainted";

        private static readonly string BODY_CALCULATION = "com.tormera.modules.impl.nlayout.edgebody";

        private static readonly string ORTHOGONAL = "com.tormera.modules.impl.nlayout.orthogonal";

        private static readonly string CASCADE_UPDATE = "com.tormera.modules.impl.nlayout.cascadeupdate";

        /// <summary>
        /// Name for RecursiveLayoutLogger.
        /// </summary>
        private static readonly string RESCSIVE_LAYOUT_LOGGER = "com.tormera.modules.impl.nlayout.recursive";

        private static readonly string UTIL_LOGGER = "com.tormera.modules.impl.nlayout.util";

        /// <summary>
        /// Passed to createLogger by switchOff and returned by clearBuffer.
        /// </summary>
        private const string EMPTY_STR = "";

        private const string NEW_LINE = "\n";

        /// <summary>
        /// StartSimbol returns this and EndSymbol returns the matching end marker. Both markers
        /// begin and end with a newline, so a framed block sits on its own lines.
        /// </summary>
        private const string START_SYMBOL = "\n---------------------------->\n";

        private const string END_SYMBOL = "\n<----------------------------\n";

        private const string POINTS = ".........................................\n";

        /// <summary>
        /// Name used by both DefaultLogger and LoopBodyLogger.
        /// </summary>
        private const string DEFAULT_LOGGER = "com.tormera.modules.impl.nlayout";

        private const string SUPER_SEPARATOR = "*****************************";

        /// <summary>
        /// Level at which the layout manager logs each request and its response.
        /// </summary>
        public const int REQUEST_RESPONSE = LoggerConstants.INFO;

        /// <summary>
        /// Each logger field stays null until its property is first read, and nothing in this class
        /// resets it afterwards.
        /// </summary>
        private static Logger ourDefaultLogger;

        private static Logger ourLMGroupEventLogger;

        private static Logger ourLayoutActionLogger;

        private static Logger ourBodyPredictionUtilLogger;

        private static Logger ourSideAffixedPredictionUtilLogger;

        private static Logger ourConstraintedVertexPositioningLogger;

        /// <summary>
        /// Filled by AlgorithmKeerperLogger from CONSTRAINTED_VERTEX_POSITIONING.
        /// </summary>
        private static Logger ourAlgorithmKeerperLogger;

        private static Logger ourLabelHelperLogger;

        private static Logger ourVertexHelperLogger;

        private static Logger ourEdgeBodyCalculationLogger;

        private static Logger ourOrthogonalAttachLogger;

        /// <summary>
        /// Filled by LoopBodyLogger from DEFAULT_LOGGER.
        /// </summary>
        private static Logger ourLoopBodyCalculationLogger;

        private static Logger ourCascadeUpdateLogger;

        private static Logger ourRecursiveLayoutLogger;

        private static Logger ourUtilLogger;

        #region interface
        /// <summary>
        /// Creates a logger for EMPTY_STR through the registered LoggerCreator and sets its Level
        /// to 1. It assigns none of the static logger fields, so loggers cached earlier stay in
        /// place.
        /// </summary>
        public static void switchOff()
        {
            LoggerCreator creator =
                (LoggerCreator) LayoutAccess.ServiceManager.getImplementation(typeof (LoggerCreator));
            Logger defaultLogger =
                creator.createLogger(EMPTY_STR);
            defaultLogger.Level = 1;
        }

        /// <summary>
        /// Pattern shared by every logger property below: a null field triggers createAndInit with
        /// the property's name, and the created logger is kept for all later reads.
        /// </summary>
        public static Logger DefaultLogger
        {
            get
            {
                if (ourDefaultLogger == null)
                {
                    ourDefaultLogger = createAndInit(DEFAULT_LOGGER);
                }
                return ourDefaultLogger;
            }
        }

        public static Logger InteractiveLogger
        {
            get
            {
                if (ourLMGroupEventLogger == null)
                {
                    ourLMGroupEventLogger = createAndInit(INTERACTIVE);
                }
                return ourLMGroupEventLogger;
            }
        }

        public static Logger LayoutActionLogger
        {
            get
            {
                if (ourLayoutActionLogger == null)
                {
                    ourLayoutActionLogger = createAndInit(LM_LAYOUT_ACTION);
                }
                return ourLayoutActionLogger;
            }
        }

        public static Logger BodyPredictionUtilLogger
        {
            get
            {
                if (ourBodyPredictionUtilLogger == null)
                {
                    ourBodyPredictionUtilLogger = createAndInit(LM_BODY_PREDICTION_UTIL);
                }
                return ourBodyPredictionUtilLogger;
            }
        }

        public static Logger SideAffixedPredictionUtilLogger
        {
            get
            {
                if (ourSideAffixedPredictionUtilLogger == null)
                {
                    ourSideAffixedPredictionUtilLogger = createAndInit(LM_SAVERTEX_PREDICTION_UTIL);
                }
                return ourSideAffixedPredictionUtilLogger;
            }
        }

        /// <summary>
        /// Uses the same name as ConstraintedVertexPositioningLogger but its own field, so each of
        /// the two properties calls createAndInit once.
        /// </summary>
        public static Logger AlgorithmKeerperLogger
        {
            get
            {
                if (ourAlgorithmKeerperLogger == null)
                {
                    ourAlgorithmKeerperLogger = createAndInit(CONSTRAINTED_VERTEX_POSITIONING);
                }
                return ourAlgorithmKeerperLogger;
            }
        }

        public static Logger LabelHelperLogger
        {
            get
            {
                if (ourLabelHelperLogger == null)
                {
                    ourLabelHelperLogger = createAndInit(LABEL_HELPER);
                }
                return ourLabelHelperLogger;
            }
        }

        public static Logger VertexHelperLogger
        {
            get
            {
                if (ourVertexHelperLogger == null)
                {
                    ourVertexHelperLogger = createAndInit(VERTEX_HELPER);
                }
                return ourVertexHelperLogger;
            }
        }

        public static Logger EdgeBodyCalculationLogger
        {
            get
            {
                if (ourEdgeBodyCalculationLogger == null)
                {
                    ourEdgeBodyCalculationLogger = createAndInit(BODY_CALCULATION);
                }
                return ourEdgeBodyCalculationLogger;
            }
        }

        public static Logger OrthogonalAttachLogger
        {
            get
            {
                if (ourOrthogonalAttachLogger == null)
                {
                    ourOrthogonalAttachLogger = createAndInit(ORTHOGONAL);
                }
                return ourOrthogonalAttachLogger;
            }
        }

        /// <summary>
        /// Created from DEFAULT_LOGGER, the name DefaultLogger also uses, but cached in a separate
        /// field.
        /// </summary>
        public static Logger LoopBodyLogger
        {
            get
            {
                if (ourLoopBodyCalculationLogger == null)
                {
                    ourLoopBodyCalculationLogger = createAndInit(DEFAULT_LOGGER);
                }
                return ourLoopBodyCalculationLogger;
            }
        }

        public static Logger CascadeUpdateLogger
        {
            get
            {
                if (ourCascadeUpdateLogger == null)
                {
                    ourCascadeUpdateLogger = createAndInit(CASCADE_UPDATE);
                }
                return ourCascadeUpdateLogger;
            }
        }

        public static Logger RecursiveLayoutLogger
        {
            get
            {
                if (ourRecursiveLayoutLogger == null)
                {
                    ourRecursiveLayoutLogger = createAndInit(RESCSIVE_LAYOUT_LOGGER);
                }
                return ourRecursiveLayoutLogger;
            }
        }

        public static Logger ConstraintedVertexPositioningLogger
        {
            get
            {
                if (ourConstraintedVertexPositioningLogger == null)
                {
                    ourConstraintedVertexPositioningLogger = createAndInit(CONSTRAINTED_VERTEX_POSITIONING);
                }
                return ourConstraintedVertexPositioningLogger;
            }
        }

        /// <summary>
        /// LayoutUtilImpl logs its layoutGraph and weight-coefficient messages through this logger
        /// at level 0.
        /// </summary>
        public static Logger UtilLogger
        {
            get
            {
                if (ourUtilLogger == null)
                {
                    ourUtilLogger = createAndInit(UTIL_LOGGER);
                }
                return ourUtilLogger;
            }
        }

        /// <summary>
        /// Marker written at the start of a logged block; EndSymbol closes the block.
        /// </summary>
        public static string StartSimbol
        {
            get { return START_SYMBOL; }
        }

        public static string EndSymbol
        {
            get { return END_SYMBOL; }
        }

        public static string Points
        {
            get { return POINTS; }
        }

        public static string Separator
        {
            get { return SUPER_SEPARATOR; }
        }

        #endregion

        #region utility methods

        /// <summary>
        /// Returns null when the logger's Level is 4 or differs from the requested level, and a new
        /// buffer only on an exact match. Example: Level 0 with level 0 yields a buffer, while
        /// Level 2 with level 0 yields null.
        /// </summary>
        public static StringBuilder createBuffer(Logger logger, int level)
        {
            int currentLevel = logger.Level;
            if (currentLevel == 4 || currentLevel != level)
            {
                return null;
            }
            return new StringBuilder();
        }

        /// <summary>
        /// Accepts the null buffer that createBuffer returns for a mismatched level.
        /// </summary>
        public static void appendToBuffer(Object objectus, StringBuilder buffer)
        {
        }

        public static void appendToBuffer(Object object1, Object object2, StringBuilder buffer)
        {
        }

        /// <summary>
        /// Returns EMPTY_STR for any buffer, null included, so callers hand an empty string to
        /// Logger.log.
        /// </summary>
        public static String clearBuffer(StringBuilder buffer)
        {
            return EMPTY_STR;
        }

        #endregion

        #region helper methods
        public static void printTopOfStackTrace(String pre, int depth, StringBuilder log)
        {
        }

        /// <summary>
        /// Forwards to the private overload with startFrom 0, which is the first element of trace.
        /// </summary>
        public static void printTopOfStackTrace(String pre, Object[] trace, int depth, StringBuilder log)
        {
            printTopOfStackTrace(pre, trace, 0, depth, log);
        }

        private static void printTopOfStackTrace(String pre, Object[] trace, int startFrom, int depth, StringBuilder log)
        {
        }

        /// <summary>
        /// Looks up LoggerCreator by type in the service manager on every call. The cast throws
        /// InvalidCastException if the registered implementation is not a LoggerCreator.
        /// </summary>
        private static Logger createAndInit(String name)
        {
            LoggerCreator creator =
                (LoggerCreator) LayoutAccess.ServiceManager.getImplementation(typeof (LoggerCreator));
            return creator.createLogger(name);
        }

        /// <summary>
        /// Protected, so the abstract class can still be subclassed. Every member is static, so no
        /// instance is needed to use any of them.
        /// </summary>
        protected LoggingCenter() { }
        #endregion
    }
}
