/*
 * Runs a set of metrics over a project: it builds a tree of MetricSurvey nodes over the project's
 * declarations, gives every metric a reference cache and the root node as top scope, lets the tree
 * measure itself, and writes the results to the project log as XML or as one message per result.
 * Control flows from run through measure(descriptors) to measure(metrics), which calls
 * createSurvey before surveying. configureRegistry separately gives each analyzer descriptor an
 * Aggregation enum parameter. Timing data goes into a table shared with MetricSurvey when
 * ErrorLog.timering is set.
 */
namespace com.elrevia.sapient.metric.impl {
	using PropertyLoader = com.elrevia.sapient.util.PropertyLoader;
	using JobControl = com.elrevia.sapient.core.JobControl;
	using IExtension = com.elrevia.sapient.core.IExtension;
	using ICodeInspector = com.elrevia.sapient.core.ICodeInspector;
	using ILog = com.elrevia.sapient.core.ILog;
	using Message = com.elrevia.sapient.core.Message;
	using StaticAnalyzer = com.elrevia.sapient.internals.core.StaticAnalyzer;
	using IAnalyzerCategory = com.elrevia.sapient.core.IAnalyzerCategory;
	using IAnalyzerDescriptor = com.elrevia.sapient.core.IAnalyzerDescriptor;
	using IAnalyzerRegistry = com.elrevia.sapient.core.IAnalyzerRegistry;
	using ParameterFactory = com.elrevia.sapient.core.misc.ParameterFactory;
	using IMetricPlugin = com.elrevia.sapient.core.metric.IMetricPlugin;
	using IReferenceCache = com.elrevia.sapient.core.metric.IReferenceCache;
	using Metric = com.elrevia.sapient.core.metric.Metric;
	using IMetric = com.elrevia.sapient.core.metric.IMetric;
	using IMetricResult = com.elrevia.sapient.core.metric.IMetricResult;
	using IMetricSurvey = com.elrevia.sapient.core.metric.IMetricSurvey;
	using IParameterRegistry = com.elrevia.sapient.core.IParameterRegistry;
	using IProject = com.elrevia.sapient.core.IProject;
	using ReferenceCache = com.elrevia.sapient.metric.plugin.ReferenceCache;
	using AptClass = com.elrevia.sapient.apt.AptClass;
	using AptCompilationUnit = com.elrevia.sapient.apt.AptCompilationUnit;
	using AptDeclaration = com.elrevia.sapient.apt.AptDeclaration;
	using AptMethod = com.elrevia.sapient.apt.AptMethod;
	using AptModel = com.elrevia.sapient.apt.AptModel;
	using AptObject = com.elrevia.sapient.apt.AptObject;
	using AptPackage = com.elrevia.sapient.apt.AptPackage;
	using AptVariable = com.elrevia.sapient.apt.AptVariable;
	using AptVisitorContext = com.elrevia.sapient.apt.AptVisitorContext;
	using ErrorLog = com.elrevia.sapient.util.ErrorLog;
	using Util = com.elrevia.sapient.util.Util;
	using System;
	using System.Collections;
	
	public class MetricPlugin : IMetricPlugin, ICodeInspector, IExtension {
		
		private const string BUNDLE_NAME = "Sapient.metric.MetricPluginMessages";
		
		/// <summary>
		/// Kind code of the project object; addWithParents creates no survey node for a parent of
		/// this kind.
		/// </summary>
		private const int KIND_PROJECT = 1;
		
		private const int KIND_PACKAGE = 300;
		
		/// <summary>
		/// Compilation units in this language are passed over entirely by createSurvey.
		/// </summary>
		private const int LANGUAGE_UML = 32;
		
		/// <summary>
		/// Parameter type code used to ask whether Aggregation already exists as an enum parameter.
		/// </summary>
		private const int PARAM_ENUM = 4;
		
		private const int LOG_INFO = 0;
		
		private const int LOG_DEBUG = 3;
		
		private const int MESSAGE_WARNING = 3;
		
		private static PropertyLoader propertyLoader;
		
