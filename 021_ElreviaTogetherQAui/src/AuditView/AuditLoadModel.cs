/*
 * Loads saved audit results from an XML file into a new, empty result list, and keeps only the
 * entries whose source file belongs to the current analysis project. buildFiles walks the
 * project's declarations to collect a set of qualified file names. Load then checks each audit
 * node's project path plus url against that set and wraps each match as a LoadedAuditMessage. It
 * relies on the base model's init having built Project, and it reports progress through
 * m_Progress, which it creates if needed and stops and clears in its finally block.
 */
using System;
using System.Collections;
using Elrevia.Together.QAui.Core.ListModel;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;
using Elrevia.Together.InternalAPI.Util.XmlUtil;

namespace Elrevia.Together.QAui.AuditView
{
	class AuditLoadModel : AuditRunModel
	{
		internal AuditLoadModel(IStaticAnalyzer analizer, ILogListener items, Elrevia.Together.QAui.Core.Registry.AuditItem root, System.Collections.Generic.List<object> modelSelection, string selection, string Language, string platform) : base(analizer, items, root, modelSelection, selection, Language, platform) {
		}

		/// <summary>
		/// Adds top-level classes and the classes inside each package, and skips other declaration
		/// kinds. The table works as a set, so only its keys matter.
		/// </summary>
		Hashtable buildFiles() {
			Hashtable ret = new Hashtable();
			foreach (AptDeclaration decl in Project.Declarations) {
				if (decl is AptClass) {
					addFile(ret, decl as AptClass);
				} else if (decl is AptPackage) {
					AptPackage pkg = decl as AptPackage;
					foreach (AptClass cls in pkg.Classes) {
						addFile(ret, cls);
					}
				}
			}
			return ret;
		}

		void addFile(Hashtable files, AptClass cls) {
			if (cls.getUnderlyingObject() is Elrevia.SCI.SciElement)
			{
				Elrevia.SCI.SciElement element = cls.getUnderlyingObject() as Elrevia.SCI.SciElement;
				if (element is Elrevia.SCI.SciClass) 
				{
					Elrevia.SCI.SciClass sciclass = element as Elrevia.SCI.SciClass;
					// A partial class can span several files, so each part's file is registered.
					// Parts without a file are skipped, and a trace is written only when no part
					// had one.
					if (sciclass.IsSingleParted) 
					{
						files[element.ContainingFile.QualifiedName] = "";
					} 
					else 
					{
						bool foundParts = false;
						foreach (Elrevia.SCI.SciClassPart part in ((Elrevia.SCI.SciClass)element).Parts) 
						{
							Elrevia.SCI.SciFile file = part.ContainingFile;
							if (file != null) 
							{
								files[file.QualifiedName] = "";
								foundParts = true;
							}
						} 
						if (!foundParts && Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.DEBUG) 
						{
							Tracer.Trace(Tracer.DEBUG,"SciElement ("+element.QualifiedName+") have null ContainingFile");
						}
					}
				} 
				else 
				{
					files[element.ContainingFile.QualifiedName] = "";
				}
			}
		}		

		public void Load(string file) {
			if(Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO)
			{
				Tracer.Trace(Tracer.INFO, "Start of "+Type+"'s loading.");
			}
			// Replacing the list also replaces the base Listener, so loaded messages go to a new,
			// empty result list.
			this.List = new AuditListItems(new AuditListModel(null));
			try {
				if(m_Progress == null)
				{
					m_Progress = new Progress(Type);
				}
				Hashtable files = buildFiles();
				if(Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO)
				{
					Tracer.Trace(Tracer.INFO, "End of files loading.");
				}

                									
				XDocument xml = new XDocument(file, "root", "UTF-8");

				XDocNodes nodes = xml.Root.GetChilds("project");
                
                
				// Exactly one project node is required, because its path attribute is the prefix
				// for every audit url.
				if (nodes.Count == 1) {
					XDocNode item = nodes[0];
					string maxPath = item.GetAttribute("path");					

					nodes = xml.Root.GetChilds("audit");
					System.Collections.IEnumerator iter = nodes.GetParentFilteredEnumerator(xml.Root, true);

					int count = nodes.OnlyCount;
					if(Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO)
					{
						Tracer.Trace(Tracer.INFO, "End of xml parsing.");
					}
					int index = 0;
					while (iter.MoveNext()) {
						XDocNode node = iter.Current as XDocNode;
						if (m_Progress.Canceled)
							break;
						// Percent done is computed from the node index, e.g. index 3 of 12 nodes
						// gives 25.
						m_Progress.complete((index*100)/count);
						index++;
						// A failure on one node is traced, and the loop goes on to the next node.
						try 
						{
							if (files.Contains(maxPath+node.GetAttribute("url")))
							{
								List.receive(new LoadedAuditMessage(this.m_sciProject, this.Analyzer, node, maxPath));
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
			} catch(Exception e) {
				if	(Tracer.Debug	&& Tracer.MIN_LEVEL >= Tracer.ERROR)
				{
					Tracer.Trace(Tracer.ERROR, "Not catched exception: ", e);
				}
			} finally {
				m_Progress.stop();
				if(Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO)
				{
					Tracer.Trace(Tracer.INFO, "End of "+Type+"'s loading.");
				}
				m_Progress = null;
			}
		}
	}
}
