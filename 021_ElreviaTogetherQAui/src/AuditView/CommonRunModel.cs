/*
 * Prepares a model for a static analysis run and then runs it. init finds the SciProject behind
 * the selection, converts the source model through a SciToApt bridge into an APT model and wraps
 * it in a Project. It then adds a declaration for each selected class, namespace or member and
 * every namespace nested below it. Start hands that Project and the chosen analyzer descriptors to
 * the analyzer, with the listener receiving log output, and afterwards releases the model and the
 * bridge. Subclasses supply Type, which names progress and trace messages, and say whether
 * standard functions are translated.
 */
using System;
using System.Collections.Generic;
using Elrevia.SCI;
using com.elrevia.sapient.converter.sci;
using Elrevia.Together.QAui.Core.Registry;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.misc;
using com.elrevia.sapient.apt;

namespace Elrevia.Together.QAui.AuditView
{
	abstract class CommonRunModel
	{
		/// <summary>
		/// Converter between the source model and the APT model. init sets it and the end of Start
		/// releases it, which is why Start returns early while it is null.
		/// </summary>
		SciToApt bridge;

		IStaticAnalyzer m_Analizer;
		ILogListener    m_Items;
		AuditItem root;

		AptModel m_Model;
		Project  m_Project;
		string   m_sSelection;
        string m_sLanguage;
        string m_sPlatform;
        List<object> m_arrSelection;

		/// <summary>
		/// Shared with subclasses. It is created by init or on demand, and stopped and cleared at
		/// the end of each run.
		/// </summary>
		protected Progress m_Progress;
		/// <summary>
		/// The first SciProject that a selected element was converted from. It is passed to loaded
		/// messages so they can find files.
		/// </summary>
		protected SciProject m_sciProject;

		protected internal abstract string Type {
			get;
		}
		protected internal abstract bool TranslateStdFunction {
			get;
		}

		internal CommonRunModel(IStaticAnalyzer analizer, ILogListener items, AuditItem root, List<object> modelSelection, string selection, string language, string platform) {
			this.m_Analizer = analizer;
			this.m_Items    = items;
			this.root       = root;
			this.m_arrSelection   = modelSelection;
			this.m_sSelection     = selection;
            this.m_sLanguage      = language;
            this.m_sPlatform = platform;
		}

        public SciProject getSciProject()
        {
            return QAUtils.getSciProjectFromSelection(m_arrSelection);
        }

		/// <summary>
		/// Returns true once the Project is built. If no SciProject is found or any exception
		/// occurs, the progress indicator is stopped, false is returned and Project stays null.
		/// </summary>
		public bool init() {
			if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO)
			{
				Tracer.Trace(Tracer.INFO, "Start of "+Type+"'s init.");
			}
			m_Progress = new Progress(Type);
			try
			{
				SciProject sciProject = this.getSciProject();
				if (sciProject != null)
				{
					int lang = LanguageConverter.getAptLanguage(sciProject.Language);
					bridge = new SciToApt(Elrevia.SCI.SciModelAccess.Model, sciProject, TranslateStdFunction, IConverterConstants.DontHoldDeep);
					m_Model = bridge.convertModel();

					m_Project = new Project("name", m_Model, true, lang);
					PrepareContext(m_Project, bridge);
					if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO)
					{
						Tracer.Trace(Tracer.INFO, "End of "+Type+"'s init.");
					}
					return true;
				}
				else
					m_Progress.stop();
			}
			catch (Exception e)
			{
				if(Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
				{
					Tracer.Trace(Tracer.ERROR, "Not catched exception:", e);
				}
				m_Progress.stop();
			}
			return false;
		}

