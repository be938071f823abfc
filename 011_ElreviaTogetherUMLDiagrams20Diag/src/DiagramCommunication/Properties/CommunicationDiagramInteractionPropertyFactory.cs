/*
 * Inspector property factory for the "_interaction" property of the communication diagram, the
 * name ModelProvider also registers a CProperty performer for. It puts the property in the general
 * category and creates properties that are always read-only.
 */
using Elrevia.Together.OpenAPI3;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.Properties
{
    internal class CommunicationDiagramInteractionPropertyFactory : PropertyFactory
    {
        public CommunicationDiagramInteractionPropertyFactory(string displayName, string description,
            Elrevia.Together.OpenAPI3.Resources.IResProvider resProvider)
            : base("$property.interaction20.communicationDiagram.interaction", "_interaction", null,
            "$property.category.general", displayName, description, resProvider)
        {
        }

        public override IProperty CreateProperty(Element element)
        {
            // The factory itself is passed as the descriptor of each created property.
            return new CommunicationDiagramInteractionProperty(this, element, PropertyName);
        }

        internal class CommunicationDiagramInteractionProperty : InspectorProperty
        {
            public CommunicationDiagramInteractionProperty(IPropertyDescriptor descriptor, Element element, string propertyName)
                : base(descriptor, element, propertyName)
            {
            }

            protected override bool IsReadOnly()
            {
                // Returning true keeps the linked interaction from being edited through the
                // inspector.
                return true;
            }
        }
    }
}
