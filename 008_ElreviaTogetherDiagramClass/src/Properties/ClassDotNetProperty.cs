/*
 * A class property that is also hidden whenever the project containing its element carries a
 * "$native_project" property.
 */
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.DiagramClass.Properties
{
    public class ClassDotNetProperty : ClassProperty
    {
        public ClassDotNetProperty(IPropertyDescriptor descriptor, Element element, string propertyName) : base(descriptor, element, propertyName)
        {
        }

        protected override bool IsHidden()
        {
            // Only the presence of "$native_project" is tested, not its value; the project is
            // found with FindParentByMetaclass for metaclass "Project".
            return base.IsHidden() || ((PropertyMap)ModelSearchHelper.FindParentByMetaclass(ModelSearchHelper.GetEntity(ModelElement), new string[] { "Project" })).hasProperty("$native_project");
        }
    }
}
