/*
 * Adapts a unique-name descriptor for a diagram message: its UIN is looked up lazily from the
 * message's source and cached, and equality and hashing follow the wrapped MSElement reference
 * rather than the name.
 */
using System;
using System.Windows.Forms;

using Elrevia.Together.OpenAPI3.Model.Utils.UniqueName;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers.MessageStorage;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers {
  public class MessageUniqueNameDescriptorAdapter : UniqueNameDescriptorAdapter {

    /// <summary>
    /// Only this constructor stores an element; adapters built otherwise get a UIN only if myUin is
    /// already set, else null.
    /// </summary>
    public MessageUniqueNameDescriptorAdapter(MSElement msElement) : base("SD20_Message", "Message") {
      myMSElement = msElement;
    }


    public MessageUniqueNameDescriptorAdapter(UniqueNameDescriptor origin) : base(origin) {}


    public MessageUniqueNameDescriptorAdapter(string metaclass, string name) : base(metaclass, name) {}


    public override string getUin() {
      // Null marks "not yet computed", so a null lookup result is retried on later calls.
      if (myUin == null && myMSElement != null) {
        myUin = MStorageHelper.GetMessageUIN(myMSElement.getSource(), "sd20_message");
      }
      return myUin;
    }


    public override bool Equals(object obj) {
      // Casting both sides to object forces reference comparison, so two adapters without an
      // element are equal.
      if (obj is MessageUniqueNameDescriptorAdapter && (System.Object)myMSElement == (System.Object)(obj as MessageUniqueNameDescriptorAdapter).myMSElement) {
        return true;
      }
      return false;
    }



    public override int GetHashCode() {
      // Consistent with Equals: adapters sharing an element share its hash, and element-less ones
      // all hash to 0.
      return myMSElement != null ? myMSElement.GetHashCode() : 0;
    }
      
      
      private string myUin;
      private MSElement myMSElement;
  }

}
