using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.DesignModel.DSModel;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers
{
    /// <summary>
    /// Dynamc Link Create Performer.
    /// </summary>
    public class DynamicLinkReferenceCreatePerformer : ReferenceCreatePerformer
    {
        /// <summary>
        /// Create Reference UIN Descriptor.
        /// </summary>
        /// <param name="reference">The DiagramElement.</param>
        /// <returns>IReferenceUinDescriptor.</returns>
        protected override UniqueNameDescriptor createReferenceUinDescriptor(IDSDiagramElement reference)
        {
            return new DynamicReferenceUinDescriptorAdapter(reference);
        }
    }

    /// <summary>
    /// UIN descriptor adapter for dynamic link.
    /// </summary>
    internal class DynamicReferenceUinDescriptorAdapter : ReferenceUinDescriptorAdapter
    {
        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="DynamicReferenceUinDescriptorAdapter"/> class.
        /// </summary>
        /// <param name="referenceDSElement">The reference design model element.</param>
        public DynamicReferenceUinDescriptorAdapter(IDSDiagramElement referenceDSElement)
            : base(referenceDSElement)
        {
        }

        /// <summary>
        /// Gets the origin uin.
        /// </summary>
        /// <returns>The origin uin.</returns>
        public override string getOriginUin()
        {
            // The origin UIN comes directly from the design element's OriginUid rather than from
            // the base adapter's lookup.
            string originUin = this.DesignElement.OriginUid;
            return originUin;
        }
    }
}
