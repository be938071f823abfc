using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.creators
{
	/// <summary>
	/// Class creator in Source Code.
	/// </summary>
	public class ClassCreatorSC : StandardNodeCreator{
        /// <summary>
        /// The extended stereotype. There must possibly done some handling to get the no optional childs to set 
        /// the property. In TJ2 this would have been done in handleChild, the ugly way.
        /// </summary>
        protected internal override Hashtable fillObjectPropertiesTable(Hashtable ht, XMIElement parent, XMIElement element)
        {
            // The table is created only when an extended stereotype exists. Otherwise null is
            // returned and the name-only fallback applies.
            string extendedStereotype = ((XMIClass)element).getExtendedStereotype();
            if ( extendedStereotype != null)
            {
                if ( ht == null)
                    ht = new Hashtable();
                // Hashtable.Add throws if the key is already present, so the table passed in must
                // not already hold EXTENDED_STEREOTYPE.
                ht.Add(XMIPropertySet.EXTENDED_STEREOTYPE, extendedStereotype);
            }
            return ht;
        }

        /// <summary>
        /// The metaclass comes from the XMI class element itself, so a single creator covers every
        /// class kind.
        /// </summary>
        protected internal override string getmetaclass(XMIElement parent, XMIElement element)
        {
            return ((XMIClass)element).getMetaclass();
        }
    }
}