		/// <summary>
		/// The listener is attached to both logs only while declarations are converted, so that
		/// conversion messages reach the result list. The finally block detaches it even when
		/// conversion throws.
		/// </summary>
		private void PrepareContext(Project project, SciToApt bridge) {
			project.Log.addLogListener(m_Items);
			m_Analizer.Log.addLogListener(m_Items);
			try {
				Elrevia.SCI.SciModelAccess.Model.FireChangeEvent();
				SciProject sciProject = this.getSciProject();
				if (sciProject != null)
				{
					project.ProjectName = sciProject.Name;
				}
				else
				{
					// "?" is not empty, so the per-element fallback below does not replace it.
					// That fallback applies only when the SciProject name itself was null or
					// empty.
					project.ProjectName = "?";
				}

                for (int selectIndex = 0; selectIndex < m_arrSelection.Count; selectIndex++)
                {
					Elrevia.SCI.SciElement sci = QAUtils.getSciElement(m_arrSelection[selectIndex]);
                    // Only classes, namespaces and members are added, and other selected objects
                    // are ignored.
                    if (sci is Elrevia.SCI.SciClass
					||  sci is Elrevia.SCI.SciNamespace
					|| 	sci is Elrevia.SCI.SciMember)
					{
						// Reporting zero still pumps UI events and lets a cancel request from the
						// IDE be recorded while conversion runs.
						m_Progress.complete(0);
						if(Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO)
						{
							if(sci.QualifiedName == null || sci.QualifiedName.Length == 0)
							{
								Tracer.Trace(Tracer.INFO, "Project selection("+selectIndex+")="+sci.Name);
							}
							else
							{
								Tracer.Trace(Tracer.INFO, "Project selection("+selectIndex+")="+sci.QualifiedName);
							}
							
						}
						if(project.ProjectName == null || project.ProjectName.Length == 0)
						{
							project.ProjectName = sci.Project.Name;
						}
						try
						{
							project.addDeclaration(bridge.convertDeclaration(sci));
							if (m_sciProject == null)
							{
								m_sciProject = sci.Project;
							}
						} catch(Exception e) {
							// A failed conversion is reported to the list as a message with its
							// stack trace. The loop goes on to the next selection, and the
							// sub-namespaces of the failed one are still added.
							m_Items.receive(new Message(1, "Not catched APT exception: "+e.ToString()+"\n"+e.StackTrace));
						}
						// The as cast yields null for classes and members, and addSubNamespace
						// then returns at once.
						addSubNamespace(project, sci as Elrevia.SCI.SciNamespace, bridge);
					}
                }
			} finally {
				m_Analizer.Log.removeLogListener(m_Items);
				project.Log.removeLogListener(m_Items);
			}
		}

        /// <summary>
        /// Adds every nested namespace depth first, skipping null and deleted entries. A namespace
        /// that fails to convert is still descended into.
        /// </summary>
        private void addSubNamespace(Project project, Elrevia.SCI.SciNamespace ns, SciToApt bridge) 
		{
			if (ns == null)
				return;
			if(Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO)
			{
				Tracer.Trace(Tracer.INFO, "Namespace "+ns.QualifiedName+" contains classes:");
				foreach(Elrevia.SCI.SciClass sci in ns.Classes)
				{
					Tracer.Trace(Tracer.INFO, "    "+sci.QualifiedName);
				}
			}

			int cnt = 0;
			foreach (Elrevia.SCI.SciNamespace element in ns.Namespaces) 
			{
				cnt++;
				if (element != null &&  ! element.Deleted) 
				{
					m_Progress.complete(0);
					try 
					{
						project.addDeclaration(bridge.convertDeclaration(element));
					} 
					catch (Exception e) 
					{
						m_Items.receive(new Message(1, "Not catched APT exception: "+e.ToString()+"\n"+e.StackTrace));
					}
					addSubNamespace(project, element, bridge);
				}
			}
		}

		public IStaticAnalyzer Analyzer {
			get { return m_Analizer; }
		}

		public ILogListener Listener {
			get { return m_Items; }
			set { m_Items = value; }
		}

		public AuditItem Root {
			get { return root; }
		}

		public AptModel Model {
			get { return m_Model; }
		}

		public Project Project {
			get { return m_Project; }
		}

		public string SelectionName {
			get { return m_sSelection; }
		}

        public List<object> ModelSelection {
            get { return m_arrSelection; }
        }

        public string Language {
            get { return m_sLanguage; }
        }

        public string Platform {
            get { return m_sPlatform; }
        }

		/// <summary>
		/// Does nothing unless init succeeded and the model has not run yet. The finally block
		/// clears the bridge, so each init allows one Start.
		/// </summary>
		public void Start(IAnalyzerDescriptor []list) {
			if (m_Project == null || m_Analizer == null || bridge == null)
				return;

			if(Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO)
			{
				Tracer.Trace(Tracer.INFO, "Start of "+Type+"'s running.");
			}
			m_Project.Log.addLogListener(m_Items);
			m_Analizer.Log.addLogListener(m_Items);
			try {
				if(m_Progress == null)
				{
					m_Progress = new Progress(Type);
				}
				m_Analizer.run(m_Project, list, m_Progress, "tvs");
			} catch(Exception e) {				
				if(Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
				{
					Tracer.Trace(Tracer.ERROR, "Not catched exception:", e);
				}
			} finally {
				m_Progress.stop();
				if(Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO)
				{
					Tracer.Trace(Tracer.INFO, "End of "+Type+"'s running.");
				}
				m_Project.Log.removeLogListener(m_Items);
				m_Analizer.Log.removeLogListener(m_Items);

				// Releases the converted model after the run, so Model returns null from here on.
				m_Project.forgetModel();
				m_Model = null;
				m_Progress = null;
				bridge.cleanup();
				bridge = null;
			}
		}
	}
}
