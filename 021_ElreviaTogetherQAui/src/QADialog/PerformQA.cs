/*
 * Runs or reloads an audit or metric pass through a CommonRunModel and shows its results in a
 * message pane. Run initializes the model and starts it with the factory's analyzers. It then
 * refreshes a live view or adds a new table pane. Load reads saved audit results from a path.
 * Errors in either method are only traced.
 */
using System;
using Elrevia.Together.QAui.AuditView;
using Elrevia.Together.QAui.MetricView;

using Elrevia.Together.OpenAPI3.IDECore.MessagePane;

namespace Elrevia.Together.QAui.QADialog
{
	class PerformQA
	{
		private CommonRunModel arm;
		private FactoryQAModel factory;
		private IViewQA view;

		private bool isAudit;
		private string path;

		internal PerformQA(CommonRunModel arm, FactoryQAModel factory, IViewQA view, bool isAudit)
		{
			this.arm = arm;
			this.view = view;
			this.factory = factory;
			this.isAudit = isAudit;
		}

		/// <summary>
		/// Sets only the fields Load reads, so factory and view stay null.
		/// </summary>
		internal PerformQA(CommonRunModel arm, string path, bool isAudit)
		{
			this.arm = arm;
			this.path = path;
			this.isAudit = isAudit;
		}

		internal void Run()
		{
			try
			{
				if(arm.init())
				{
					try
					{
						// Any exception from Start is dropped, so the results are still shown with
						// whatever the model holds.
						arm.Start(factory.getAnalizers());
					}
					catch (Exception) 
					{
					}
					if(isAudit)
					{
						if (view == null || view.IsDisposed)
						{
							// The cast needs arm to be an AuditRunModel whenever isAudit is true.
							AuditTable table = new AuditTable((AuditRunModel)arm);
								
							MessagePaneManager.Instance.AddPane(table, QAManagerAccess.Manager.AuditType);
						}
						else
						{
							view.Refresh(arm);
						}
					}
					else
					{
						if (view == null || view.IsDisposed)
						{
							MetricTable table = new MetricTable((MetricRunModel)arm);

							MessagePaneManager.Instance.AddPane(table, QAManagerAccess.Manager.MetricType);
						}
						else
						{
							view.Refresh(arm);
						}
					}
				}
			}
			catch (Exception e)
			{
				// Errors are traced only when debug tracing allows the error level, and are
				// otherwise silent.
				if(Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
				{
					Tracer.Trace(Tracer.ERROR, e);
				}
			}
		}

		internal void Load()
		{
			try
			{
				// Does nothing for metrics, and arm must be both an AuditLoadModel and an
				// AuditRunModel.
				if(arm.init() && isAudit)
				{
					((AuditLoadModel) arm).Load(path);

					AuditTable table = new AuditTable((AuditRunModel) arm);

					MessagePaneManager.Instance.AddPane(table, QAManagerAccess.Manager.AuditType);
				}
			}
			catch (Exception e)
			{
				if(Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
				{
					Tracer.Trace(Tracer.ERROR, e);
				}
			}
		}
	}
}
