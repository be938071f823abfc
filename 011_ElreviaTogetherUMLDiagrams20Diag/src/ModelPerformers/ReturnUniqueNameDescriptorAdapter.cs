/*
 * Supplies the unique-name descriptor for a return message in a sequence diagram, keyed to one
 * wrapped MSElement. Its UIN is built on demand from that element's source through MStorageHelper
 * and then cached, and equality and hashing both follow the wrapped element instance.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils.UniqueName;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers.MessageStorage;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers
{
    public class ReturnUniqueNameDescriptorAdapter:UniqueNameDescriptorAdapter
    {
        /// <summary>
        /// Holds the computed UIN; it stays null until the first getUin call fills it.
        /// </summary>
        private String myUin = null;
        private MSElement myMSElement = null;

        public ReturnUniqueNameDescriptorAdapter(MSElement msElement)
            : base("SD20_return", 
            "Return")
        {
            this.myMSElement = msElement;
        }
        public ReturnUniqueNameDescriptorAdapter(UniqueNameDescriptor origin) : base(origin)
        {}
        
        public ReturnUniqueNameDescriptorAdapter(string metaclass, string name) : base(metaclass, name){}

        /// <summary>
        /// Only the first call queries MStorageHelper; later calls return the same cached string.
        /// </summary>
        public override String getUin()
        { 
            if (this.myUin == null) 
            { 
                this.myUin = MStorageHelper.GetReturnUIN(
                    this.myMSElement.getSource(),
                    "sd20_message"); 
            }
            return this.myUin; 
        }
        /// <summary>
        /// Compares the wrapped elements by reference, so the object casts keep any overloaded ==
        /// from being used; this matches GetHashCode.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is ReturnUniqueNameDescriptorAdapter &&
                (object)this.myMSElement == (object)(obj as ReturnUniqueNameDescriptorAdapter).myMSElement)
                return true;
            return false;
        }
        public override int GetHashCode()
        {
            return this.myMSElement.GetHashCode();
        }
    }
}