		/// <summary>
		/// Created on first use. The MetricResult built with null arguments can be constructed
		/// because its constructor only stores them and marks the result void.
		/// </summary>
		public static PropertyLoader ResourceBundle {
			get {
				if (propertyLoader == null) {
					propertyLoader = new com.elrevia.sapient.util.PropertyLoader(new MetricResult(null, null, null), BUNDLE_NAME);
				}
				return propertyLoader;
			}
			
		}
		
		private ILog myLog;
		
		/// <summary>
		/// Metrics keyed by descriptor Id, filled only by the public getMetric;
		/// measure(descriptors) builds its own instances instead of using this table.
		/// </summary>
		private Hashtable myMetrics = new Hashtable();
		
		/// <summary>
		/// Cache reused across measure calls while myGlobalReferenceCache is true;
		/// clearReferenceCache resets both fields.
		/// </summary>
		private IReferenceCache myReferenceCache;
		
		private bool myGlobalReferenceCache = false;
		
		/// <summary>
		/// Keyed by metric or other object. createSurvey replaces it with a new table for each
		/// survey when timing is on, and MetricSurvey writes into it through its static Timering
		/// setter.
		/// </summary>
		private Hashtable myPluginTimering = new Hashtable();
		
		public IParameterRegistry Parameters {
			set {
			}
			
		}
		
		/// <summary>
		/// Returns the stored metric for this descriptor Id and creates one without a log on a
		/// miss; a failed creation returns null and is not stored, so the next call tries again.
		/// </summary>
		public IMetric getMetric(IAnalyzerDescriptor descriptor) {
			IMetric metric = (IMetric) myMetrics[descriptor.Id];
			if (metric == null) {
				metric = getMetric(null, descriptor);
				if (metric != null) {
					myMetrics[descriptor.Id] = metric;
				}
			}
			return metric;
		}
		
		public IMetricSurvey measure(IProject project, IAnalyzerDescriptor[] analyzers, JobControl jobControl) {
			// Each descriptor gets a new instance from the private factory, so a failed creation
			// is logged to the project log and leaves a null entry in the array.
			Metric[] metrics = new Metric[analyzers.Length];
			for (int i = 0; i < analyzers.Length; i ++) {
				metrics[i] = getMetric(project.Log, analyzers[i]);
			}
			try {
				return measure(project, metrics, jobControl);
			}
			finally {
				// Runs even when measuring throws, so a cache created after initReferenceCache
				// lives only for this one call; only direct calls to measure(project, metrics,
				// ...) can share it.
				clearReferenceCache();
			}
		}
		
		public void clearReferenceCache() {
			// Sharing stays off until initReferenceCache is called again.
			myReferenceCache = null;
			myGlobalReferenceCache = false;
		}
		
		public void initReferenceCache() {
			// Only turns sharing on; the next measure call builds the cache itself.
			myGlobalReferenceCache = true;
		}
		
		public IMetricSurvey measure(IProject project, IMetric[] metrics, JobControl jobControl) {
			// createSurvey both builds the tree and counts its entries; that count n drives the
			// progress scale set below.
			IMetricSurvey survey = createSurvey(project, jobControl);
			if (metrics.Length > 0 && survey.numClasses() > 0) {
				// The scale is 1/(2n), e.g. 0.01 for 50 counted entries; MetricSurvey.survey calls
				// update(1) once per class node.
				jobControl.Scale = 1.0 / (2 * survey.numClasses());
			} else {
				// With no metrics or nothing counted, progress is reported as complete at once,
				// but the survey below still runs.
				jobControl.update(1.0);
			}
			
			IReferenceCache cache;
			// With sharing on, one cache is built on first need over the project declarations and
			// then reused; otherwise this call gets its own cache.
			if (myGlobalReferenceCache) {
				if (myReferenceCache == null) {
					myReferenceCache = new ReferenceCache(project.Declarations, jobControl);
				}
				cache = myReferenceCache;
			} else {
				cache = new ReferenceCache(project.Declarations, jobControl);
			}
			for (int i = 0; i < metrics.Length; i ++) {
				// Only Metric instances receive the cache and the root survey as top scope; other
				// IMetric implementations are surveyed without them.
				if (metrics[i] is Metric) {
					((Metric) metrics[i]).setReferenceCache(cache);
					((Metric) metrics[i]).setTopScope(survey);
				}
			}
			
			// survey the code model
			survey.survey(metrics, jobControl);
			
			if (metrics.Length > 0 && survey.numClasses() > 0) {
				// Once surveying is done, the scale is set to 2n, e.g. 100 for 50 counted entries.
				jobControl.Scale = 2 * survey.numClasses();
			}
			
			if (ErrorLog.timering) {
				printTimering();
			}
			
			return survey;
		}
		
