/*
 * Moves a namespace dependency link into the default class diagram found for the target container,
 * not into the container itself. It keeps the inherited CanMove rule that blocks autodependency
 * links. After the move, the link's diagram element takes as its source the uid derived from that
 * default diagram's uin.
 */
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.InternalAPI.Util.Persistence;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Paste
{
    /// <summary>
    /// Link performer, that puts any link in any diagram to the default class diagram.
    /// </summary>
    public class NamespaceDependencyLinkPastePerformer : DependencyLinkPastePerformer
	{
		public NamespaceDependencyLinkPastePerformer ()
		{
		}

        protected override UniqueNameDescriptor Move(
			Element element,
			ref Entity container,
			Entity template)
		{
			Entity newParent = ModelSearchHelper.FindDefaultClassDiagram( container );
			UniqueNameDescriptor result = null;

			result = DMPerformerUtil.MoveElement( element, newParent, template );

			IDSDiagramElement dsElement = DMPerformerUtil.FindDSElement( 
				element ) as IDSDiagramElement;
			// An element with no diagram counterpart is still moved but gets no new source.
			if (dsElement != null)
            {
				dsElement.setSource( DSUtils.UinHelper.getUid( newParent.getUniqueName().getUin() ) );
            }

			return result;
		}
	}
}
