/*
 * Decides whether a constraint may be renamed, on top of the checks the base name performer makes.
 * A constraint whose parent is a project or namespace may be renamed freely. Elsewhere, the rename
 * is vetoed when the constraint is currently named precondition or postcondition, and allowed
 * otherwise.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.ModelBasics.DesignPerformers;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Properties {
    /// <summary>
    /// <see cref="NamePropertyPerformer"/>
    /// performer for Name property of the constraint model element.
    /// </summary>
    internal class ConstraintNamePropertyPerformer:NamePropertyPerformer {
        public ConstraintNamePropertyPerformer() {
        }

        /// <summary>
        /// <see cref="NamePropertyPerformer.CanSetValue">NamePropertyPerformer.CanSetValue</see>
        /// for more information.
        /// </summary>
        /// <param name="element">Diagram item.</param>
        /// <param name="propName">Topology element's property name</param>
        /// <param name="propValue"></param>
        /// <param name="template"></param>
        /// <returns></returns>
        protected override bool CanSetValue(Element element, string propName, string propValue, Element template) {
            // Stays false when the base performer refuses the new name, and no further checks are
            // made.
            bool bResult = false;

            Entity entity = ModelSearchHelper.GetEntity(element);
            if (base.CanSetValue(element, propName, propValue, template)) {
                // The parent's meta type decides whether the reserved names apply. The parent is
                // read only after the base check has passed.
                string sParentMetaInfo = entity.getParent().getMetaInfo().TheMetaType;
                switch (sParentMetaInfo) {
                    case "mt:Project":
                    case "mt:design:Namespace":
                    case "mt:Namespace":
                        bResult = true;
                        break;
                    default: {
                        // The constraint's current name is checked, not propValue. So a constraint
                        // named precondition outside a project or namespace cannot take any new
                        // name, while the new value itself is left to the base check.
                        string sConstraintName = entity.getPropertyValue("$name");
                        switch (sConstraintName) {
                            case "precondition":
                                // Refusal is a veto exception carrying a resource message, not a
                                // false result.
                                throw new VetoException(CANNOT_SET_NAME_FOR_PRECONDITION);
                            case "postcondition":
                                throw new VetoException(CANNOT_SET_NAME_FOR_POSTCONDITION);
                        }
                        bResult = true;
                        break;
                    }
                }
            }

            return bResult;
        }

        /// <summary>
        /// Both messages are loaded once, when the type is initialised.
        /// </summary>
        private static readonly string CANNOT_SET_NAME_FOR_PRECONDITION = ResourcesAccess.ResManager.CallerResourceProvider().GetString("precondtion_name_couldn_be_changed");
        private static readonly string CANNOT_SET_NAME_FOR_POSTCONDITION = ResourcesAccess.ResManager.CallerResourceProvider().GetString("postcondtion_name_couldn_be_changed");
    }
}
