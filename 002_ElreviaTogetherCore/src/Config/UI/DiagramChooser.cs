/*
 * Shows a chooser dialog for picking a diagram within one project. The tree is rooted at that
 * project's ID, the nested Model decides which elements appear, and CanSelectElement decides which
 * of them can be picked.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;
using Elrevia.Together.InternalAPI.UI.Choosers;
using Elrevia.Together.InternalAPI.UI.Trees;
using Elrevia.Together.InternalAPI.Util;

namespace Elrevia.Together.Core.Config.UI
{
	internal class DiagramChooser : ElementChooser
	{
		public DiagramChooser(Entity project)
			: base(new ElementTreeView(new Model(project)))
		{
			this.HelpKeyword = 15038;
			this.Text = ResManager.CallerResourceProvider().GetString("SelectCurrentDiagramDialog.caption");
		}

		protected override bool CanSelectElement(Element element)
		{
			// Projects and packages appear in the tree so the user can drill down, but they are
			// rejected here; only the diagram meta category passes.
			return MetaInfoUtils.GetMetaInfo(element).TheMetaCategory == "Category_Diagram";
		}

		private class Model : ElementTreeModel
		{
			public Model(Entity project)
			{
				AddRoot(project.getUniqueName().getID());
			}

			public override bool IsElementVisible(Element element)
			{
				bool mResult = false;
				// Deleted elements, and anything that is neither a reference collection nor an
				// entity, are hidden before any meta info is looked up.
				if (!element.isDeleted() && (element is ReferenceCollection || element is Entity))
				{
					MetaInfo  mi = MetaInfoUtils.GetMetaInfo(element);
					if (mi.TheMetaclass == "Project" ||
						mi.TheMetaclass == "Package" ||
						mi.TheMetaCategory == "Category_Diagram")
					{
						mResult = true;
					}
				}
				return mResult;
			}
		}

	}
}
