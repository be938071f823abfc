/*
 * Decides whether a dependency link may be created. For templates stereotyped "supports", the
 * client must be a plain component and the supplier a component interface. Other dependency links
 * are refused only when the parent is a component interface.
 */
using System;
using Elrevia.Together.ModelBasics;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.ModelPerformers
{ 
    public class DependencyLinkCreatePerformer : DMCreateLinkPerformer
    {
        protected override bool CanCreate(Entity parent, String childMetaclass,Entity template, Entity source, Entity destination)
        {
            bool canCreate = base.CanCreate(parent, childMetaclass, template, source, destination);
            if( canCreate )
            {
                String stereotype = getTemplateElementProperty(template,"@stereotype");
                // Supports links with both ends known check client and supplier; with an end
                // missing, the parent must be a plain component, so a null parent refuses.
                if( stereotype == "supports" )
                {
                    if( destination != null && source != null )
                        canCreate = CheckParticipants( source , destination );
                    else
                        canCreate = IsComponent( parent );
                }
                else
                {
                    // Non-supports dependency links are allowed under any parent except a
                    // component interface, including a null parent.
                    canCreate = !IsComponentInterface( parent );
                }
            }
            return canCreate;
        }

        /// <summary>
        /// Example: a plain Component to an interface Component passes; two plain Components, or an
        /// interface as client, fail.
        /// </summary>
        protected bool CheckParticipants(Element client,  Element supplier)
        {
            bool canCreate = IsComponent(client) && IsComponentInterface(supplier) ;
            return canCreate;
        }
        
        /// <summary>
        /// True only for metaclass "Component" with stereotype "interface"; null gives false.
        /// </summary>
        protected bool IsComponentInterface(Element element)
        {
            bool result = false;
            if ( element != null )
            {
                String metaclass = element.getUniqueName().getMetaclass();
                String stereotype = ((PropertyMap)element).getPropertyValue(
                                                        "@stereotype" );
                result = ( "Component" == metaclass 
                             && "interface" == stereotype );
            }

            return result;
        }

        /// <summary>
        /// True for metaclass "Component" with any stereotype except "interface", including no
        /// stereotype; null gives false.
        /// </summary>
        protected bool IsComponent(Element element)
        {
            bool result = false;
            if ( element != null )
            {
                String metaclass = element.getUniqueName().getMetaclass();
                String stereotype = ((PropertyMap)element).getPropertyValue(
                                                        "@stereotype" );
                result = ( "Component" == metaclass 
                             && "interface" != stereotype);
            }

            return result;
        }
    }
}
