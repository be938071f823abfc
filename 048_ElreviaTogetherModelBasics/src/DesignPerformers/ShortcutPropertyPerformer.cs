/*
 * Derives a read-only boolean flag on a reference from where it sits. The value is "True" when the
 * reference's parent collection has a different parent than the referenced entity, and null
 * otherwise. Set and add ignore the given value and return an adapter holding the computed one.
 */
using Elrevia.Together.DesignModel.DSModel;
using System.Collections;

namespace Elrevia.Together.ModelBasics.DesignPerformers
{
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.OpenAPI3.Model.Enums;
    using Elrevia.Together.OpenAPI3.Model.Utils;
    using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
    using Elrevia.Together.OpenAPI3.Model.Utils.Properties;

    public class ShortcutPropertyPerformer : BooleanPropertyPerformer
    {
        public ShortcutPropertyPerformer(string propName)
            :base(propName)
        {
        }

        protected override string GetValue(Element element, string propName)
        {
            string value = null;
            Entity target = ((Reference)element).getEntity();
            if (target != null)
            {
                Entity parent = target.getParent();
                ReferenceCollection parentReference = ((Reference)element).getParentReference() as ReferenceCollection;
                // Example: if the entity lives in package P and the reference sits in a diagram
                // under P, the value is null. If the diagram is under Q, the value is "True". A
                // reference with no parent collection also gives null.
                value = parentReference != null && parent != parentReference.getParent() ? bool.TrueString : null;
            }
            return value;
        }

        protected override Property SetValue(Element element, string propName, string propValue, Element template)
        {
            // The flag is derived, so propValue is dropped and the result reflects GetValue.
            return new PropertyAdapter(propName, this.GetValue(element, propName), element);
        }

        protected override bool CanAddProperty(Element element, string propName, string propValue)
        {
            return this.CanSetValue(element, propName, propValue, null);
        }

        protected override Property AddProperty(Element element, string propName, string propValue)
        {
			return SetValue(element, propName, propValue, null);
        }

        protected override PropertyEnumeration Properties(Element element, string propName)
        {
            // Reads under the performer's own PropertyName and wraps the one property in a
            // single-item enumeration.
            string val = GetValue(element, PropertyName);
            Property prop = new PropertyAdapter(PropertyName, val, element);
            return EnumerationConverter.CreatePropertyEnumeration(new ArrayList{prop});
        }
    }
}
