using Elrevia.Together.DesignModel.DSModel;

namespace Elrevia.Together.ModelBasics.DesignPerformers
{
    using Elrevia.Together.InternalAPI.Util.Persistence;
    using Elrevia.Together.OpenAPI3.Model.Elements;


    /// <summary>
    /// Provides name representation for the <tt>IDSReference</tt> element in unconverted source-code-created model.
    /// </summary>
    public class PropertyReferenceUinDescriptorAdapter : ReferenceUinDescriptorAdapter
    {
        /// <summary>
        /// Property name.
        /// </summary>
        private string myPropertyName;

        /// <summary>
        /// Origin Uin.
        /// </summary>
        private string myOriginUin;

        /// <summary>Initializes a new instance of the PropertyReferenceUinDescriptorAdapter class.</summary>
        /// <param name="dsReference">Design Storage IDSReference.</param>
        /// <param name="property">Change property name.</param>
        /// <param name="originUin">OriginUin.</param>
        public PropertyReferenceUinDescriptorAdapter(IDSDiagramElement dsReference, string property, string originUin) : base(dsReference)
        {
            // The property name is stored but no method shown here reads it; getName and getUin
            // both return the reference's own Uid.
            this.myPropertyName = property;
            this.myOriginUin = originUin;
        }

        /// <summary>
        /// Gets Uin.
        /// </summary>
        /// <returns>Uin.</returns>
        public override string getUin()
        {
            // This returns the reference's own Uid, not the origin's, so two property references
            // to one class still get distinct Uins.
            return this.DesignElement.Uid;
        }

        /// <summary>
        /// Gets MetaClass.
        /// </summary>
        /// <returns>MetaClass.</returns>
        public override string getMetaclass()
        {
            // The metaclass is read from the element the reference points at. A source-code PUIN
            // is looked up in the OpenAPI model, and any other Uid in the design model.
            string originUid = DSUtils.UinHelper.getElementUidByReference(this.DesignElement);
            string metaclass = null;
            if (!UniqueNameUtil.isSourceCodePUIN(originUid))
            {
                IDSElement origin = DesignModelAccess.Model.FindByUid(originUid);
                metaclass = origin == null ? null : origin.getProperty("$metaclass");
            }
            else
            {
                Element origin = Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess.getInstance().findElement(originUid);
                metaclass = origin == null ? null : origin.getPropertyValue("$metaclass");
            }

            return metaclass;
        }

        /// <summary>
        /// Gets Name.
        /// </summary>
        /// <returns>Name.</returns>
        public override string getName()
        {
            return this.DesignElement.Uid;
        }

        /// <summary>Gets OriginUin.</summary>
        /// <returns>OriginUin.</returns>
        public override string getOriginUin()
        {
            // This returns the Uin of the owning class passed in by the caller, not the referenced
            // Uin that the base class computes.
            return this.myOriginUin;
        }

        /// <summary>Gets element kind.</summary>
        /// <returns>element kind.</returns>
        public override string getElementKind()
        {
            return "property-reference";
        }
    }
}
