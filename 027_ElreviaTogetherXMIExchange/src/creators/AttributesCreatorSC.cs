using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.creators{
	/// <summary>
	/// Attributes creator.
	/// </summary>
	public class AttributesCreatorSC : StandardNodeCreator{

        /// <summary>
        /// Return Attribute Metaclass.
        /// </summary>
        protected internal override string getmetaclass(XMIElement parent, XMIElement element) {
            // The parent's entity must already exist, because its metaclass is read without a null
            // check.
            XMIAttribute xmla = (XMIAttribute) element;
            // hack due to interface members are serialized as attributes
            if ("Interface".Equals(parent.getRwiElement().getUniqueName().getMetaclass()))
            {
                // Every attribute under an Interface becomes a property, whatever isProperty says.
                return "rc:Property";
            }

            // Outside interfaces, only attributes flagged as properties become rc:Property. All
            // others become rc:Attribute.
            if (xmla != null && xmla.isProperty())
                return "rc:Property";
            return "rc:Attribute";
        }	
	}
}
