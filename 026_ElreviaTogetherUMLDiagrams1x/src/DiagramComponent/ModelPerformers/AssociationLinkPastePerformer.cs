/*
 * Handles pasting association links: a link may be moved only when the base rules allow it and its
 * source entity isn't flagged as source code, and the template comes from the shared
 * association-link helper.
 */
using System;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.ModelPerformers
{ 
    public class AssociationLinkPastePerformer : DMPasteLinkPerformer
    {
        protected override bool CanMove(Element element, Entity container, Entity template)
        {
            bool canMove = false;
         
            if( base.CanMove( element, container, template ) )
            {
                // Looks up the link's source entity and compares its $isSourceCode value with
                // Boolean.TrueString ("True"); any other value allows the move.
                Entity ent = ((Link)(ModelSearchHelper.GetEntity( element ) )).Source as Entity;
                canMove = 
                    ((PropertyMap)ent).getPropertyValue( "$isSourceCode" ) !=
                    Boolean.TrueString;
            }

            return canMove;
        }
        protected override Entity GetTemplate(Element element, Entity template)
        {
            return DMPerformerUtil.GetAssociationLinkTemplate(element);
        }
    }
}
