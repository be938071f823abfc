using System;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Create
{
   /// <summary>
   /// This is a FakeCreatePerformer.
   /// It is intended to prevent the real element creation (no SCI element creation, just modelElement creation)in insight: 
   /// perhaps the element already exists in the source file.
   /// Furthermore it prevents the generation of the code element from the model (in order to avoid code duplication).
   /// The default CreatePerformer of Together (IDE) will be expanded to a chain of CreatePerformers with one more element
   /// now: this one. But because this performer is the first performer in the chain and returns always the same answer and
   /// doesn't allow other CreatePerformer to be called, always the same behaviour will appear, as if there is only one performer.
   /// </summary>
   public class FakeCreatePerformer : BasicCreateNodePerformer
   {
      //###############################################################
      public FakeCreatePerformer()
      {
      }

      //###############################################################
      /// <summary>
      /// This method doesn't create a code element. This will normally be The parser's task.
      /// </summary>
      protected override UniqueNameDescriptor Create(Entity parent, String childMetaclass, Entity template)
      {
         // Returning null creates no code element, so nothing is written into the source file and
         // an existing declaration is not duplicated.
         return null;
      }

      /// <summary>
      /// This method does nothing. See comment for "base.bindModelElement".
      /// </summary>
      protected override void bindModelElement(Entity entity)
      {
      }
   }
}
