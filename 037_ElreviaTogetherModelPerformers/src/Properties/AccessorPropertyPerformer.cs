/*
 * Presents an accessor element to the property framework as a read-only element. Only the name
 * property is advertised. The read-only property always reports true, other properties are read
 * through the base performer, and every write is refused.
 */
using System;
using System.Collections;

using Elrevia.SCI;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.OpenAPI3.SCI;

using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.ModelPerformers.Properties
{
    public class AccessorPropertyPerformer: SciPropertyPerformer
    {
        /// <summary>
        /// Built once in the static constructor and returned unchanged by PropertyNames, so every
        /// accessor lists just the name property.
        /// </summary>
        private static ArrayList ourPropertyNames;

        static AccessorPropertyPerformer()
        {
            ourPropertyNames = new ArrayList();
            ourPropertyNames.Add(Names.NAME_PROPERTY);
        }

        protected override string GetValue(Element element, string propName)
        {
            string result = null;
            SciUtils.FindCodeElement(element);

            try
            {
                switch(propName)
                {
                    // Reported as Boolean.TrueString for any element, which agrees with
                    // CanSetValue refusing all writes.
                    case Names.READONLY_PROPERTY:
                
                        result = Boolean.TrueString;
                        break;
				
                    default:
                        result = base.GetValue(element, propName);
                        break;
                }
            }
            catch (Exception e)
            {
                // A failing base lookup is logged and swallowed, so the caller receives null
                // rather than an exception.
                GlobalLog.Instance.TraceException(DiagnosticLogNames.ModelPerformers, this, e);
            }
            return result;
        }

        /// <summary>
        /// No property of an accessor can be written through this performer, whatever the name or
        /// value.
        /// </summary>
        protected override bool CanSetValue(Element element, string propName, string propValue, Element template)
        {
            return false;
        }

        protected override PropertyEnumeration Properties(Element element, string propName)
        {
            return base.Properties(element, propName);
        }

        protected override ICollection PropertyNames(Element element)
        {
            return ourPropertyNames;
        }
    }
}
