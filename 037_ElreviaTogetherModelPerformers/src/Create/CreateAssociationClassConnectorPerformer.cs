#region Using Directives
using Elrevia.SCI;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
#endregion
namespace Elrevia.Together.ModelPerformers.Create
{
	/// <summary>
	/// This class creates a diagram link between an association class and a class if other parts of the lifeline are
	/// created.
	/// </summary>
	[PerformerCapability (MetaType = new string[]{"mt:AssociationClassConnectorAspect"})]
	public class CreateAssociationClassConnectorPerformer : SciCreateLinkPerformer
	{

		/// <returns>UniqueNameDescriptor of created link or null</returns>
		protected override UniqueNameDescriptor Create(
			Entity parent, string childMetaclass, Entity template, Entity source, Entity destination)
		{
			UniqueNameDescriptor newElementDescriptor = null;

			// The connector is a self-link on the parent's own code element, so both ends are the
			// same element and it takes that element's name.
			SciElement codeElement = SciUtils.FindCodeElement(parent);
			if (codeElement != null) 
			{
				newElementDescriptor = SciUinDescriptorAdapter.CreateLinkUNDescriptor("AssociationClassConnectorAspect", codeElement.Name, codeElement, codeElement); //$NON-NLS-1$
			}

			return newElementDescriptor;
		}
	}
}
