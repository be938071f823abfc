/*
 * Supplies the return-type property for Delphi delegate types. The factory fixes the id to the
 * RETURN_TYPE string, stores the value in "$shortType", edits it with the Delphi type combo, and
 * files it under the general category. The property is hidden exactly when the element's
 * "$issubroutine" equals "True", so subroutine-style delegates show no return type.
 */
using System;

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
    internal class DelphiDelegateTypePropertyFactory : ClassTypePropertyFactory
    {
        public DelphiDelegateTypePropertyFactory(string displayName, string description, IResProvider resProvider)
            : base("$editor.class.delphi.return_type", "$shortType", DelphiPropertyEditors.TYPE_EDITOR,
                    "$property.category.general",
                    displayName, description, resProvider)
        {
        }

        public override IProperty CreateProperty(Element element)
        {
            return new DelphiDelegateTypeProperty(this, ModelSearchHelper.GetEntity(element), PropertyName);
        }

        protected class DelphiDelegateTypeProperty : ClassTypeProperty
        {
            public DelphiDelegateTypeProperty(IPropertyDescriptor descriptor, Element element, string propertyName)
                : base(descriptor, element, propertyName)
            { }

            protected override bool IsHidden()
            {
                // base.IsHidden is not consulted. A missing "$issubroutine" does not equal "True",
                // so the property stays visible in that case.
                String issub = ((PropertyMap)ModelElement).getPropertyValue("$issubroutine");
                return issub == bool.TrueString;
            }
        }
    }
}
