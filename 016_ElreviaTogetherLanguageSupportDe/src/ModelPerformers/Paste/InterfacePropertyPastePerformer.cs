using Elrevia.Together.DiagramClass.ModelPerformers.Paste;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Paste
{
   /// <summary>
   /// This class enables drag & drop inside of an interface node (for moving an operation node); this
   /// action is forbidden by the C# performer.
   /// </summary>
   class InterfacePropertyPastePerformer : ClassPastePerformer
   {
      // -------------------------------------------------
      /// <summary>
      /// Constructor.
      /// </summary>
      public InterfacePropertyPastePerformer()
      {
      }

      // -------------------------------------------------
      /// <summary>
      /// This method enables a dro&jump inside of an interface node.
      /// </summary>
      protected override bool CanPaste(Element element, Entity container, Entity template)
      {
         if(!base.CanPaste(element, container, template))
         {
            return false;
         }

         // The extra checks apply only when the drop target is an interface; every other target
         // keeps the base answer.
         if(((PropertyMap)container).getPropertyValue("$registrationClass") == DelphiConstants.INTERFACE)
         {
            Entity operation = GetEntity(element);
            if (operation == null)
            {
               return false;
            }
            // An element with no parent cannot be proven to come from an interface, so the drop is
            // refused.
            Entity parent = operation.getParent();
            if (parent == null)
            {
               return false;
            }
            // Only members already inside an interface may move into an interface; this keeps
            // class members out of interfaces.
            if (((PropertyMap)parent).getPropertyValue("$registrationClass") != DelphiConstants.INTERFACE)
            {
               return false;
            }
         }
         return true;
      }
   }
}
