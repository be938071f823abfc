using System;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.UMLDiagrams1x.Common.Actions;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.Actions
{
    /// <summary>
    /// Action that creates a design Interface 2.0 node.
    /// </summary>
	internal class CreateInterfaceAction : CreateUmlNodeAction
	{
        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        public CreateInterfaceAction(AbstractAction.ActionInitializer initializer) : base(initializer, "rc:design:Interface20", "uml20", true) 
        {
        }
	}
}
