/*
 * Adds class helper rules on top of the base generalization link checks. If the destination is a
 * class helper, the source must also be one. If the source is a class helper, the destination must
 * be an interface or a class helper. Links between other classifiers keep the base result.
 */
using System;
using Elrevia.Together.ModelPerformers.Link;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Link
{ 
   // this performer is necessary for the Delphi LanguageSupport:
	// - another language doesn't have ClassHelper
	public class ClassHelperGeneralizationLinkPerformer : GeneralizationLinkPerformer
	{
      //###############################################################
      public ClassHelperGeneralizationLinkPerformer()
      {
      }

      //###############################################################
      protected override bool CanSetParticipants(Entity link, Entity newSource, Entity newDest)
      {
         bool result = false;
		   if (base.CanSetParticipants(link, newSource, newDest))
			{
            // A null participant skips the registration-class checks, so only the base result
            // counts.
            if (newDest != null && newSource!= null)
            {
               String destClassifierMetaclass = newDest.getMetaInfo().TheRegistrationClass;
               String sourceClassifierMetaclass = newSource.getMetaInfo().TheRegistrationClass;

               // Example: a Class source with a CLASSHELPER destination gives false, and a
               // CLASSHELPER source with a CLASSHELPER destination gives true.
               if(destClassifierMetaclass == DelphiConstants.CLASSHELPER)
               {
                  result = (sourceClassifierMetaclass == DelphiConstants.CLASSHELPER);
               }
               else if(sourceClassifierMetaclass == DelphiConstants.CLASSHELPER)
               {
                  result = (destClassifierMetaclass == DelphiConstants.INTERFACE || destClassifierMetaclass == DelphiConstants.CLASSHELPER);
               }
               else
               {
                  result = true;
               }
            }
            else
            {
               result = true;   // context menu
            }
			}
		   return result;
		}
	}
}
