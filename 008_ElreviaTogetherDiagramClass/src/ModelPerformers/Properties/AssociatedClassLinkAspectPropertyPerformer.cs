/*
 * Exposes one read-only computed property, "@associationAsClass". Its value is the association
 * class UIN, taken from the unique name of the element's entity. PropertyNames reports the
 * one-entry set, GetValue computes the value, and the write side refuses every change.
 */
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.InternalAPI.Util.Persistence;
using Elrevia.Together.ModelPerformers.Properties;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using System;
using System.Collections;

namespace Elrevia.Together.DiagramClass.ModelPerformers.Properties
{
    internal class AssociatedClassLinkAspectPropertyPerformer : SciPropertyPerformer
    {
        /// <summary>
        /// Shared by all instances and filled once by the static constructor; PropertyNames hands
        /// out this same set object.
        /// </summary>
        private static Elrevia.Together.InternalAPI.Util.Hashset ourPropertySet;

        static AssociatedClassLinkAspectPropertyPerformer()
        {
            ourPropertySet = new Elrevia.Together.InternalAPI.Util.Hashset();
            ourPropertySet.Add("@associationAsClass");
        }

        protected override string GetValue(Element element, string propName)
        {
            string sData = null;
            Entity entity = ModelSearchHelper.GetEntity(element);
            try
            {
                switch (propName)
                {
                    case "@associationAsClass":
                        // UniqueNameUtil extracts the value from the entity's own UIN; no stored
                        // property is read.
                        sData = UniqueNameUtil.extractAssociationClassUin((entity.getUniqueName()).getUin());
                        break;
                }
            }
            catch (Exception e)
            {
                // Any exception during the lookup is traced and the value stays null. A property
                // name other than "@associationAsClass" also yields null.
                DebugMonitor.TraceException(this, e);
            }
            return sData;
        }

        protected override bool CanSetValue(Element element, string propName, string propValue, Element template)
        {
            // Answers false for every name and value, which makes the property read-only; SetValue
            // does nothing and returns null.
            return false;
        }

        protected override Property SetValue(Element element, string propName, string propValue, Element template)
        {
            return null;
        }

        protected override ICollection PropertyNames(Element element)
        {
            return ourPropertySet;
        }
    }
}
