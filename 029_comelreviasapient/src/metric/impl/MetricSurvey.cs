/*
 * Forms one node of the measuring tree: a subject declaration, its child nodes and the results
 * stored for it, keyed by metric descriptor Id. survey walks the tree post-order, so children are
 * measured and store their results before their parent. The parent's MetricResult.aggregate then
 * reads those results through getNestedResults. A static table shared by all nodes accumulates
 * per-metric timing when it is set and debug logging is on.
 */
namespace com.elrevia.sapient.metric.impl {
	using JobControl = com.elrevia.sapient.core.JobControl;
	using IMetric = com.elrevia.sapient.core.metric.IMetric;
	using IMetricResult = com.elrevia.sapient.core.metric.IMetricResult;
	using IMetricSurvey = com.elrevia.sapient.core.metric.IMetricSurvey;
	using AptClass = com.elrevia.sapient.apt.AptClass;
	using AptDeclaration = com.elrevia.sapient.apt.AptDeclaration;
	using AptMethod = com.elrevia.sapient.apt.AptMethod;
	using AptModel = com.elrevia.sapient.apt.AptModel;
	using AptPackage = com.elrevia.sapient.apt.AptPackage;
	using ErrorLog = com.elrevia.sapient.util.ErrorLog;
	using SafeArrayList = com.elrevia.sapient.util.SafeArrayList;
	using Util = com.elrevia.sapient.util.Util;
	using System;
	using System.Collections;
	
	public class MetricSurvey : IMetricSurvey {
		
		/// <summary>
		/// Metric kind codes; together with the subject type they decide whether a result is kept.
		/// </summary>
		private const int KIND_VALUE = 0;
		
		private const int KIND_RATIO_CLASS = 2;
		
		private const int KIND_RATIO_METHOD = 3;
		
		private const int LOG_ERROR = 1;
		
		private AptDeclaration mySubject;
		
		/// <summary>
		/// One result per metric Id; a later result for the same Id replaces the earlier one.
		/// </summary>
		private IDictionary myResults = new Hashtable();
		
		private SafeArrayList myChildren = new SafeArrayList();
		
		public IMetricResult[] Results {
			get {
				// Copied in hash-table order, not in the order the metrics were given.
				IMetricResult[] results = new IMetricResult[myResults.Count];
				myResults.Values.CopyTo(results, 0);
				return results;
			}
			
		}
		
		public IMetricSurvey[] Children {
			get {
				return (IMetricSurvey[]) myChildren.toArray(new IMetricSurvey[myChildren.size()]);
			}
			
		}
		
		public AptDeclaration Subject {
			get {
				return mySubject;
			}
			
		}
		
		/// <summary>
		/// Static, so every node in every tree writes into the same table.
		/// </summary>
		public static Hashtable Timering {
			
			set {
				myPluginTimering = value;
			}
			
		}
		
		/// <summary>
		/// Set only on the root by MetricPlugin; other nodes report 0.
		/// </summary>
		public int NumClasses {
			
			set {
				myNumClasses = value;
			}
			
		}
		
		public MetricSurvey(AptDeclaration subject) {
			mySubject = subject;
		}
		
		private void  addResult(IMetricResult result) {
			myResults[result.Metric.getDescriptor().Id] = result;
		}
		
		internal void  addChild(IMetricSurvey child) {
			myChildren.add(child);
		}
		
		/// <summary>
		/// Called with -1 before and +1 after each measurement, so each pair adds end minus start:
		/// a start of 1000 and an end of 1500 add 500.
		/// </summary>
		private static void  add(Object plugin, long operation) {
			if (ErrorLog.debug) {
				if (myPluginTimering == null) {
					return ;
				}
				long time = Util.nanoTime();
				if (plugin != null) {
					Object stored = myPluginTimering[plugin];
					long existing = stored == null ? 0 : (long) stored;
					myPluginTimering[plugin] = existing + operation * time;
				}
			}
		}
		
