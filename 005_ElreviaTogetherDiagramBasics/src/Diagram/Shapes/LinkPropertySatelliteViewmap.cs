/*
 * Describes how a satellite shape for one property of a link is built. The constructors chain down
 * to one that stores the satellite property provider, the position prescription and the read-only
 * flag, with the provider null and read-only false when not given; createTopShape then passes all
 * three, together with the property name, to a new LinkPropertySatelliteShape.
 */
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.Diagram.Basics.Diagram.Shapes
{
    /**
 *
 * Describes how the satellite shape for specific property should be built
 */

    public class LinkPropertySatelliteViewmap : PropertySatelliteViewmap
    {
        protected bool myReadOnly;
        protected int myPositionPrescription;
        protected ISatellitePropertyProvider mySatellitePropertyProvider;

        public LinkPropertySatelliteViewmap(string propName, int positionPrescription) : this(propName, positionPrescription, false)
        {
        }

        public LinkPropertySatelliteViewmap(string propName, int positionPrescription, bool readOnly)
                :this(propName, null, positionPrescription, readOnly)
        {
        }

        public LinkPropertySatelliteViewmap(string propName, 
                                            ISatellitePropertyProvider valueConverter,
                                            int positionPrescription) 
                                            : this(propName, valueConverter, positionPrescription, false)
        {
        }

        /// <summary>
        /// The read-only flag goes both to the base viewmap and into myReadOnly, which
        /// createTopShape reads.
        /// </summary>
        public LinkPropertySatelliteViewmap(string propName,
                                             ISatellitePropertyProvider valueConverter, 
                                            int positionPrescription,
                                            bool readOnly)
            : base(propName, readOnly)
        {
            mySatellitePropertyProvider = valueConverter;
            myPositionPrescription = positionPrescription;
            myReadOnly = readOnly;
        }



        /// <summary>
        /// Each call builds a new shape with the values stored at construction, so every satellite
        /// from this viewmap shares the same provider, position prescription and read-only flag.
        /// </summary>
        protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
        {
            return new LinkPropertySatelliteShape(reference, parent, PropertyName, 
                mySatellitePropertyProvider,
                myPositionPrescription, myReadOnly);
        }



    }
}
