/*
 * Guards the @stereotype property of a Component. Setting it to "interface" is refused if any
 * child entity isn't a link starting at this component, or if such a link is of metaclass
 * "Dependency Link" or "Association Link". Any other value, or a component with no children, goes
 * straight to the base check.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;

namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.ModelPerformers
{ 
    public class ComponentStereotypePropertyPerformer : PropertyPerformer
    {
        public ComponentStereotypePropertyPerformer(String propName) : base( propName )
        {
        }

        protected override bool CanSetValue( Element element, String propName, String propValue,Element template)
        {
            if( "interface" == propValue )
            {
                // Walks the child entities of the element. The first child that fails a check ends
                // the walk with false, so a single non-link child blocks the change.
                EntityEnumeration enumr = ((Container)(element as Entity)).childEntities();
                while( enumr.hasMoreElements() )
                {
                    Entity supportLink = enumr.next();
                    if( LinkHelper.IsLink( supportLink )
                     && ((Link)supportLink).Source == element  )
                    {
                        // Example: an outgoing child link of metaclass "Dependency Link" makes the
                        // change to "interface" fail; outgoing links of any other metaclass let
                        // the walk continue.
                        String metaclass = supportLink.getUniqueName().getMetaclass();
                        if( "Dependency Link" == metaclass ||
                            "Association Link" == metaclass )
                            return false;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            return base.CanSetValue( element , propName , propValue , template );
        }

    }
}
