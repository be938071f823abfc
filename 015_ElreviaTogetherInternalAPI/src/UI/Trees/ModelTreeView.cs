using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.InternalAPI.UI.Trees
{
	/// <summary>
	/// The model tree control: an element tree whose roots are the top level model elements
	/// (see <see cref="ModelViewTreeModel"/>), optionally with a node for referenced libraries.
	/// </summary>
	public class ModelTreeView : ElementTreeView
	{
		public ModelTreeView() : this(true, null)
		{
		}

		/// <param name="showReferencedDlls">Whether the References node for libraries is shown.</param>
		/// <param name="anchor">Element whose project limits the shown projects. May be null.</param>
		public ModelTreeView(bool showReferencedDlls, Element anchor) : this(showReferencedDlls, anchor, false)
		{
		}

		/// <param name="skipOptionsLoading">When true the model view options are not read here.</param>
		public ModelTreeView(bool showReferencedDlls, Element anchor, bool skipOptionsLoading)
			: base(new ModelViewTreeModel(showReferencedDlls, anchor), skipOptionsLoading)
		{
		}

		public ModelTreeView(ModelViewTreeModel treeModel, bool skipOptionsLoading)
			: base(treeModel, skipOptionsLoading)
		{
		}
	}
}