		private void  printTimering() {
			// Sorted by name: metrics by descriptor Id, other keys by type name, so two entries
			// with the same name overwrite each other.
			SortedList list = new SortedList();
			// Counts metric keys only, while the total printed at the end sums every listed entry.
			int count = 0;
			foreach (DictionaryEntry entry in myPluginTimering) {
				Object key = entry.Key;
				if (key is IMetric) {
					count ++;
					list [((IMetric) key).getDescriptor().Id] = entry.Value;
				} else {
					list [key.GetType().FullName] = entry.Value;
				}
			}
			long sum = 0;
			ErrorLog.log(LOG_DEBUG, "===Metric===");
			ErrorLog.log(LOG_DEBUG, count + "\tCount");
			foreach (DictionaryEntry entry in list) {
				String analyzer = (String) entry.Key;
				// Each value is the sum of time differences written by MetricSurvey.add, formatted
				// by Util.nanoToString.
				long stop = (long) entry.Value;
				sum += stop;
				ErrorLog.log(LOG_DEBUG, Util.nanoToString(stop) + "\t" + analyzer);
			}
			ErrorLog.log(LOG_DEBUG, Util.nanoToString(sum) + "\tAll");
		}
		
		private IMetricSurvey createSurvey(IProject project, JobControl jobControl) {
			// surveyMap starts with this root node under the model object; addWithParents attaches
			// each new branch to the first node it finds already mapped for a parent.
			MetricSurvey survey = new MetricSurvey(project.Model);
			if (ErrorLog.timering) {
				// A fresh table for each survey, handed to MetricSurvey's static field so that
				// every node writes into it.
				myPluginTimering = new Hashtable();
				MetricSurvey.Timering = myPluginTimering;
			}
			int numClasses = 0;
			
			// index all classes and their parents
			jobControl.update(0);
			// update(0) is called before each cancellation check here and in the loops below; a
			// cancel leaves the tree partial, and the count covers only what was added.
			if (!jobControl.Canceled) {
				IDictionary surveyMap = new Hashtable();
				surveyMap[project.Model] = survey;
				AptDeclaration[] roots = project.Declarations;
				for (int i = 0; i < roots.Length; i ++) {
					jobControl.update(0);
					if (jobControl.Canceled) {
						break;
					}
					// Non-UML compilation units contribute their top-level members. Variables
					// among the roots are ignored, and any other root is added whole, together
					// with its parents.
					if (roots[i] is AptCompilationUnit && ((AptCompilationUnit) roots[i]).Language != LANGUAGE_UML) {
						AptCompilationUnit cu = (AptCompilationUnit) roots[i];
						String task = ResourceBundle.getString("task.Prepare");
						jobControl.subTask(task + " " + cu.Name);
						AptDeclaration[] members = cu.getMembers();
						
						// first adding classes
						for (int m = 0; m < members.Length; m ++) {
							jobControl.update(0);
							if (jobControl.Canceled) {
								break;
							}
							if (members[m] is AptClass) {
								// Each class adds 1 plus whatever addChildren counts beneath it.
								numClasses += addWithParents(surveyMap, members[m], jobControl);
							}
						}
						
						// then adding methods, because referring from its dependencies requires
						// the containing class to exists
						for (int m = 0; m < members.Length; m ++) {
							jobControl.update(0);
							if (jobControl.Canceled) {
								break;
							}
							if (members[m] is AptMethod) {
								numClasses += addWithParents(surveyMap, members[m], jobControl);
							}
						}
					} else if ((roots[i] is AptVariable)) {
						// ignore
					} else {
						String task = ResourceBundle.getString("task.Prepare");
						jobControl.subTask(task + " " + roots[i].Name);
						numClasses += addWithParents(surveyMap, roots[i], jobControl);
					}
				}
			}
			// Stored on the root only; measure reads it through numClasses().
			survey.NumClasses = numClasses;
			
			return survey;
		}
		
