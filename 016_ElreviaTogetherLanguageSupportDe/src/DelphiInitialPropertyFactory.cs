/*
 * Supplies the inspector property for a Delphi element's initial value. The factory resolves the
 * entity through ModelSearchHelper.GetEntity and wraps it in a DelphiInitialProperty. That
 * property stays visible only when the base class would show it and the element's "$Const"
 * property exists with a value other than bool.FalseString.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Resources;

using Elrevia.Together.DiagramClass.Properties;
using Elrevia.Together.OpenAPI3.Model.Utils;

public class DelphiInitialPropertyFactory : InitialPropertyFactory
{
    public DelphiInitialPropertyFactory(string id, string propertyName, string editorId, string categoryId, string displayName, string description, IResProvider resProvider)
        : base(id, propertyName, editorId, categoryId, displayName, description, resProvider)
    { }

    public override IProperty CreateProperty(Element element)
    {
        return new DelphiInitialProperty(this, ModelSearchHelper.GetEntity(element), PropertyName);
    }

    protected class DelphiInitialProperty : InitialProperty
    {
        public DelphiInitialProperty(IPropertyDescriptor descriptor, Element element, string propertyName)
            : base(descriptor, element, propertyName)
        {
        }

        protected override bool IsHidden()
        {
            bool retVal = base.IsHidden();
            if (!retVal)
            {
                // If "$Const" is missing or equals "False", the property is hidden. For example, a
                // "$Const" of "True" keeps it visible.
                retVal = ((PropertyMap)ModelElement).hasPropertyValue("$Const", bool.FalseString) || !((PropertyMap)ModelElement).hasProperty("$Const");
            }
            return retVal;
        }
    }
}
