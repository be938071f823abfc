/*
 * Builds the property list for an indexer element by extending the inherited property performer. A
 * fixed table of property names is set up once per type, and each PropertyNames call copies it.
 * Properties adds one parameter adapter for each parameter of the indexer's code function. That
 * enumeration is merged after whatever the base performer returns.
 */
using System.Collections;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.SCI;

namespace Elrevia.Together.ModelPerformers.Properties
{
	public class IndexerPropertyPerformer : PropertyPropertyPerformer
	{
        /// <summary>
        /// Filled once by the static constructor and never changed afterwards. Unlike the base
        /// table, it has $Body and lacks $GetterBody, $SetterBody, getterReference and
        /// setterReference.
        /// </summary>
        static private ArrayList ourPropertyNames;

        static IndexerPropertyPerformer()
        {
            ourPropertyNames = new ArrayList();
            ourPropertyNames.Add("Alias");
            ourPropertyNames.Add("@Associates");
            ourPropertyNames.Add("@docComment");
            ourPropertyNames.Add("@stereotype");
            ourPropertyNames.Add("@Associates");
            ourPropertyNames.Add("$Getter");
            ourPropertyNames.Add("$name");
            ourPropertyNames.Add("$Setter");
            ourPropertyNames.Add("$Sealed");
            ourPropertyNames.Add("$Extern");
            ourPropertyNames.Add("$language");
            ourPropertyNames.Add("@New");
            ourPropertyNames.Add("@visibility");
            ourPropertyNames.Add("$typeName");
            ourPropertyNames.Add("$shortType");
            ourPropertyNames.Add("$TypeRefElement");
            ourPropertyNames.Add("$Params");
            ourPropertyNames.Add("$Body");
            ourPropertyNames.Add("$abstract");
            ourPropertyNames.Add("$Override");
            ourPropertyNames.Add("$Virtual");
            ourPropertyNames.Add("$ReadOnly");
            ourPropertyNames.Add("$attributesectionText");
            ourPropertyNames.Add("@Since");
        }

        /// <summary>
        /// Resolves the element to its code function. It then wraps that function's parameters so
        /// they are enumerated together with the inherited properties.
        /// </summary>
        protected override PropertyEnumeration Properties(Element element, string propName)
        {
            PropertyEnumeration result = base.Properties(element, propName);

            SciFunction function = SciUtils.FindCodeElement(element) as SciFunction;

            // if invoked recursively, otherwise this is where the default collection is constructed
            ArrayList defaultCollection = new ArrayList();

            try
            {
                // A null name means all properties are requested, so parameters are added both
                // then and when $Parameters is asked for by name. If the element does not resolve
                // to a SciFunction, dereferencing it throws, the exception is logged below, and
                // the collection stays empty.
                if (propName == null || propName == "$Parameters")
                {
                    IEnumerator e = function.ParameterList.Parameters.GetEnumerator();
                    while (e.MoveNext())
                        defaultCollection.Add(new ParamsPropertyAdapter(e.Current as SciParameter, element));
                }
            }
            catch (System.Exception e)
            {
                GlobalLog.Instance.TraceException("ModelPerformers", /* by PropertyPerformer */ this, e);
            }

            PropertyEnumeration static_result = Elrevia.Together.OpenAPI3.Model.Utils.Enums.EnumerationConverter.CreatePropertyEnumeration(defaultCollection);

            // When the base yields nothing, only the parameter adapters are returned; otherwise
            // the base entries come first in the merged enumeration.
            return result == null ? static_result : Elrevia.Together.OpenAPI3.Model.Utils.Enums.PropertyEnumerationMerger.createMerged(new PropertyEnumeration[] {result, static_result});
        }

        /// <summary>
        /// Returns a fresh list on each call, so changes made by callers never reach the shared
        /// static table.
        /// </summary>
        protected override ICollection PropertyNames(Element element)
        {
            ArrayList collection = new ArrayList();
            collection.AddRange(ourPropertyNames);
            collection.AddRange(getTagPropertyNames(element));
            return collection;
        }
}
}