		private int addWithParents(IDictionary surveyMap, AptDeclaration decl, JobControl jobControl) {
			// Builds the node for decl with its subtree, then links it upward. Each unmapped
			// parent gets a new node that holds the current one and becomes the next link; the
			// walk stops at the first parent already mapped. For example, a class C whose package
			// p is unmapped puts C's node under a new node for p, maps p and continues from p's
			// parent. The decl node itself is never put in surveyMap.
			MetricSurvey survey = new MetricSurvey(decl);
			// Counts 1 for a class and 0 for a method or other declaration, before adding the
			// count from addChildren.
			int numClasses = decl is AptClass?1:0;
			numClasses += addChildren(survey, decl, jobControl);
			for (AptObject parent = decl.getParent(); parent != null; parent = parent.getParent()) {
				// Parents that are not declarations, or have project kind, are passed over without
				// a node.
				if (parent is AptDeclaration && parent.Kind != KIND_PROJECT) {
					MetricSurvey existing = (MetricSurvey) surveyMap[parent];
					if (existing == null) {
						existing = new MetricSurvey((AptDeclaration) parent);
						surveyMap[parent] = existing;
						existing.addChild(survey);
						survey = existing;
					} else {
						existing.addChild(survey);
						break;
					}
				}
			}
			return numClasses;
		}
		
		private int addChildren(MetricSurvey parent, AptDeclaration decl, JobControl jobControl) {
			int numClasses = 0;
			
			jobControl.update(0);
			if (!jobControl.Canceled) {
				// Only package members add to the count: a package holding 2 classes and 1 method
				// returns 3. For a class, inner classes and executable fragments get nodes but add
				// nothing, because the class branch never increments and the inner-class recursion
				// result is discarded.
				if (decl is AptPackage) {
					AptDeclaration[] members = ((AptPackage) decl).getMembers();
					
					// add classes first
					for (int m = 0; m < members.Length; m ++) {
						jobControl.update(0);
						if (jobControl.Canceled) {
							break;
						}
						if (members[m] is AptClass) {
							numClasses ++;
							MetricSurvey child = new MetricSurvey(members[m]);
							parent.addChild(child);
							numClasses += addChildren(child, members[m], jobControl);
						}
					}
					
					// add methods
					for (int m = 0; m < members.Length; m ++) {
						jobControl.update(0);
						if (jobControl.Canceled) {
							break;
						}
						if (members[m] is AptMethod) {
							numClasses ++;
							MetricSurvey child = new MetricSurvey(members[m]);
							parent.addChild(child);
							numClasses += addChildren(child, members[m], jobControl);
						}
					}
				} else if (decl is AptClass) {
					AptClass[] innerClasses = ((AptClass) decl).InnerClasses;
					for (int i = 0; i < innerClasses.Length; i ++) {
						MetricSurvey innerSurvey = new MetricSurvey(innerClasses[i]);
						parent.addChild(innerSurvey);
						addChildren(innerSurvey, innerClasses[i], jobControl);
					}
					AptMethod[] fragments = ((AptClass) decl).ExecutableFragments;
					for (int i = 0; i < fragments.Length; i ++) {
						// Initializers are left out of the tree.
						if (!(fragments[i].isInitializer())) {
							MetricSurvey fragmentSurvey = new MetricSurvey(fragments[i]);
							parent.addChild(fragmentSurvey);
						}
					}
				}
			}
			return numClasses;
		}
		
