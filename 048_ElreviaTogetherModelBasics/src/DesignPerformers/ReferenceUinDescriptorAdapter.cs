using System;
using Elrevia.Together.DesignModel.DSModel;

namespace Elrevia.Together.ModelBasics.DesignPerformers
{
    using Elrevia.Together.InternalAPI.Util.Persistence;
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.OpenAPI3.Model.Utils.UniqueName;

    /// <summary>
    /// Provides name representation for the <tt>IDSReference</tt> element in unconverted source-code-created model.
    /// </summary>
    public class ReferenceUinDescriptorAdapter : UniqueNameDescriptorAdapter
    {
        /// <summary>
        /// Designmodel element.
        /// </summary>
        private IDSDiagramElement myDSReference;


        /// <summary>Initializes a new instance of the ReferenceUinDescriptorAdapter class.</summary>
        /// <param name="dsReference">Reference.</param>
        public ReferenceUinDescriptorAdapter(IDSDiagramElement dsReference) : base(null, null)
        {
            // The base receives nulls; every member that callers use is overridden to read from
            // the design reference instead.
            this.myDSReference = dsReference;
        }

        /// <summary>
        /// Gets Uin.
        /// </summary>
        /// <returns>Uin.</returns>
        public override string getUin()
        {
            return this.myDSReference.Uid;
        }

        /// <summary>
        /// Gets IdentityObject.
        /// </summary>
        /// <returns>IdentityObject.</returns>
        public override object getIdentityObject()
        {
            return this.myDSReference;
        }

        /// <summary>
        /// Gets MetaClass.
        /// </summary>
        /// <returns>MetaClass.</returns>
        public override string getMetaclass()
        {
            string originUid = DSUtils.UinHelper.getElementUidByReference(this.myDSReference);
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
            return this.myDSReference.Uid;
        }

        /// <summary>
        /// Gets AutoSourceId.
        /// </summary>
        /// <returns>AutoSourceId.</returns>
        public override int getAutoSourceId()
        {
            // -1 is returned for every design reference.
            return -1;
        }

        /// <summary>Determines whether two object instances are equal.</summary>
        /// <param name="other">Other.</param>
        /// <returns>whether objects are equal.</returns>
        public override bool Equals(object other)
        {
            ReferenceUinDescriptorAdapter otherE = other as ReferenceUinDescriptorAdapter;
            // Equality and the hash code both depend only on the wrapped design element, so
            // adapters for the same element are equal.
            return otherE != null && this.DesignElement.Equals(otherE.DesignElement);
        }

        /// <summary>Returns the hash code for this instance.</summary>
        /// <returns>The hash code for this instance.</returns>
        public override int GetHashCode()
        {
            return this.myDSReference.GetHashCode();
        }

        /// <summary>Determines is element reference.</summary>
        /// <returns>is element reference.</returns>
        public override bool IsReference()
        {
            return true;
        }

        /// <summary>Returns Language.</summary>
        /// <returns>Language.</returns>
        public override string getLanguage()
        {
            return "design";
        }

        /// <summary>Gets the Design Element this UniqueName descriptor was crated for.</summary>
        public IDSDiagramElement DesignElement
        {
            get
            {
                return this.myDSReference;
            }
        }

        /// <summary>Gets OriginUin.</summary>
        /// <returns>OriginUin.</returns>
        public override string getOriginUin()
        {
            string destinationUin = null;
            // An autodependency runtime Uin is returned unchanged. Any other origin is resolved to
            // its referenced Uin.
            if (UniqueNameUtil.isAutodependencyRuntimeUin(this.DesignElement.OriginUid))
            {
                destinationUin = this.DesignElement.OriginUid;
            }
            else
            {
                destinationUin = DSUtils.UinHelper.getReferencedUin(this.DesignElement);
            }

            return destinationUin;
        }

        /// <summary>Gets element kind.</summary>
        /// <returns>element kind.</returns>
        public override string getElementKind()
        {
            return "reference";
        }

    }
}
