/*
 * Adjusts association link properties on top of DMLinkPropertyPerformer, normalizing two values on
 * read and checking writes.
 */
using System;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model;

namespace Elrevia.Together.UMLDiagrams1x.DiagramUseCase.ModelPerformers
{
   public class AssociationLinkPropertyPerformer : DMLinkPropertyPerformer
   {
      protected override String GetValue(Element objElement, String sPropertyName) {
         if (!(objElement is Entity)) {
            return "";
         }
         String result = "";
         if (sPropertyName=="@directed") {
            result = base.GetValue(objElement, sPropertyName);
            result = (result==null || result.Equals(Boolean.FalseString) || result.Equals("Undirected") || result.Equals("Automatic"))? Boolean.FalseString : Boolean.TrueString;
         } else if (sPropertyName=="@link") {
            result = base.GetValue(objElement, sPropertyName);
            if (result!="aggregation" && result!="aggregationByValue") {
               result = "association";
            }
         } else {
           result = base.GetValue(objElement, sPropertyName);
         }
         return result;
      }

      protected override bool CanSetValue(Element objElement, string sPropertyName, string sPropValue, Element template) {
         bool ret = true;
         if ("@stereotype".Equals(sPropertyName)) {  
            // A @stereotype change is refused while the current stereotype is communicate; the
            // cast requires the element to be a PropertyMap.
            ret = "communicate" != (((PropertyMap)objElement).getPropertyValue("@stereotype"));
         }
         String newVal = sPropValue!=null? sPropValue.Trim() : null;
         // The value is trimmed before the base check, and the non-short-circuit & still runs that
         // check when the stereotype rule fails.
         return ret & base.CanSetValue(objElement, sPropertyName, newVal, template);
      }
   }
}