		public void  configureRegistry(IAnalyzerRegistry registry) {
			// Category descriptors are handled first, depth-first, then the registry's own list; a
			// descriptor reached both ways is configured once, since configureAnalyzer returns
			// early once the enum parameter exists.
			IAnalyzerCategory[] categories = registry.Categories;
			for (int i = 0; i < categories.Length; i ++) {
				configureCategory(categories[i]);
			}
			IAnalyzerDescriptor[] descriptors = registry.Descriptors;
			for (int i = 0; i < descriptors.Length; i ++) {
				configureAnalyzer(descriptors[i]);
			}
		}
		
		private void  configureCategory(IAnalyzerCategory category) {
			// Subcategories are configured before the category's own descriptors.
			IAnalyzerCategory[] subCategories = category.Categories;
			for (int i = 0; i < subCategories.Length; i ++) {
				configureCategory(subCategories[i]);
			}
			IAnalyzerDescriptor[] descriptors = category.getDescriptors();
			for (int i = 0; i < descriptors.Length; i ++) {
				configureAnalyzer(descriptors[i]);
			}
		}
		
		/// <summary>
		/// Display labels in ordinal order; index 0 is the default that configureAnalyzer sets.
		/// </summary>
		public static readonly String[] AGGR_NAMES = new String[]{ResourceBundle.getString("Aggr.none"), ResourceBundle.getString("Aggr.sum"), ResourceBundle.getString("Aggr.average"), ResourceBundle.getString("Aggr.min"), ResourceBundle.getString("Aggr.max"), ResourceBundle.getString("Aggr.med")};
		
		private static void  configureAnalyzer(IAnalyzerDescriptor analyzer) {
			IParameterRegistry parameters = analyzer.ParameterRegistry;
			// An existing enum parameter is left untouched, so repeated configuration changes
			// nothing.
			if (parameters.getParameter("Aggregation", PARAM_ENUM) != null) {
				// the parameter has been already added to the analyzer descriptor
				return ;
			}
			com.elrevia.sapient.core.IEnumParameter parameter = ParameterFactory.createEnumParameter("Aggregation", ResourceBundle.getString("Aggr.name"), AGGR_NAMES);
			parameter.setValue(0);
			// A plain string value stored under the same name is replaced by the enum, whose index
			// is that string's position in Metric.AGGR_IDS; e.g. a value equal to AGGR_IDS[2]
			// selects index 2.
			String pValue = parameters.getStringValue("Aggregation", null);
			if (pValue != null) {
				parameters.removeParameter("Aggregation");
				parameters.addParameter(parameter);
				for (int j = 0; j < Metric.AGGR_IDS.Length; j ++) {
					if (Metric.AGGR_IDS[j].Equals(pValue)) {
						parameter.setValue(j);
						return ;
					}
				}
				// No id matched: a warning names the analyzer, and the enum keeps index 0.
				StaticAnalyzer.Instance.Log.log(new Message(MESSAGE_WARNING, ResourceBundle.getString("MetricPlugin.1"), new Object[]{analyzer.Id}));
			} else {
				parameters.addParameter(parameter);
			}
		}
		
		public void  run(IProject project, IAnalyzerDescriptor[] analyzers, JobControl jobControl, String platform) {
			// The log must be stored first because report and logResults write to it.
			myLog = project.Log;
			report(measure(project, analyzers, jobControl));
		}
		
		private static Metric getMetric(ILog log, IAnalyzerDescriptor descriptor) {
			Metric metric = null;
			try {
				// Uses the descriptor's own factory for an AnalyzerDescriptor and resolves the
				// type by name otherwise. Any exception, including the one Activator raises when
				// Type.GetType finds no type, yields null and a warning when a log is given.
				String implClass = descriptor.Implementation;
				if (descriptor is com.elrevia.sapient.internals.core.AnalyzerDescriptor) {
					metric = (Metric) ((com.elrevia.sapient.internals.core.AnalyzerDescriptor) descriptor).createExecutable(implClass, typeof(Metric));
				} else {
					Type metricClass = Type.GetType(implClass);
					metric = (Metric) System.Activator.CreateInstance(metricClass);
				}
				metric.setDescriptor(descriptor);
			} catch (Exception t) {
				if (log != null) {
					log.log(new Message(MESSAGE_WARNING, ResourceBundle.getString("MetricPlugin.2"), new Object[]{t.Message}));
				}
			}
			return metric;
		}
		
