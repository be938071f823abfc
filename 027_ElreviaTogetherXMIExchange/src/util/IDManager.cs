using System;
using System.Collections;


using Uin = Elrevia.Together.OpenAPI3.Model.Elements.UniqueName;
using Entity = Elrevia.Together.OpenAPI3.Model.Elements.Entity;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.XMIExchange.util
{
    [Serializable]
    public class IDManager : Hashtable
    {

        private int myNextIDNumber;
        private String myStringPart;

        /**
		 * We have to use separate instances of IdManager for each XMLWriter being created or imported, since ID must be unique within the xml document.
		 * @param str unique for each instance of the IDManager string to generate id, it is string common part, as base subtype name and etc.
		 */
        public IDManager(String str)
        {
            myStringPart = str;
            myNextIDNumber = 0;
        }

        /**
		 Gets if for element. If element id not exists it adds it to hash and id for it with nextIDNumber counter value.
		 * @return for element implements unique id
		 */
        public virtual String getID(Object element)
        {
            // Null gets an empty id and is not stored or counted.
            if (element == null)
            {
                return "";
            }

            Object uin = element;
            // Model elements are keyed by unique name, so different objects for the same element
            // share one id.
            if (element is Element)
            {
                uin = ((Element)element).getUniqueName();
            }

            if (ContainsKey(uin))
            {
                return (String)this[uin];
            }

            String retStr = myStringPart + '.' + myNextIDNumber;
            Object obj = this[uin];
            this[uin] = retStr;
            myNextIDNumber++;

            return retStr;
        }

    }
}
