/*
 * Class chooser with a differently built root node and title. Filter and Choose are inherited, so
 * it still accepts and returns only SciClass elements.
 */
using Elrevia.SCI;
using com.elrevia.refactoring.service;
using System.Windows.Forms;

namespace Elrevia.Together.Refactoring.Plugins.UI.Util
{
	internal class ClassOrStructChooser : ClassChooser
	{
		public ClassOrStructChooser(SciProject project) : base (project)
		{
		}

		protected override void fillTree() {
			Tree.Nodes.Add(new NamespaceNode(getProject().RootNamespace, 
				1, 2));
		}

		protected override string getTitle() {
			return I18n.getInstance().loadString("struct.chooser.title");
		}
	}
}
