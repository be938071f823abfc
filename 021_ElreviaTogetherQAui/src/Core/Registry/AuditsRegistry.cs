/*
 * Creates the shared Sapient static analyzer and initializes it from configuration files under the
 * QA application home folder. When built for audits it loads the audit, detect and metric files,
 * and otherwise it loads only the metric file. LoadSapient registers this object as the analyzer's
 * log listener only while init runs, so engine messages raised during loading reach receive. The
 * listener is removed in a finally block, so it is detached whether init succeeds or throws.
 */
using System;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.misc;
using com.elrevia.sapient.core.misc.template;
using com.elrevia.sapient.util;

namespace Elrevia.Together.QAui.Core.Registry
{
	internal class AuditsRegistry : com.elrevia.sapient.core.ILogListener
	{
		internal AuditsRegistry(bool isAudit)
		{
			m_bAudit = isAudit;
			templateManager = new SimpleTemplateFormatter();
		}

		/// <summary>
		/// load the Sapient engine
		/// </summary>
		public IStaticAnalyzer LoadSapient ()
		{
			IStaticAnalyzer analyzer = Factory.Analyzer;
			analyzer.Log.addLogListener(this);
			try
			{
				this.initAnalyzer(analyzer);
			}
			catch ( Exception e )
			{
				if ( Tracer.Debug && Tracer.MIN_LEVEL>=Tracer.ERROR )
				{
					Tracer.Trace(Tracer.ERROR,e);
				}
				// The failure is traced and then rethrown unchanged so callers still see why
				// loading failed; the finally block detaches the listener before the exception
				// leaves this method.
				throw;
			}
			finally
			{
				analyzer.Log.removeLogListener(this);
			}
			return analyzer;
		}

		/// <summary>
		/// get the sapient home folder
		/// </summary>
		private string Root
		{
			get
			{
				return Elrevia.Together.QAui.Gate.FolderGate.GetInstance().GetQAApplicationHome();
			}
		}

		/// <summary>
		/// sapient analyzer init with files and register 
		/// </summary>
		/// <param name="analyzer"></param>
		private void initAnalyzer( IStaticAnalyzer analyzer )
		{
			if ( m_bAudit )
			{
				String auditFile = Root+"\\audit\\sapient.xml";
				String detectFile = Root+"\\detect\\sapient.xml";
				String metricFile = Root+"\\metric\\sapient.xml";
				analyzer.init(
					new String[]{auditFile,detectFile,metricFile},
					new String[]{Sapient.ResourceConstants.AUDIT_NAMES,Sapient.ResourceConstants.DETECT_NAMES,Sapient.ResourceConstants.METRIC_NAMES},
					null);
			}
			else
			{
				String metricFile = Root+"\\metric\\sapient.xml";
				analyzer.init(
					new String[]{metricFile},
					new String[]{Sapient.ResourceConstants.METRIC_NAMES},
					null);
			}
		}

		#region ILogListener method

		public void receive(com.elrevia.sapient.core.IMessage message)
		{
			if ( Tracer.Debug && Tracer.MIN_LEVEL>=Tracer.INFO )
			{
				Tracer.Trace(Tracer.INFO,message.getMessage(templateManager));
			}
		}
		#endregion

		private bool m_bAudit = false;
		private ITemplateFormatter templateManager;
	}
}
