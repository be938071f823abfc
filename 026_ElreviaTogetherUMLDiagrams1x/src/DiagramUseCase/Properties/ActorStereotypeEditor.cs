/*
 * Offers actor stereotypes in a combo box from a fixed four-row table, with resource keys served
 * by the core resource provider.
 */
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Inspector.Basics;

namespace Elrevia.Together.UMLDiagrams1x.DiagramUseCase.Properties
{
   class ActorStereotypeEditor : ComboBoxEditor
   {
      public ActorStereotypeEditor() : base("$editor.actor.stereotype", false) {
      }

      /// <summary>
      /// Column 0 is the value and column 1 its Stereotype resource key, e.g. work pairs with
      /// Stereotype.worker.
      /// </summary>
      protected override string[,] GetData() {
         return new string[4,2] {
                                   {"work","Stereotype.worker"},{"case_worker","Stereotype.caseworker"},{"internal_worker","Stereotype.internalworker"},
                                   {"manager","Stereotype.manager"}
                                };
      }

      protected override IResProvider GetResourceProvider(){
         return Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CoreResourceProvider();
         
      }
   }
}
