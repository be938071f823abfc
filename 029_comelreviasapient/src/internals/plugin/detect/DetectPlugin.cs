/*
 * Runs metric-based detection strategies over a project using the Metric code inspector. Each
 * analyzer's expression is compiled, and its metrics are resolved and added as columns to one of
 * three shared MeasureTables (package, class, method) chosen by kind. Each table is then measured
 * once, every compiled strategy is executed against its table, and its selected rows are collected
 * as ProblemInfo. The problems are sorted by compilation unit and logged as DetectMessages. An
 * analyzer that fails to compile or resolve is logged as fatal and skipped; a measurement failure
 * stops the remaining steps but still restores the job scale and the reference cache.
 */
using System;
using System.Resources;
using System.Collections;

using ICodeInspector = com.elrevia.sapient.core.ICodeInspector;
using ILog = com.elrevia.sapient.core.ILog;
using IMessage = com.elrevia.sapient.core.IMessage;
using IProject = com.elrevia.sapient.core.IProject;
using ITemplateFormatter = com.elrevia.sapient.core.ITemplateFormatter;
using IAnalyzerRegistry = com.elrevia.sapient.core.IAnalyzerRegistry;
using IAnalyzerDescriptor = com.elrevia.sapient.core.IAnalyzerDescriptor;
using IParameterRegistry = com.elrevia.sapient.core.IParameterRegistry;
using IMetricPlugin = com.elrevia.sapient.core.metric.IMetricPlugin;
using MetricPlugin = com.elrevia.sapient.metric.impl.MetricPlugin;
using com.elrevia.sapient.core.plugin.audit;
using Util = com.elrevia.sapient.util.Util;
using ErrorLog = com.elrevia.sapient.util.ErrorLog;
using com.elrevia.sapient.core;
using SystemProperties = System.Collections.Specialized.NameValueCollection;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.internals.plugin.detect
{
    public class DetectPlugin : com.elrevia.sapient.core.ICodeInspector
    {
        /// <summary>
        /// Orders problems by the qualified name of their element's compilation unit using ordinal
        /// comparison, with null elements, units or names first. Problems in the same unit compare
        /// equal, and Array.Sort does not keep their incoming order.
        /// </summary>
        private class AptDeclarationComparator : System.Collections.IComparer
        {
            public int Compare(System.Object o1, System.Object o2)
            {
                com.elrevia.sapient.apt.AptDeclaration d1 = ((com.elrevia.sapient.internals.plugin.detect.ProblemInfo)o1).Element;
                com.elrevia.sapient.apt.AptDeclaration d2 = ((com.elrevia.sapient.internals.plugin.detect.ProblemInfo)o2).Element;
                // Reference checks come first, so identical or both-null values are equal before
                // any property is read.
                if (d1 == d2)
                    return (0);
                if (d1 == null)
                    return (-1);
                if (d2 == null)
                    return (1);
                com.elrevia.sapient.apt.AptCompilationUnit u1 = d1.CompilationUnit;
                com.elrevia.sapient.apt.AptCompilationUnit u2 = d2.CompilationUnit;
                if (u1 == u2)
                    return (0);
                if (u1 == null)
                    return (-1);
                if (u2 == null)
                    return (1);
                System.String name1 = u1.QualifiedName;
                System.String name2 = u2.QualifiedName;
                if (name1 == name2)
                    return (0);
                if (name1 == null)
                    return (-1);
                if (name2 == null)
                    return (1);
                return((System.String.CompareOrdinal(name1, name2)));
            }
        }
        private const System.String BUNDLE_NAME = "Sapient.detect.DetectPluginMessages";
        /// <summary>
        /// A kind ordinal meaning "take the kind from the first metric"; getAnalyzerKind also
        /// returns it when an analyzer has no "kind" parameter.
        /// </summary>
        private const int DEFAULT_KIND = 0;
        //used for diferent math metrics
        private MeasureTable packageTable;
        /// <summary>
        /// These tables are created anew by each run and shared by every analyzer of that kind, so
        /// their columns accumulate across analyzers.
        /// </summary>
        private MeasureTable classTable;
        private MeasureTable methodTable;
        
        public static com.elrevia.sapient.util.PropertyLoader ResourceBundle
        {
            get
            {
                // Created lazily on first access and cached in the static field.
                if (propertyLoader == null)
                    propertyLoader = new com.elrevia.sapient.util.PropertyLoader(new com.elrevia.sapient.internals.plugin.detect.Context(null), BUNDLE_NAME);
                return propertyLoader;
            }
        }
        public static com.elrevia.sapient.util.PluginLoader ClassLoader
        {
            get
            {
                return myClassLoader;
            }
        }
        private static com.elrevia.sapient.util.PropertyLoader propertyLoader = null;
        private static readonly com.elrevia.sapient.util.PluginLoader myClassLoader = ClassLoader;
        
        /// <summary>
        /// The value is accepted and ignored; settings are read from each analyzer descriptor
        /// instead.
        /// </summary>
        public com.elrevia.sapient.core.IParameterRegistry Parameters
        {
        	set
            {
            }
        }
        
        public void  configureRegistry(com.elrevia.sapient.core.IAnalyzerRegistry registry)
        {
        }
        public void run(IProject project, IAnalyzerDescriptor[] analyzers, JobControl jobControl, System.String platformId)
        {
		    com.elrevia.sapient.core.ILog log = project.Log;
		    IStaticAnalyzer analyzer = com.elrevia.sapient.core.misc.Factory.Analyzer;
		    IMetricPlugin metricPlugin =  null;
		    DetectTemplateFormatter templateFormatter = new DetectTemplateFormatter(project.ProjectLanguage);
            ICodeInspectorDescriptor descriptor = analyzer.getCodeInspector("Metric");
            // Without the Metric inspector nothing is measured or reported, and the absence is
            // only logged in debug mode.
            if (descriptor == null)
            {
                if (ErrorLog.debug)
                    ErrorLog.log(1, ResourceBundle.getString("DetectPlugin.1"));
            }
            else
            {
                metricPlugin = (IMetricPlugin) descriptor.createExecutableCodeInspector();
                // A null plugin ends the run without any log entry.
                if (metricPlugin == null)
                    return;
		        
		        // Indexed like analyzers; a slot stays null when its analyzer fails to compile or
		        // resolve, and null slots are skipped when the strategies are executed.
		        Compiler[] strategies = new Compiler[analyzers.Length];

                // cria uma nova tabela para execução da medição
                // a tabela terá como colunas as métricas que o plugin vai medir

                packageTable = new MeasureTable(metricPlugin, com.elrevia.sapient.core.metric.IMetric_Fields.PACKAGE);
                classTable = new MeasureTable(metricPlugin, com.elrevia.sapient.core.metric.IMetric_Fields.CLASS);
                methodTable = new MeasureTable(metricPlugin, com.elrevia.sapient.core.metric.IMetric_Fields.METHOD);
                
                for (int i = 0; i < analyzers.Length; ++i)
                {
                    IAnalyzerDescriptor analyzerDesc = analyzers[i];
                    try
                    {
                        Compiler strategy = new Compiler(analyzerDesc);
                        // getTable throws MeasureException when a metric id cannot be resolved or
                        // the metrics differ in kind, so the strategy is stored only after its
                        // table was found.
                        MeasureTable table = getTable(metricPlugin, descriptor.Registry, strategy.Metrics, getAnalyzerKind(analyzerDesc));
                        
                        strategy.Table = table;
                        strategies[i] = strategy;
                    }
                    catch (CompilerException e)
                    {
                        // Logging per analyzer lets the loop go on with the remaining analyzers.
                        log.log(com.elrevia.sapient.core.IMessage_Fields.FATAL, analyzerDesc.Name + ": " + e.Message);
                    }
                    catch (MeasureException e)
                    {
                        log.log(com.elrevia.sapient.core.IMessage_Fields.FATAL, analyzerDesc.Name + ": " + e.Message);
                    }
                }

			    // All tables are measured in package, class, method order before any strategy
			    // runs, because execute works on values the tables already hold. The job scale is
			    // lowered for this phase and set back to 3.0 in finally whether or not measuring
			    // fails.
			    try
				{
					// initialize estimated job time
					if (jobControl != null) jobControl.Scale =  3.0 / 9.0;

					// für den Cacheversuch
					if (metricPlugin is MetricPlugin) 
						((MetricPlugin)metricPlugin).initReferenceCache();

					// TIME
					long totalTime = 0;
					long startTime = 0;
					// Timing is gathered only when ErrorLog.timering is set; startTime moves to
					// each phase's end, so each log line reports a single phase and totalTime
					// their sum.
					if (ErrorLog.timering)
						startTime = Util.nanoTime();
					// END TIME
				
					packageTable.runMetrics(project, jobControl);
					
					// TIME
					if (ErrorLog.timering)
					{
						long endTime = Util.nanoTime();
						totalTime += endTime - startTime;
						ErrorLog.log(3, Util.nanoToString(endTime-startTime) + "\t" + "Detect Package");
						startTime = endTime;
					}
					// END TIME

					classTable.runMetrics(project, jobControl);

					// TIME
					if (ErrorLog.timering)
					{
						long endTime = Util.nanoTime();
						totalTime += endTime - startTime;
						ErrorLog.log(3, Util.nanoToString(endTime-startTime) + "\t" + "Detect Class");
						startTime = endTime;
					}
					// END TIME

					methodTable.runMetrics(project, jobControl);

					// TIME
					if (ErrorLog.timering)
					{
						long endTime = Util.nanoTime();
						totalTime += endTime - startTime;
						ErrorLog.log(3, Util.nanoToString(endTime-startTime) + "\t" + "Detect Method");

						ErrorLog.log(3, "===Detect===");
						ErrorLog.log(3, strategies.Length + "\t" + "Count");
						startTime = endTime;
					}

					// END TIME

					// Execute the strategies
					if (log.isXML())
					    log.log(com.elrevia.sapient.core.IMessage_Fields.DEBUG, "<audit>");
		            // Problems from all strategies are gathered before sorting, so the log is
		            // grouped by compilation unit rather than by analyzer.
		            System.Collections.ArrayList list = new System.Collections.ArrayList();
		            
		            for (int i = 0; i < strategies.Length; ++i)
		            {
		                if (strategies[i] != null)
		                {
		                    strategies[i].execute();
		                    
		                    // getProblems pops the top of each row's stack, so it must follow this
		                    // strategy's execute before the next strategy pushes onto the same
		                    // shared table.
		                    ProblemInfo[] info = strategies[i].Table.getProblems(strategies[i]);
		                    for (int j = 0; j < info.Length; ++j)
		                        list.Add(info[j]);
		                    
		                    // TIME
						    if (ErrorLog.timering)
						    {
							    long endTime = Util.nanoTime();
							    totalTime += endTime - startTime;
							    ErrorLog.log(3, Util.nanoToString(endTime-startTime) + "\t" + strategies[i].Analyzer.Id);
							    startTime = endTime;
						    }
						    // END TIME
		                }
		            }
		            sortMessages(list, templateFormatter, log);
		            
				        // TIME
					if (ErrorLog.timering)
					{
						long endTime = Util.nanoTime();
						totalTime += endTime - startTime;
						ErrorLog.log(3, Util.nanoToString(endTime-startTime) + "\t" + "Sort detect messages");
						ErrorLog.log(3, Util.nanoToString(totalTime) + "\t" + "All");
					}
					// END TIME

					if (log.isXML())
						log.log(com.elrevia.sapient.core.IMessage_Fields.DEBUG, "</audit>");
				}
				catch (MeasureException e)
				{
					// exceptions de tablela de medição que ocorrem no medir ou executar o codigo devem
					// abortar o plugin mas não as outras heurísticas
                    log.log(new com.elrevia.sapient.core.Message(IMessage_Fields.FATAL, e.Message, null));
				}
				finally
				{
					// reset estimated job time
					if(jobControl != null) jobControl.Scale = 3.0;

					// für den Cacheversuch
					if (metricPlugin is MetricPlugin) 
						((MetricPlugin)metricPlugin).clearReferenceCache();

				}
		    }
        }
		
        /// <summary>
        /// Sorts the collected problems with AptDeclarationComparator and logs one DetectMessage
        /// per problem, attaching its metric results as the "MetricResults" property.
        /// </summary>
        private static void sortMessages(System.Collections.ArrayList list, com.elrevia.sapient.core.ITemplateFormatter templateFormatter, com.elrevia.sapient.core.ILog log)
        {
            com.elrevia.sapient.internals.plugin.detect.ProblemInfo[] elements = new com.elrevia.sapient.internals.plugin.detect.ProblemInfo[list.Count];
            elements = (com.elrevia.sapient.internals.plugin.detect.ProblemInfo[]) list.ToArray(typeof(com.elrevia.sapient.internals.plugin.detect.ProblemInfo));
            System.Array.Sort(elements, new AptDeclarationComparator());
            for (int i = 0; i < elements.Length; ++i)
            {
                com.elrevia.sapient.core.plugin.audit.IAuditMessage msg = new DetectMessage(templateFormatter, elements[i]);
                msg.setProperty("MetricResults", elements[i].Results);
                log.log(msg);
            }
        }

        /// <summary>
        /// Returns the ordinal of the analyzer's "kind" enum parameter, or DEFAULT_KIND when it has
        /// none.
        /// </summary>
        private static int getAnalyzerKind(com.elrevia.sapient.core.IAnalyzerDescriptor desc)
        {
        	com.elrevia.sapient.core.IEnumParameter param = (com.elrevia.sapient.core.IEnumParameter) desc.ParameterRegistry.getParameter("kind", com.elrevia.sapient.core.IParameter_Fields.ENUM);
        	
            if (param != null)
                return param.OrdinalValue;
            return DEFAULT_KIND;
        }

        /// <summary>
        /// Resolves each metric id through the registry to a metric of the plugin and requires all
        /// of them to share one Kind. It picks the package, class or method table from the analyzer
        /// kind, or from the first metric's kind for DEFAULT_KIND. Every metric is then appended as
        /// a column, even when an earlier analyzer already added the same one; lookups by id then
        /// find the first such column.
        /// </summary>
        private MeasureTable getTable(com.elrevia.sapient.core.metric.IMetricPlugin plugin, com.elrevia.sapient.core.IAnalyzerRegistry registry, System.String[] metricIds, int analyzerKind)
        {
            com.elrevia.sapient.core.metric.IMetric[] metrics = new com.elrevia.sapient.core.metric.IMetric[metricIds.Length];
            com.elrevia.sapient.core.IAnalyzerDescriptor[] descs = new com.elrevia.sapient.core.IAnalyzerDescriptor[metricIds.Length];
            
            for (int i = 0; i < metricIds.Length; ++i)
            {
                com.elrevia.sapient.core.metric.IMetric metric =  null;
                System.String id = metricIds[i];
                com.elrevia.sapient.core.IAnalyzerDescriptor desc = registry.getDescriptor(id);
                if (desc != null)
                {
                    metric = plugin.getMetric(desc);
                }
                if (metric != null)
                {
                    metrics[i] = metric;
                    descs[i] = desc;
                }
                else
                {
                    // An id with no descriptor, or with no metric for its descriptor, aborts this
                    // analyzer with MeasureException.
                    throw new MeasureException(ResourceBundle.getString("DetectPlugin._not_found_9", id));
                }
            }
            // Neighbours are compared, so a single mismatch anywhere in the list rejects the whole
            // set.
            for (int i = 0; i < metrics.Length - 1; ++i)
                if (!(metrics[i].Kind == metrics[i + 1].Kind))
                    throw new MeasureException(ResourceBundle.getString("DetectPlugin.metrics_are_not_compatible_10"));

        	MeasureTable table =  null;
            // For example, an analyzer kind of DEFAULT_KIND with metrics of kind CLASS selects
            // classTable.
            switch (analyzerKind == DEFAULT_KIND ? metrics[0].Kind : analyzerKind)
            {
                

                case com.elrevia.sapient.core.metric.IMetric_Fields.PACKAGE: 
                    table = packageTable;
                    break;
                
                case com.elrevia.sapient.core.metric.IMetric_Fields.CLASS: 
                    table = classTable;
                    break;
                
                case com.elrevia.sapient.core.metric.IMetric_Fields.METHOD: 
                    table = methodTable;
                    break;
                
            }

        	for (int i = 0; i < metrics.Length; ++i)
        		table.addMetric(metrics[i], descs[i]);

            return table;
        }
        public void  pushContext(com.elrevia.sapient.apt.AptVisitorContext ctx)
        {
        }
    }
}
