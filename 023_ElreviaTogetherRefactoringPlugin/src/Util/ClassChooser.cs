/*
 * Tree chooser rooted at the project's root namespace that accepts only SciClass elements and
 * returns the chosen one typed as SciClass.
 */
using System.Windows.Forms;

using Elrevia.SCI;
using com.elrevia.refactoring.service;
using com.elrevia.refactoring.api;

namespace Elrevia.Together.Refactoring.Plugins.UI.Util
{
	internal class ClassChooser : TreeChooser
	{
		SciProject project;
		public ClassChooser(SciProject project)
		{
			this.project = project;
		}

		protected override void fillTree() {
			Tree.Nodes.Add(new NamespaceNode(project.RootNamespace, true));
		}

		protected override string getTitle() {
			return I18n.getInstance().loadString("class.chooser.title");
		}

		protected SciProject getProject() {
			return project;
		}

		/// <summary>
		/// The as cast yields null for any result of doChoose that is not a SciClass.
		/// </summary>
		public SciClass Choose(Form parent) {
			return doChoose(parent) as SciClass;
		}

		protected override bool filter(SciElement element) {
			return element is SciClass;
		}
	}
}
