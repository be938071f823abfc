/*
 * Creates the node for an association class's link aspect from the SciElement carried in the
 * template, and ties the resulting model entity back to that code element.
 */
#region Using Directives

using Elrevia.SCI;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SCI;

    #endregion
namespace Elrevia.Together.ModelPerformers.Create
{
	/// <summary>
	/// This class creates a node corresponding to a lifeline of a diagram link that represents an association class.
	/// </summary>
	[PerformerCapability (MetaType = new string[]{"mt:AssociationClassLinkAspect"})]
	public class CreateAssociationClassLinkAspectPerformer : CreateClassPerformer
	{
		// Returns null when the template carries no SciElement; otherwise the descriptor pairs the
		// attached element with the parent's UIN, and no new code is created.
		protected override  UniqueNameDescriptor Create(Entity parent, string childMetaclass, Entity template)
		{
			UniqueNameDescriptor retUNDescriptor = null;
			SciElement attachedElement = getAttachedSciElement(template);
			if (attachedElement != null)
			{
				retUNDescriptor = SciUinDescriptorAdapter.CreateAssociationClassLinkAspectUNDescriptor(
					attachedElement, parent.getUniqueName().getUin());
			}

			return retUNDescriptor;
		}
		
		protected override  void bindModelElement(Entity entity)
		{
			SciElement codeElement = SciUtils.FindCodeElement(entity);
			if (codeElement != null)
			{
				// setLinkedDescriptor records the entity's unique name against its code element;
				// an entity without a code element is left unbound.
				SciHelperEx helper = (SciHelperEx) SciHelperAccess.SciHelper;
				helper.setLinkedDescriptor(codeElement, entity.getUniqueName());
			}
		}
	}
}
