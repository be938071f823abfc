using Elrevia.Together.ModelPerformers.Delete;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Delete
{
   /// <summary>
   /// This is a special delete performer for delete nodes for "Delphi Unit" (the node will also not be deleted on disk))
   /// </summary>
   internal class UnitDeletePerformer : SciDeletePerformer
   {
      //###############################################################
      /// <overloads>The "Delphi Unit" node can't be deleted.</overloads>
      /// <summary>The "Delphi Unit" node can't be deleted.</summary>
      /// <returns>False - the "Unit" node can't be deleted.</returns>
      protected override bool CanDelete(Entity entity)
      {
         // Always false, so no Delphi unit node is ever removed through this performer, in the
         // model or on disk.
         return false;
      }
   }
}
