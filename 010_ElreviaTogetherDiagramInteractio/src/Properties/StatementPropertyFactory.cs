/*
 * Supplies the inspector property for a statement block's "@StatementExpression" condition in the
 * general category. Each created property reads the block's "@StatementType" and hides itself for
 * block kinds that carry no condition, leaving every other kind to the base visibility rule.
 */
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;
using System.Windows.Forms;

namespace Elrevia.Together.DiagramInteraction.Properties {
    class StatementPropertyFactory : PropertyFactory {
        public StatementPropertyFactory()
            : base("$property.statementblock.condition", "@StatementExpression", null,
                   "$property.category.general",
                   "Property.Statement.Condition.DisplayName",
                   "Property.Statement.Condition.Description",
                   ResManager.CallerResourceProvider()) {
        }

        public override Elrevia.Together.OpenAPI3.Inspector.IProperty CreateProperty(Element element) {
            return new StatementExpressionProperty(this, ModelSearchHelper.GetEntity(element), this.PropertyName);
        }

        private class StatementExpressionProperty : InspectorProperty {
            public StatementExpressionProperty(Elrevia.Together.OpenAPI3.Inspector.IPropertyDescriptor descriptor, Elrevia.Together.OpenAPI3.Model.Elements.Element element,
                                   string propertyName) : base(descriptor, element, propertyName) { }

            protected override bool IsHidden() {
                string stmtType = ((PropertyMap) ModelElement).getPropertyValue("@StatementType");
                // The default, else, finally and try kinds are hidden; a block whose type is "if"
                // or "while", for example, falls to base.IsHidden(), and a null type also reaches
                // the default branch.
                switch (stmtType) {
                    case "default":
                    case "else":
                    case "finally":
                    case "try":
                        return true;
                    default:
                        return base.IsHidden();
                }
            }
        }
    }
}
