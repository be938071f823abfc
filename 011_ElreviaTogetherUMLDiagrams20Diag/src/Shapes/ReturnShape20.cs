/*
 * Draws the reply message link with a pointer arrow at its start, a custom border style and level
 * 10. Its two nested providers compute satellite text for a reply through the shared
 * ReturnLinkInplaceHelper instance. One returns the full reply label and the other the stereotype.
 */
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes
{
    public class ReturnShape20 : DiagramLinkShape
    {
        const string STEREO_1 = "1_stereo";
        const string LABEL_2 = "2_label";

        public ReturnShape20(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest)
            : base(reference, parent, source, dest)
        {
            setOldStyleStartDecoration("pointer_arrow");
        }

        protected override ShapeStyle createStyle()
        {
            return StyleFactory.Instance.createCustomBorderStyle();
        }

        public override int Level
        {
            get
            {
                return 10;
            }
        }

        public class LabelSatellitePropertyProvider : ISatellitePropertyProvider
        {
            private static ISatellitePropertyProvider ourInstance;

            private LabelSatellitePropertyProvider()
            {}

            public string GetValue(IDiagramElement diagel, string propertyName)
            {
                // The property name is ignored. Passing false for replyShown keeps the attr=
                // prefix and the :ret suffix, for example "r=foo(x):int".
                return ReturnLinkInplaceHelper.Instance.GetDisplayString(diagel.ElementEntity, false);
            }

            public static ISatellitePropertyProvider Instance
            {
                get
                {
                    // Lazily creates the single provider; the private constructor allows no other
                    // instances.
                    if (ourInstance == null)
                    {
                        ourInstance = new LabelSatellitePropertyProvider();
                    }

                    return ourInstance;
                }
            }
        }

        public class StereotypeSatellitePropertyProvider : ISatellitePropertyProvider
        {
            private static ISatellitePropertyProvider ourInstance;

            private StereotypeSatellitePropertyProvider()
            {}

            public string GetValue(IDiagramElement diagel, string propertyName)
            {
                // Reads call_stereotype, because ReturnLinkInplaceHelper inherits
                // GetStereotypeString unchanged. The property name is ignored.
                return ReturnLinkInplaceHelper.Instance.GetStereotypeString(diagel.ElementEntity);
            }

            public static ISatellitePropertyProvider Instance
            {
                get
                {
                    if (ourInstance == null)
                    {
                        ourInstance = new StereotypeSatellitePropertyProvider();
                    }

                    return ourInstance;
                }
            }
        }
    }
}