		private void  report(IMetricSurvey survey) {
			// In XML form all elements are wrapped in a single metric element.
			if (myLog.isXML()) {
				myLog.log(LOG_INFO, "<metric>");
			}
			logResults(survey);
			if (myLog.isXML()) {
				myLog.log(LOG_INFO, "</metric>");
			}
		}
		
		/// <summary>
		/// Only &lt; and &gt; are escaped, e.g. List&lt;T&gt; becomes List&amp;lt;T&amp;gt;.
		/// </summary>
		private static String[][] replacements = new String[][]{new String[]{"<", "&lt;"}, new String[]{">", "&gt;"}};
		
		private static String checkMessage(String message) {
			for (int i = 0; i < replacements.Length; i ++) {
				// The IndexOf check skips replaceAll when the character is absent.
				if (message.IndexOf(replacements[i][0]) >= 0) {
					message = Util.replaceAll(message, replacements[i][0], replacements[i][1]);
				}
			}
			return message;
		}
		
		/// <summary>
		/// Depth-first, with the parent printed before its children. In the XML form the method
		/// signature is escaped like the subject name.
		/// </summary>
		private void  logResults(IMetricSurvey survey) {
			// Each node becomes one element with its subject name, a target label and one result
			// entry per stored result, in hash-table order; a void result is written with its raw
			// value -1.
			if (myLog.isXML()) {
				myLog.log(LOG_INFO, "\t<element>");
				AptDeclaration subject = survey.Subject;
				myLog.log(LOG_INFO, "\t\t<property name=\"subject\" value=\"" + checkMessage(subject.QualifiedName) + "\" />");
				String target;
				// Kind is tested before the type checks, so a package is labelled by its kind;
				// anything that is not a package, class or method is labelled project.
				if (subject.Kind == KIND_PACKAGE) {
					target = "package";
				} else if (subject is AptClass) {
					target = "class";
				} else if (subject is AptMethod) {
					target = "method";
					myLog.log(LOG_INFO, "\t\t<property name=\"signature\" value=\"" + checkMessage(((AptMethod) subject).Signature) + "\" />");
				} else {
					target = "project";
				}
				myLog.log(LOG_INFO, "\t\t<property name=\"target\" value=\"" + target + "\" />");
				IMetricResult[] results = survey.Results;
				for (int i = 0; i < results.Length; i ++) {
					IMetricResult result = results[i];
					myLog.log(LOG_INFO, "\t<result>");
					myLog.log(LOG_INFO, "<property name=\"metric\" value=\"" + result.Metric.getDescriptor().Id + "\" />");
					myLog.log(LOG_INFO, "\t\t<property name=\"measure\" value=\"" + result.getValue() + "\" />");
					myLog.log(LOG_INFO, "\t</result>");
				}
				myLog.log(LOG_INFO, "\t</element>");
			} else {
				// Plain form gives one MetricMessage per result, e.g. "A: com.x.p: 40", built from
				// the descriptor Id and MetricResult.ToString.
				IMetricResult[] results = survey.Results;
				for (int i = 0; i < results.Length; i ++) {
					IMetricResult result = results[i];
					IAnalyzerDescriptor analyzer = result.Metric.getDescriptor();
					String message = analyzer.Id + ": " + result;
					myLog.log(new MetricMessage(message, result));
				}
			}
			// Children are logged after their parent, in the order they were added.
			IMetricSurvey[] children = survey.Children;
			for (int i = 0; i < children.Length; i ++) {
				logResults(children[i]);
			}
		}
		
		public void  pushContext(AptVisitorContext ctx) {
		}
	}
}