		public void  survey(IMetric[] metrics, JobControl jobControl) {
			if (mySubject is AptClass) {
				// One progress unit per class node, reported before the cancellation check.
				jobControl.update(1);
			}
			if (jobControl.Canceled) {
				return ;
			}
			if (mySubject is AptClass || mySubject is AptPackage) {
				String task = MetricPlugin.ResourceBundle.getString("task.Survey");
				jobControl.subTask(task + " " + mySubject.Name);
			}
			// Children first, so their stored results are ready for this node's aggregation.
			IMetricSurvey[] children = Children;
			for (int i = 0; i < children.Length; i ++) {
				children[i].survey(metrics, jobControl);
			}
			for (int j = 0; j < metrics.Length; j ++) {
				// A fresh result per metric, starting void.
				MetricResult result = new MetricResult(metrics[j], this, mySubject);
				add(metrics[j], - 1);
				// Once cancelled, the remaining metrics on this node are not measured.
				if (jobControl.Canceled) {
					continue;
				}
				try {
					bool metricContributes = true;
					int metricKind = metrics[j].Kind;
					
					// The model keeps every metric. A package keeps all but value kind, and a
					// class keeps only the two ratio kinds, with class-ratio results skipping
					// aggregation. A method keeps only method-ratio results.
					if (mySubject is AptModel) {
						metrics[j].measure((AptModel) mySubject, result);
						metricContributes = true;
					} else if (mySubject is AptPackage) {
						metrics[j].measure((AptPackage) mySubject, result);
						metricContributes = metricKind != KIND_VALUE;
					} else if (mySubject is AptClass) {
						metrics[j].measure((AptClass) mySubject, result);
						if (metricKind == KIND_RATIO_CLASS) {
							result.setNotAggregate();
						}
						metricContributes = metricKind == KIND_RATIO_CLASS || metricKind == KIND_RATIO_METHOD;
					} else if (mySubject is AptMethod) {
						metrics[j].measure((AptMethod) mySubject, result);
						metricContributes = (metricKind == KIND_RATIO_METHOD);
					}
					// Kept results are aggregated before being stored, so a parent sees its
					// children's final values.
					if (metricContributes) {
						result.aggregate();
						addResult(result);
					}
				} catch (Exception t) {
					if (ErrorLog.debug) {
						if (mySubject != null) {
							if (mySubject is AptModel) {
								ErrorLog.log(LOG_ERROR, "at measure model", t);
							} else if (mySubject is AptPackage) {
								ErrorLog.log(LOG_ERROR, "at measure package " + ((AptPackage) mySubject).QualifiedName, t);
							} else if (mySubject is AptClass) {
								ErrorLog.log(LOG_ERROR, "at measure class " + ((AptClass) mySubject).QualifiedName, t);
							} else if (mySubject is AptMethod) {
								ErrorLog.log(LOG_ERROR, "at measure method " + ((AptMethod) mySubject).QualifiedName, t);
							} else {
								ErrorLog.log(LOG_ERROR, t);
							}
						} else {
							ErrorLog.log(LOG_ERROR, t);
						}
					}
				}
				finally {
					add(metrics[j], 1);
				}
			}
		}
		
		public IMetricResult[] getNestedResults(String id) {
			// Children without a result for the Id are skipped, so the array can be shorter than
			// the child list.
			if (myChildren.size() == 0) {
				return new IMetricResult[0];
			} else {
				SafeArrayList list = new SafeArrayList();
				for (int i = 0; i < myChildren.size(); i ++) {
					IMetricSurvey child = (IMetricSurvey) myChildren.getItem(i);
					IMetricResult result = child.getResult(id);
					if (result != null) {
						list.add(result);
					}
				}
				return (IMetricResult[]) list.toArray(new IMetricResult[list.size()]);
			}
		}
		
		public IMetricResult getResult(String id) {
			return (IMetricResult) myResults[id];
		}
		
		private int myNumClasses;
		
		public int numClasses() {
			return myNumClasses;
		}
		
		private static Hashtable myPluginTimering;
	}
}
