/*
 * Creates an association end as an association link whose member is placed in the association
 * class named by the parent's UIN, and marks the resulting field with "$metaclass" =
 * "AssociationEnd".
 */
#region Using Directives
using System;

using Elrevia.SCI;
using Elrevia.Together.InternalAPI.Util.Persistence;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

#endregion
namespace Elrevia.Together.ModelPerformers.Create
{
	/// <summary>
	/// This class is a performer that should create allowed link of type AssociationEnd.
	/// </summary>
	[PerformerCapability(MetaType = new String[]{"mt:AssociationEnd"})]
	public class CreateAssociationEndPerformer :  CreateAssociationLinkPerformer
	{
		protected override Entity GetParent(Entity parent)
		{
			// The parent UIN is mapped by extractAssociationClassUin; if no element is found, or
			// it is not an Entity, null is returned and the base Create makes no member.
			Entity association = ModelAccess.getInstance().findElement(
				UniqueNameUtil.extractAssociationClassUin(parent.getUniqueName().getUin())) as Entity;
			return association;
		}

		protected override void BeforeCommit(Entity newEntity, Entity template)
		{
            // The entity is bound before its field is looked up, and template properties are
            // applied after the doc comment is set.
            bindModelElement(newEntity);
			SciField field = SciUtils.FindCodeElement(newEntity) as SciField;
			if (field != null)
			{
				SciUtils.SetDocCommentProperty(field, "$metaclass", "AssociationEnd");
			}
			setPropertiesFromTemplate(newEntity, template);
		}
	}
}
