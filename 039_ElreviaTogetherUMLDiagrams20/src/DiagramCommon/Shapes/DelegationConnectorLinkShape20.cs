/*
 * Defines the link shape drawn for delegation connectors. It is a DiagramLinkShape with a
 * "pointer_arrow" end decoration and a TheSFLinkStyle style. A nested singleton supplies the text
 * of the connector's "@kind" satellite label.
 */
using Elrevia.Together.DrawingSurface;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.Shapes
{
    public class DelegationConnectorLinkShape20: DiagramLinkShape
    {
        public DelegationConnectorLinkShape20(Elrevia.Together.OpenAPI3.Model.Elements.Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest): base(reference, parent, source, dest)
        {
            // The decoration is set in the constructor, so each instance carries it from creation.
            setEndDecoration("pointer_arrow");
        }

        protected override ShapeStyle createStyle()
        {
            return new TheSFLinkStyle();
        }

        public class ConnectorKindSatellitePropertyProvider: ISatellitePropertyProvider
        {
            private static ISatellitePropertyProvider ourInstance;
            private ConnectorKindSatellitePropertyProvider()
            {
            }

            #region Implementation of ISatellitePropertyProvider

            public string GetValue(IDiagramElement diagel, string propertyName)
            {
                return InplaceUtils.addBrackets(((Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap)diagel.ElementReference).getPropertyValue("@kind"), "<<>>");
            }

            #endregion

            /// <summary>
            /// Created on first access and shared after that; the private constructor makes this
            /// property the only way to get an instance.
            /// </summary>
            public static ISatellitePropertyProvider Instance
            {
                get
                {
                    if(ourInstance == null)
                    {
                        ourInstance = new ConnectorKindSatellitePropertyProvider();
                    }
                    return ourInstance;
                }
            }
        }
    }
}
