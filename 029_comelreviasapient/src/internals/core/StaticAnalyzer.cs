/*
 * Process-wide entry point that owns the PluginManager, routes log messages, answers extension and
 * inspector queries, and runs analyzers. init must be called before shutdown; before init, the
 * query methods return null or empty arrays. run groups the requested analyzers by the run class
 * of their inspector and makes one executable inspector call per run class. Logging goes to the
 * ILog object once the Log property has been read at least once, and to ErrorLog before that.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.elrevia.sapient.core;
using com.elrevia.sapient.util;
using com.elrevia.sapient.internals.dataflow.known;

namespace com.elrevia.sapient.internals.core
{
    public class StaticAnalyzer:IStaticAnalyzer
    {
		/// <summary>
		/// Single shared instance, created lazily under a lock on the type.
		/// </summary>
		private static StaticAnalyzer instance;
        private PluginManager pluginManager;

        private com.elrevia.sapient.internals.dataflow.known.KnownInfoLoader knownInfoLoader;
        /// <summary>
        /// Created on first read if init has not created it already; init always replaces it with a
        /// new loader.
        /// </summary>
        public KnownInfoLoader KnownInfoLoader
        {
            get
            {
                if (knownInfoLoader == null)
                {
                    knownInfoLoader = new KnownInfoLoader();
                }

                return knownInfoLoader;
            }
        }

        public static StaticAnalyzer Instance
        {
            get
            {
                lock (typeof(StaticAnalyzer))
                {
                    if (instance == null)
                    {
                        instance = new StaticAnalyzer();
                    }
                    return instance;
                }
            }

        }
        
        private ILog myLog;
        /// <summary>
        /// Reading this property creates the log; until then log() falls back to ErrorLog.
        /// </summary>
        public ILog Log
        {
            get
            {
                if (myLog == null)
                {
                    myLog = new Log();
                }
                return myLog;
            }
        }

        /**
         * Refers to the jobControl of the last called "run", if it is still running.
         */
        private JobControl lastJobControl = null;

        public JobControl JobControl
        {
            get
            {
                return lastJobControl;
            }
        }
        
        private StaticAnalyzer()
        {
        }
        /// <summary>
        /// Builds a new plugin manager from the given paths and returns whether its init succeeded.
        /// </summary>
        public System.Boolean init(System.String[] pluginPath, System.String[] propResNames, PluginLoader[] loaders)
        {
            knownInfoLoader = new KnownInfoLoader();
            pluginManager = new PluginManager(pluginPath, propResNames, loaders);
            return pluginManager.init();
        }
        public void  shutdown()
        {
            pluginManager.shutdown();
        }
        public void  log(int severity, System.String msg, System.Object[] values)
        {
            log(severity, msg, values, null);
        }
        /// <summary>
        /// Resolves msg as a message key through Messages. Without an ILog object, only severities
        /// 1, 2 and 3 are written to ErrorLog, with their levels remapped: 3 to 1, 1 to 3, and 2 to
        /// 4. Any other severity is dropped.
        /// </summary>
        public void  log(System.Int32 severity, System.String msg, System.Object[] values, System.Exception e)
        {
            // if there's a log, log the message there
            if (myLog != null)
            {
                this.myLog.log(new Message(severity, Messages.getString(msg), values, e));
            }
            else
            {
                if (severity == 3 || severity == 1 || severity == 2)
                {
                    Message mes = new Message(severity, Messages.getString(msg), values, e);
                    // The message is formatted into plain text here, because ErrorLog takes a
                    // string rather than a Message.
                    System.String s = mes.getMessage(new com.elrevia.sapient.core.misc.template.SimpleTemplateFormatter());
                    switch (severity)
                    {
                        case 3:
                            ErrorLog.log(1, s);
                            break;

                        case 1:
                            ErrorLog.log(3, s);
                            break;

                        case 2:
                            ErrorLog.log(4, s);
                            break;

                    }
                }
            }
        }
        public IExtensionDescriptor getExtension(System.String name)
        {
            return pluginManager != null ? pluginManager.getExtension(name) : null;
        }
        public IExtensionDescriptor[] Extensions
        {
            get
            {
                return pluginManager != null ? pluginManager.Extensions : new IExtensionDescriptor[0];
            }

        }
        /**
         * Returns all runnable code inspectors found in the plugins.
         */
        public ICodeInspectorDescriptor[] getCodeInspectors()
        {
            return pluginManager != null ? pluginManager.CodeInspectors : new ICodeInspectorDescriptor[0];
        }
        public com.elrevia.sapient.core.ICodeInspectorDescriptor getCodeInspector(System.String id)
        {
            return pluginManager != null ? pluginManager.getCodeInspector(id) : null;
        }

        /**
         * Returns all code inspectors with the specified category.
         */
        public ICodeInspectorDescriptor[] getCodeInspectors(String category)
        {
            List<ICodeInspectorDescriptor> codeInspectors = new List<ICodeInspectorDescriptor>();
            ICodeInspectorDescriptor[] cis = getCodeInspectors();
            for (int i = 0; i < cis.Length; i++)
            {
                // category must not be null, because Equals is called on it.
                if (category.Equals(cis[i].Category))
                {
                    codeInspectors.Add(cis[i]);
                }
            }
            return codeInspectors.ToArray();
        }

        /**
         * Runs the specified analyzers on the project.
         * @param jobControl	A job control. This parameter can be null, so consider
         * 						this value while coding a static analyzer.
         */
        public void run(IProject project, IAnalyzerDescriptor[] analyzers, JobControl jobControl, String platform)
        {
            // Published so JobControl can return the current job during the run; the finally block
            // clears it even if a run throws.
            lastJobControl = jobControl;
            try
            {
                Hashtable argumentsForExecutableByRunclass = new Hashtable();
                Hashtable runClasses = new Hashtable();
                
                // forall analyzers
                for (int i = 0; i < analyzers.Length; i++)
                {
                    IAnalyzerDescriptor analyzer = analyzers[i];
                    // Every analyzer's inspector is cast to CodeInspector to read its run class.
                    CodeInspector inspector = (CodeInspector) ((IAnalyzerDescriptor) analyzer).Inspector;
                    System.String runClass = inspector.RunClass;
                    ArrayList argsForRunclass = (ArrayList) runClasses[runClass];
                    if (argsForRunclass == null)
                    {
                        // The first inspector seen for a run class is the one that creates the
                        // executable; later analyzers with the same run class are only added to
                        // that inspector's batch.
                        argumentsForExecutableByRunclass[runClass] = inspector;
                        argsForRunclass = new ArrayList();
                        runClasses[runClass] = argsForRunclass;
                    }
                    argsForRunclass.Add(analyzer);
                }

                // Cancellation is checked once, after grouping and before any inspector is
                // started.
                if (jobControl != null && jobControl.Canceled)
                {
                    return;
                }

                int numRuns = argumentsForExecutableByRunclass.Count;
                // With several run classes the scale is divided among them, for example 4 run
                // classes give 0.25 here.
                if (numRuns > 1 && jobControl != null)
                {
                    // not perfect, but the outcome would be "off" anyway - maybe consider
                    // scaling up as analyzers are done...
                    jobControl.Scale = 1.0 / numRuns;
                }

                // Hashtable enumeration order is not defined, so run classes may execute in any
                // order.
                foreach (DictionaryEntry iEntry in argumentsForExecutableByRunclass)
                {
                    String runClass = (String)iEntry.Key;
                    ICodeInspectorDescriptor descriptor = (ICodeInspectorDescriptor)iEntry.Value;
                    // When createExecutableCodeInspector returns null, that run class and all of
                    // its analyzers are skipped without a message.
                    ICodeInspector inspectaur = descriptor.createExecutableCodeInspector();
                    if (inspectaur != null)
                    {
                        ArrayList argsForRunclass = (ArrayList)runClasses[runClass];
                        // A failure in one run class is printed as a stack trace and logged to the
                        // project, and the remaining run classes still run.
                        try
                        {
                            inspectaur.run(project, (IAnalyzerDescriptor[])argsForRunclass.ToArray(typeof(IAnalyzerDescriptor)), jobControl, platform);
                        }
                        catch (System.Exception except)
                        {
                            if (except is com.elrevia.sapient.util.Util.NetException)
                                com.elrevia.sapient.util.SupportClass.InvokeMethodAsVirtual(except, "printStackTrace", new System.Object[] { });
                            else
                                com.elrevia.sapient.util.SupportClass.WriteStackTrace(except, System.Console.Error);
                            project.Log.log(new Message(3, except.Message, null, except));
                        }
                    }
                }

                // Sets the scale to the run count after all runs, for example 4 after four runs,
                // where the earlier step set 0.25.
                if (numRuns > 1 && jobControl != null)
                {
                    // scale to the proper amount
                    jobControl.Scale = numRuns;
                }
            }
            finally
            {
                // make sure we don't accidentally cancel the ide!
                lastJobControl = null;
            }
        }
    }
}
