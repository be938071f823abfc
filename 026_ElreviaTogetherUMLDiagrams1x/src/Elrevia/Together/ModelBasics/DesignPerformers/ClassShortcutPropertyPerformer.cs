using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.ModelBasics.DesignPerformers {
    /// <summary>
    /// The property performer that creates property (shortcut) to the related associated class.
    /// </summary>
    public class ClassShortcutPropertyPerformer : ShortcutPropertyPerformer {

        public ClassShortcutPropertyPerformer()
            : base("$imported") {

        }

        /// <summary>Returns "imported" property value for association class.
        /// This means that association class should be taken from 
        /// referenced association only.
        /// </summary>
        /// <param name="element">The diagram item.</param>
        /// <param name="propName">The property name.</param>
        /// <returns>The string representing the property value. It can be null.</returns>
        protected override String GetValue(Elrevia.Together.OpenAPI3.Model.Elements.Element element,
            String propName) {
            String result = null;
            // The cast throws InvalidCastException if the element is not a Reference, so this
            // performer must only be registered for references.
            Reference reference = (Reference)element;
            ReferenceCollection refCol = reference.getParentReference() as ReferenceCollection;
            // References that do not sit directly inside a ReferenceCollection get no "imported"
            // value at all.
            if (refCol == null) {
                return null; //don't care.
            }

            Entity assocClass = reference.getEntity();
            if (assocClass != null) {
                Entity classClosestPackage = ModelSearchHelper.FindParentPackage(assocClass, false);
                // From here on refCol is the reference's own collection, which may differ from the
                // parent reference tested above.
                refCol = reference.getReferenceCollection();

                /*
                 * Association class can
                 *  - be referenced from the wrong place (if association class comes from different package)
                 *  - be referenced from the right place (if association class comes from the same package
                 *    and no duplicates)
                 *    - be referenced from the wrong place (if association class comes from the same package 
                 *      but several times referenced)
                 */
                if (classClosestPackage != refCol.getParent()) {
                    result = bool.TrueString;
                } else if (refCol.Equals( reference.getParentReference()) &&
                    !assocClass.getParent().Equals(classClosestPackage)) {
                    result = bool.TrueString;
                }
            }

            // Null means the reference is not marked imported.
            return result;
        }
    }
}
