/*
 * Shows a sequence diagram's interaction in the inspector as a read-only value with no custom
 * editor; the nested property overrides only IsReadOnly.
 */
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Properties
{

    internal class SequenceDiagramInteractionPropertyFactory : PropertyFactory
    {
        public SequenceDiagramInteractionPropertyFactory(string displayName, string description, IResProvider resProvider) : base("$property.interaction20.sequenceDiagram.interaction", "_interaction", null, "$property.category.general", displayName, description, resProvider)
        {
        }

        public override IProperty CreateProperty(Element element)
        {
            // Unlike the other factories here, this passes the element as is, without resolving it
            // to its entity.
            return new SequenceDiagramInteractionProperty(this, element, base.PropertyName);
        }

        internal class SequenceDiagramInteractionProperty : InspectorProperty
        {
            public SequenceDiagramInteractionProperty(IPropertyDescriptor descriptor, Element element, string propertyName)
                : base(descriptor, element, propertyName)
            {
            }

            /// <summary>
            /// Always true, so the value cannot be changed from the inspector.
            /// </summary>
            protected override bool IsReadOnly()
            {
                return true;
            }
        }
    }
}
