using System;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.Actions
{
    /// <summary>
    /// Class that describes the action CreateOperationAction20 for ClassDiagram 2.0
    /// </summary>
    internal class CreateOperation20Action : BaseCreateNodeAction
    {
        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        public CreateOperation20Action(AbstractAction.ActionInitializer initializer, string regClass) : base(initializer, regClass) 
        {
        }

        /// <summary>
        /// Checks if the action is applicable in the context.
        /// </summary>
        public override bool IsApplicable(IActionContext objContext)
        {
            // Starts false so that a context the base action rejects is never made applicable by
            // the check below.
            bool applicable = false;
            if (base.IsApplicable(objContext))
            {
                // this action is not applicable for CompositeStructureDiagram
                if (objContext.Subject is Reference)
                {
                    // Only a reference into a collection whose metaclass is exactly
                    // "CompositeStructureDiagram20" blocks the action; other diagrams keep it.
                    applicable = !"CompositeStructureDiagram20".Equals(((Reference)objContext.Subject).getReferenceCollection().getUniqueName().getMetaclass());
                }
                else
                {
                    // A subject that is not a Reference has no diagram to check, so only the base
                    // check applies.
                    applicable = true;
                }
            }

            return applicable;
        }
    }
}
