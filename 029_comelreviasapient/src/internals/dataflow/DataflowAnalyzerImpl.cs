/*
 * Runs dataflow analysis for one method: it builds a DataFlowGraph, runs its local analysis, then
 * passes that single graph to an FSAAnalyzerImpl for each FSA in turn. When debug logging is on
 * and a table has been set through Timering, it adds the time of each step to that table under the
 * class name of the object timed.
 */
using System;
using System.Collections;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.internals.core;
using com.elrevia.sapient.internals.dataflow.flowgraph;
using com.elrevia.sapient.util;
using com.elrevia.sapient.dataflow.fsa;
using com.elrevia.sapient.dataflow;
namespace com.elrevia.sapient.internals.dataflow
{
	public class DataflowAnalyzerImpl:DataflowAnalyzer
	{
		private Hashtable myPluginTimering;
		public System.Collections.Hashtable Timering
		{
			set
			{
				myPluginTimering = value;
			}
		}
		public DataflowAnalyzerImpl(AptModel model)
		{
			// Writes the model into the shared StaticAnalyzer instance, so the instance built last
			// decides the model for all of them.
			StaticAnalyzer.Instance.KnownInfoLoader.Model = model;
		}
		
		public void  analyze(AptMethod method, FSA[] fsa)
		{
			DataFlowGraph flowgraph = null;
			// The -1 at the start and the +1 in finally add (end − start) to the total, even if
			// the step throws.
			add(this, -1L);
			try
			{
				flowgraph = new DataFlowGraph(method);
				flowgraph.doLocalDataflowAnalysis();
			}
			finally
			{
				add(this, 1L);
			}
			for (int i = 0; i < fsa.Length; i++)
			{
				add(fsa[i], -1L);
				com.elrevia.sapient.internals.dataflow.fsa.FSAAnalyzerImpl fsaAnalyzerImpl = new com.elrevia.sapient.internals.dataflow.fsa.FSAAnalyzerImpl(fsa[i]);
				try
				{
					fsaAnalyzerImpl.processMethod(flowgraph);
				}
				finally
				{
					add(fsa[i], 1L);
				}
			}
		}
		
		private void  add(System.Object plugin, long operation)
		{
			if (ErrorLog.debug)
			{
				if (myPluginTimering == null)
					return ;
				long now = Util.nanoTime();
				if (plugin != null)
				{
					System.String className = plugin.GetType().FullName;
					long prev = (long) myPluginTimering[className];
					// Adds operation × now, so each start and end pair adds the elapsed
					// nanoseconds.
					myPluginTimering[className] = (long) (prev + operation * now);
				}
			}
		}
	}
}
