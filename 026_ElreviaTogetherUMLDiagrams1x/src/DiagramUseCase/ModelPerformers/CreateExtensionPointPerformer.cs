/*
 * Creates Extension Point nodes and names each one through DSUtils.GenerateNameForMember from the
 * design element and metaclass, ignoring the template.
 */
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramUseCase.ModelPerformers
{
   class CreateExtensionPointPerformer : DMCreateNodePerformer
   {

      protected override  string generateNewElementName(IDSElement dsElement, string metaclass, Entity template)
      {
         return DSUtils.GenerateNameForMember(dsElement, metaclass);
      }
   }
}
