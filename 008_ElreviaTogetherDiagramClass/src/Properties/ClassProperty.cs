/*
 * Inspector property base for class-diagram properties; it adds ParentEntity, the entity that
 * contains the inspected element.
 */
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.DiagramClass.Properties
{
    public class ClassProperty : InspectorProperty
    {
        public ClassProperty(IPropertyDescriptor descriptor, Element element, string propertyName)
              : base(descriptor, element, propertyName)
        {
        }

        /// <summary>
        /// For a Reference, the parent is taken from the referenced entity rather than from the
        /// reference itself; for any other element it is the element's own parent. Returns null
        /// when there is no model element.
        /// </summary>
        protected Entity ParentEntity
        {
            get
            {
                Entity parentEntity = null;
                Element thisElement = ModelElement;
                if (thisElement != null)
                {
                    if (thisElement is Reference)
                    {
                        Reference reference = thisElement as Reference;
                        if (reference != null)
                        {
                            parentEntity = ((Element)reference.getEntity()).getParent();
                        }
                    }
                    else
                    {
                        parentEntity = thisElement.getParent();
                    }
                }

                return parentEntity;
            }
        }
    }
}
