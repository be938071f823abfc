/*
 * Converts the receive-execution reference between its stored form and a plain UIN. GetValue
 * splits the stored string into a uid and a scope prefix and rebuilds a UIN from them. SetValue
 * looks the execution up by uid in the design model and stores its externalized referenced UIN
 * instead of the raw input.
 */
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using Elrevia.Together.DesignModel.DSModel;
using static Elrevia.Together.DesignModel.DSModel.DSUtils;
using Elrevia.Together.ModelBasics.DesignPerformers;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers
{
    class InvocationReceiveExecutionUINPropertyPerformer : PropertiesPerformer
    {
        protected override string GetValue(Element element, string propName)
        {

            string executionUin = base.GetValue(element, propName);


            string scopePrefix;
            // The out parameter carries the scope prefix, so it survives into the rebuilt UIN.
            string entityUid = UinHelper.getUid(executionUin, out scopePrefix);

            string resultUin = UinHelper.getUin(entityUid, scopePrefix);

            return resultUin;

        }


        protected override Property SetValue(Element element, string propName, string propValue, Element template)
        {

            IDSElement execution = DesignModelAccess.Model.FindByUid(UinHelper.getUid(propValue));
            string resultUin = UinHelper.getExternalizedReferencedUin(execution);
            return base.SetValue(element, propName, resultUin, template);
        }
    }
}
