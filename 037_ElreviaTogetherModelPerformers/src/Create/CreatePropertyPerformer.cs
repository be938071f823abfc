/*
 * Adds a property to a class, optionally without its getter or setter. The two flags are fixed at
 * construction. Before calling AddNewProperty, CreateUNDescriptor writes "False" into the
 * template's $Getter or $Setter for each flag that is set. The new property then goes through
 * afterCreateSciElement and its descriptor is returned, or null for a non-class parent or a failed
 * add.
 */
using Elrevia.SCI;

using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.ModelPerformers.Create
{
    public class CreatePropertyPerformer : NamedElementCreateTier, MemberTrait
    {
        /// <summary>
        /// Both flags default to false, so the parameterless constructor leaves the template's
        /// accessor settings as they are.
        /// </summary>
        private bool myWithoutGetter;
        private bool myWithoutSetter;
        
        public CreatePropertyPerformer()
        {
        }

        public CreatePropertyPerformer(bool withoutGetter, bool withoutSetter)
        {
            myWithoutGetter = withoutGetter;
            myWithoutSetter = withoutSetter;
        }

        protected override UniqueNameDescriptor CreateUNDescriptor(SciElement parentElement, Entity template)
        {
            UniqueNameDescriptor uniqueName = null;
            SciClass classInMem = parentElement as SciClass;
            if (classInMem != null) {
                // The template is changed in place, so the written value stays on it after this
                // call returns.
                if (myWithoutGetter) {
                    setTemplateElementProperty(template, "$Getter", false.ToString());
                }
                if (myWithoutSetter) {
                    setTemplateElementProperty(template, "$Setter", false.ToString());
                }
                SciElement property = Basics.SciUtils.AddNewProperty(classInMem, template);
                if (property != null) {
                    afterCreateSciElement(property, template);
                    uniqueName = Basics.SciUtils.CreateUNDescriptor(property);
                }
            }
            return uniqueName;
        }

        protected override SciElementKind GetElementKind(Entity template)
        {
            return SciElementKind.PROPERTY;
        }
    }
}
