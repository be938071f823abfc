/*
 * Shows a class's name or alias for in-place editing and writes edited text back as stereotype,
 * visibility and name. GetValue adds the visibility sign and stereotype only when the element is a
 * member. CanSetValue and SetValue walk the same strip-as-you-go sequence: the first asks
 * canSetPropertyValue, the second calls setPropertyValue. For C++ code whose parent entity is a
 * namespace, no visibility sign is shown and visibility is neither checked nor written.
 */
using System.Text;

using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.ModelBasics.BasicPerformers;




namespace Elrevia.Together.ModelPerformers.Properties.Inplace
{
    /// <summary>
    /// Inplace editor for class texts in class compart and 
    /// related compart inside of top-level packages.
    /// </summary>
    public class ClassInplacePropertyPerformer : BasicInplacePropertyPerformer
    {
        private static ClassInplacePropertyPerformer myInstance = null;
        public static ClassInplacePropertyPerformer Instance
        {
            get
            {
                // Created on the first read and reused afterwards; the constructor is private, so
                // this is the only source of an instance.
                if (myInstance == null)
                {
                    myInstance = new ClassInplacePropertyPerformer();
                }
                return myInstance;
            }
        }

        private ClassInplacePropertyPerformer()
        {
        }

        /// <summary>
        /// Prefixes are inserted at position 0, visibility first and stereotype second, so the
        /// result reads stereotype, sign, name.
        /// </summary>
        protected override string GetValue(Element element, string propName)
        {
            Entity entity = ModelSearchHelper.GetEntity(element);
            DiagramDetail detail = GetDetailLevel(element);
            StringBuilder buffer = new StringBuilder();

            string name = entity.getPropertyValue(
                "Alias");
            if (name == null || name.Length == 0)
            {
                name = entity.getPropertyValue(
                    "$name");
            }
            buffer.Append(name);

            // Elements that are not members show only the name or alias, at every detail level.
            if (IsMember(element))
            {
                if (detail != DiagramDetail.NAME_ONLY)
                {
                    if (!IsCppLanguage(entity) || // non-C++ code or
                         // not a namespace in C++ code
                         !IsNamespace(entity.getParent()))
                        buffer.Insert(0,
                            GetVisibilitySign(entity.getPropertyValue("@visibility")));
                }

                string stereotype = entity.getPropertyValue("@stereotype");
                if (stereotype != null && stereotype.Trim().Length > 0) // $NON-NLS-1$
                {
                    buffer.Insert(0, InplaceUtils.CreateStereotype(stereotype));
                }
            }
            return buffer.ToString();
        }

        /// <summary>
        /// Checks each recognised part and then cuts it, so the next check sees only the rest; it
        /// returns false at the first rejected part. Visibility text is cut even when the C++
        /// namespace rule skips its check, so it never reaches the name check.
        /// </summary>
        protected override bool CanSetValue(Element element, string propName, string propValue, Element template)
        {
            Entity entity = ModelSearchHelper.GetEntity(element);

            // stereotype
            propValue = propValue.Trim();
            string stereotype = InplaceUtils.GetStereotype(propValue);
            if (stereotype != null)
            {
                if (!entity.canSetPropertyValue("@stereotype", stereotype, template))  // $NON-NLS-1$
                    return false;
                propValue = InplaceUtils.CutStereotype(propValue);
            }

            // visibility                        
            string visibility = GetVisibility(propValue);
            if (visibility != null)
            {
                if (!IsCppLanguage(entity) || // non-C++ code or
                     // not a namespace in C++ code
                     !IsNamespace(entity.getParent()))
                {
                    if (!entity.canSetPropertyValue("@visibility", visibility, template))  // $NON-NLS-1$
                        return false;
                }
                propValue = CutVisibility(propValue);
            }

            // name or alias
            if (!InplaceUtils.CanSetNameOrAlias(entity, propValue, template))
                return false;

            return true;
        }

        /// <summary>
        /// Follows the same order as CanSetValue but writes each part; a null write or a failed
        /// name write returns null, and earlier writes are not undone here. The returned
        /// PropertyAdapter holds the text left after the stereotype and visibility cuts, not the
        /// full input.
        /// </summary>
        protected override Property SetValue(Element element, string propName, string propValue, Element template)
        {
            Entity entity = ModelSearchHelper.GetEntity(element);

            // stereotype
            propValue = propValue.Trim();
            string stereotype = InplaceUtils.GetStereotype(propValue);
            if (stereotype != null)
            {
                if (entity.setPropertyValue("@stereotype", stereotype, template) == null)  // $NON-NLS-1$
                    return null;
                propValue = InplaceUtils.CutStereotype(propValue);
            }

            // visibility                        
            string visibility = GetVisibility(propValue);
            if (visibility != null)
            {
                if (!IsCppLanguage(entity) || // non-C++ code or
                     // not a namespace in C++ code
                     !IsNamespace(entity.getParent()))
                {
                    if (entity.setPropertyValue("@visibility", visibility, template) == null)  // $NON-NLS-1$
                        return null;
                }

                propValue = CutVisibility(propValue);
            }

            // name or alias
            if (!InplaceUtils.SetNameOrAlias(entity, propValue, template))
                return null;

            return new PropertyAdapter(propName, propValue, element);
        }

        /// <summary>
        /// C# string == compares contents, so this is true only when $language is exactly cpp; a
        /// null value gives false.
        /// </summary>
        private bool IsCppLanguage(Entity entity)
        {
            return "cpp" == entity.getPropertyValue("$language");  // $NON-NLS-2$ $NON-NLS-1$
        }

        private bool IsNamespace(Entity entity)
        {
            // True when the entity's registration class is rc:Namespace.
            return "rc:Namespace" == entity.getMetaInfo().TheRegistrationClass;  // $NON-NLS-1$
        }
    }
}
