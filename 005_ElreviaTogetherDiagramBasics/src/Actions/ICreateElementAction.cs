/*
 * Extends IAction with the metaclass and registration class of the element the action creates.
 */
using System;
using Elrevia.Together.OpenAPI3.Actions;

namespace Elrevia.Together.Diagram.Basics.Actions {
    public interface ICreateElementAction : IAction {
        String ElementMetaclass {
          get;
        }
        String ElementRegistrationClass {
          get;
        }
    }
}
