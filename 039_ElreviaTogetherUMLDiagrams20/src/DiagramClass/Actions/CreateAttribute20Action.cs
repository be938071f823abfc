using System;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.Diagram.Basics;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.Actions
{
    /// <summary>
    /// Class that describes the action CreateAttributeAction20 for ClassDiagram 2.0
    /// </summary>
    internal class CreateAttribute20Action : Elrevia.Together.UMLDiagrams1x.DiagramClass.Actions.CreateAttributeAction
    {
        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        public CreateAttribute20Action(AbstractAction.ActionInitializer initializer, string regClass) : base(initializer, regClass) 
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
                    // "CompositeStructureDiagram20" blocks the action; any other diagram metaclass
                    // keeps it available.
                    applicable = !"CompositeStructureDiagram20".Equals(((Reference)objContext.Subject).getReferenceCollection().getUniqueName().getMetaclass());
                }
                else
                {
                    // A subject that is not a Reference is not tied to a diagram, so only the base
                    // check applies.
                    applicable = true;
                }
            }

            return applicable;
        }
    }
}
