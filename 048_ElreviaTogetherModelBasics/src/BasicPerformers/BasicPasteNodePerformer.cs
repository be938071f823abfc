/*
 * Decides whether a single element may be copied or moved into a container, and both checks share
 * one rule. A reference-collection target is first replaced by its parent. The element's
 * meta-category then decides: diagrams may go only into a Project or Package, and never between
 * two diagram-category elements. Nodes may go only where the container accepts their registration
 * class. A permitted result is then narrowed: both sides must be in design projects with equal
 * profiles, or both outside design projects.
 */
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Utils;

using Elrevia.Together.OpenAPI3.Model.Extension.Performers;

using Elrevia.Together.OpenAPI3.Config;

using Elrevia.Together.InternalAPI.Util;

namespace Elrevia.Together.ModelBasics.BasicPerformers 
{
	public abstract class BasicPasteNodePerformer : BasicPasteElementPerformer
	{
		protected override bool CanCopy(Element element, 
			Entity container, IClipboardBuffer buffer, Entity template)
		{
			return CanPasteNode(element, container, template, true);
		}
		
		protected override bool CanMove(Element element, 
			Entity container, Entity template)
		{
			return CanPasteNode(element, container, template, false);
		}
		
		private bool CanPasteNode(Element element, 
			Entity container, Entity template, bool copying)
		{
			bool result = false;
			
			if (element != null && container != null)
			{
				// Reassigning the parameter makes both meta lookups and the project checks below
				// use the owning element.
				if (container is ReferenceCollection)
					container = container.getParent();
				// The source meta info comes from the entity behind the element, so a reference is
				// judged by what it refers to.
				MetaInfo sourceMetaInfo = ModelAccess.getInstance().getMetaInfo(ModelSearchHelper.GetEntity(element));
				MetaInfo destMetaInfo = ModelAccess.getInstance().getMetaInfo(container);
				//	We can't modify design elements directly.
				if ("Category_Diagram" == sourceMetaInfo.TheMetaCategory &&
					"Category_Diagram" == destMetaInfo.TheMetaCategory)
					result = false;
				else
				{
					// Any other source category leaves result false.
					switch (sourceMetaInfo.TheMetaCategory)
					{
						case "Category_Diagram":
							result = "Project" == destMetaInfo.TheMetaclass || 
								"Package" == destMetaInfo.TheMetaclass;
							break;
						case "Category_Node":
							// The target is cast to Container, and that object decides whether it
							// accepts a child of this registration class.
							result = ((Container)container).canCreateChildEntity(sourceMetaInfo.TheRegistrationClass, template);
							break;
					}
				}
				//	Use physical part of model (design model) check
				if (result)
				{
					//	We can copy/move elements between design models only(!) not between design model and something else
					bool sourcePhysical = ProjectUtils.IsDesignProject(element);
					bool destPhysical = ProjectUtils.IsDesignProject(container);
					// For example, design to design with equal profiles passes, design to
					// non-design fails, and two non-design sides pass.
					if (sourcePhysical && (destPhysical == true))
					{//	Check Source and Destination profiles
						string sourceProfile = ProjectUtils.GetProfile(element);
						string destProfile = ProjectUtils.GetProfile(container);
						result = (sourceProfile == destProfile);
					}
					else if (!sourcePhysical && !destPhysical)
						result = true;
					else
						result = false;
				}
			}
			return result;
		}
	}
}
