/*
 * Shows a chooser dialog listing the model's projects. The nested Model adds one tree root per
 * live top-level entity and shows only project elements.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;
using Elrevia.Together.InternalAPI.UI.Choosers;
using Elrevia.Together.InternalAPI.UI.Trees;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.Core.Config.UI
{
	internal class ProjectChooser : ElementChooser
	{
		public ProjectChooser()
			: base(new ElementTreeView(new Model()))
		{
			this.HelpKeyword = 15038;
			this.Text = ResManager.CallerResourceProvider().GetString("SelectCurrentProjectDialog.caption");
		}

		private class Model : ElementTreeModel
		{
			public Model()
			{
				// With no model instance, the tree has no roots. Entities that are deleted, or
				// that carry a "$libraryImport" property, are skipped.
				if (ModelAccess.getInstance() != null)
				{
					EntityEnumeration entities = ModelAccess.getInstance().childEntities();
					while (entities.hasMoreElements())
					{
						Entity project = entities.next();
                        if (!project.isDeleted() &&
                            project.getPropertyValue("$libraryImport") == null)
                        {
					        AddRoot(project.getUniqueName().getID());
                        }
					}
				}
			}

			/// <summary>
			/// Tests the metaclass taken from the unique name, so only non-deleted Project elements
			/// appear and any other children stay hidden.
			/// </summary>
			public override bool IsElementVisible(Element element)
			{
				return (!element.isDeleted() && element.getUniqueName().getMetaclass() == "Project");
			}
		}
	}
}
