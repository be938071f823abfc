using System;
using Elrevia.Together.ModelPerformers.CopyPaste;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers
{
   /// <summary>
   /// This class overrides the "CanMove" and forbids a drop if one element of the source classifies is linked (for implementation) with one
   /// of the new parent's parent classifiers.
   /// This permits to prevent cyclic references where are not intended in Delphi.
   /// </summary>
   class CSClassPastePerformer : SciPasteNodePerformer
   {
      //###############################################################
      /// <summary>
      /// Constructors.
      /// </summary>
      public CSClassPastePerformer()
      {
      }

      //###############################################################
      /// <summary>
      /// This method checks if  one element of the source classifies is linked (for implementation) with one
      /// of the new parent's parent classifiers.
      /// </summary>
      protected override bool CanMove(Element element, Entity container, Entity template)
      {
         // The move is refused unless the base allows it and no link in the target container
         // points at the moved class.
         bool result = false;

         if (base.CanMove(element, container, template))
         {
            Entity sourceClass = ModelSearchHelper.GetEntity(element);
            // Without a model entity there is no ID to compare links against, so the move is
            // refused.
            if (sourceClass == null)
            {
               return false;
            }
            result = true;
            // Only the direct children of the new container are scanned; links further up the tree
            // are not checked.
            EntityEnumeration entityEnum = ((Container)container).children();
            while (entityEnum.hasMoreElements())
            {
               Entity current = entityEnum.next();
               String metaclass = current.getUniqueName().getMetaclass();

               if (LinkHelper.IsLink(current))
               {
                  // Metaclasses are compared by display name, so a renamed link metaclass would
                  // bypass this check.
                  if (metaclass == "Generalization Link" || metaclass == "Implementation Link")
                  {
                     // Matching is by unique-name ID, not by reference, so two wrappers of the
                     // same class still match.
                     if (((Elrevia.Together.OpenAPI3.Model.Elements.Link)current).Destination.getUniqueName().getID() == sourceClass.getUniqueName().getID())
                     {
                        result = false;
                        break;
                     }
                  }
               }
            }
         }
         return result;
      }
   }
}
