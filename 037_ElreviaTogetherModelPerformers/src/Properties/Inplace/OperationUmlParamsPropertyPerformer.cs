/*
 * Exposes an operation's parameter list as the single "$UmlTextParams" property in name:type form.
 * Reading renders the code element's parameters through SciInplaceUtils.GetUmlText. CanSetValue
 * tries the edited text on a member copy, while SetValue applies it to the code element found with
 * the template and then clears the entity's property cache.
 */
using Elrevia.SCI;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using System;
using System.Collections;

namespace Elrevia.Together.ModelPerformers.Properties.Inplace
{
    public class OperationUmlParamsPropertyPerformer : SciPropertyPerformer
    {
        private static Array ourProperties = new string[] { "$UmlTextParams" };

        public OperationUmlParamsPropertyPerformer()
            : base()
        {
        }

        /// <summary>
        /// Returns null when the entity's code element is not a function; otherwise a list such as
        /// (int a) renders as "a:int".
        /// </summary>
        protected override String GetValue(Element element, String propName)
        {
            String value = null;
            Entity opEntity = ModelSearchHelper.GetEntity(element);
            SciObject sciElement = SciUtils.FindCodeElement(opEntity);
            SciFunction op = sciElement as SciFunction;
            if (op == null)
            {
                return value;
            }
            return SciInplaceUtils.GetUmlText(op.ParameterList, op);
        }

        protected override bool CanSetValue(Element element, string propName,
             string propValue, Element template)
        {

            Entity opEntity = ModelSearchHelper.GetEntity(element);
            SciFunction copy = SciInplaceUtils.CreateMemberCopy(opEntity) as SciFunction;
            if (copy == null)
            {
                return false;
            }
            return SciInplaceUtils.TrySetParameters(copy.ParameterList, copy, propValue);

        }

        protected override Property SetValue(Element element, string propName,
             string propValue, Element template)
        {
            Property prop = null;
            Entity opEntity = ModelSearchHelper.GetEntity(element);
            SciObject sciElement = SciUtils.FindCodeElement(opEntity, template);
            SciFunction op = sciElement as SciFunction;
            if (op == null)
            {
                return null;
            }
            // The property cache below is cleared even when TrySetParameters fails.
            if (SciInplaceUtils.TrySetParameters(op.ParameterList, op, propValue))
            {
                prop = new PropertyAdapter(propName, propValue, element);
            }
            ((PropertyCache)opEntity).ClearPropertyCache(null, true);
            return prop;
        }

        /// <summary>
        /// Every element gets the same shared array, so only $UmlTextParams is handled.
        /// </summary>
        protected override ICollection PropertyNames(Element element)
        {
            return ourProperties;
        }
    }
}
