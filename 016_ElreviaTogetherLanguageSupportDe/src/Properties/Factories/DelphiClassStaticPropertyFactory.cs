/*
 * Supplies an inspector property that adds one more hiding rule to InterfaceModuleHiddenProperty.
 * The factory resolves the entity with ModelSearchHelper.GetEntity and wraps it. The property
 * keeps whatever the base class decides. The one change is for elements whose "$registrationClass"
 * is "rc:Constructor": those are hidden when their enclosing Project carries "$native_project".
 * The two constructors differ only in whether PropertyAttributes are passed on to the base.
 */
using Elrevia.Together.Diagram;

using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;

using Elrevia.Together.DiagramClass.Properties;
using Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors;

namespace Elrevia.Together.LanguageSupport.Delphi.Properties.Factories
{
    internal class DelphiClassStaticPropertyFactory : InterfaceModuleHiddenPropertyFactory
    {
        public DelphiClassStaticPropertyFactory(string id, string propertyName, string editorId, PropertyAttributes attributes, string categoryId, string displayName, string description, IResProvider resProvider)
            : base(id, propertyName, editorId, attributes, categoryId, displayName, description, resProvider)
        { }

        public DelphiClassStaticPropertyFactory(string id, string propertyName, string editorId, string categoryId, string displayName, string description, IResProvider resProvider)
            : base(id, propertyName, editorId, categoryId, displayName, description, resProvider)
        { }

        public override IProperty CreateProperty(Element element)
        {
            return new DelphiClassStaticProperty(this, ModelSearchHelper.GetEntity(element), PropertyName);
        }

        class DelphiClassStaticProperty : InterfaceModuleHiddenProperty
        {

            public DelphiClassStaticProperty(IPropertyDescriptor descriptor, Element element, string propertyName)
                : base(descriptor, element, propertyName)
            { }

            protected override bool IsHidden()
            {
                bool retVal = base.IsHidden();
                // A property the base hides stays hidden. The constructor check runs only when the
                // base would show it.
                if (!retVal && ((PropertyMap)ModelElement).hasPropertyValue("$registrationClass", "rc:Constructor"))
                {
                    // Finds the enclosing Project element of the constructor entity.
                    Element project = (Element)ModelSearchHelper.FindParentByMetaclass(ModelElement as Entity, "Project", false);
                    bool isNative = ((PropertyMap)project).hasProperty("$native_project");
                    // For example, a constructor in a project with "$native_project" is hidden,
                    // and one in any other project is shown.
                    return isNative;
                }
                else
                {
                    return retVal;
                }
            }
        }
    }
}
