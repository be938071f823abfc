using Elrevia.Together.InternalAPI.Util.Persistence;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Paste
{
    /// <summary>
    /// Link performer that override default Together Link performer.
    /// The goal of this customization is to keep automatically created dependency links from being moved.
    /// </summary>
    public class DependencyLinkPastePerformer : DMPasteLinkPerformer
	{
		public DependencyLinkPastePerformer ()
		{
		}
        /// <summary>
        /// Adds correction of moving autodependencies
        /// </summary>
        /// <param name="element">Element to move</param>
        /// <param name="container">Container, where the element should be moved</param>
        /// <param name="template">Template for element copying</param>
        /// <returns>True if element can be moved, otherwise - false</returns>
        protected override bool CanMove(
			Element element,
			Entity container,
			Entity template)
		{
			bool result = false;
            // Automatically created dependency links are never moved, whatever the base rules
            // allow.
            if (!UniqueNameUtil.isAutodependencyRuntimeUin(((Entity)element).getUniqueName().getUin()))
            {
                result = base.CanMove(element, container, template);
            }
			return result;
		}

        /// <summary>
        /// Move link element to the default class diagram of the container.
        /// </summary>
        /// <param name="element">Element to move</param>
        /// <param name="container">Container, where to move</param>
        /// <param name="template">Template, that contains paste rules</param>
        /// <returns>New unique name for moved element</returns>
		protected override Elrevia.Together.OpenAPI3.Model.Elements.UniqueNameDescriptor Move( 
			Element element,
			ref Entity container,
			Entity template)
		{
			// The link always lands in the default class diagram of the container, not in the
			// container itself.
			Entity newParent = ModelSearchHelper.FindDefaultClassDiagram(container);
			UniqueNameDescriptor result = null;

			result = DMPerformerUtil.MoveElement(element, newParent, template);
            
			IDSDiagramElement dsElement = DMPerformerUtil.FindDSElement( 
                element ) as IDSDiagramElement;
			if (dsElement != null)
            {
                // The source is set to the container, not to the diagram the link was placed in.
                dsElement.setSource(DSUtils.UinHelper.getUid(container.getUniqueName().getUin()));
            }
            
			return result;
		}
	}
}
