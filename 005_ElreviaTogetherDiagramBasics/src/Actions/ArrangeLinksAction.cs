using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;

namespace Elrevia.Together.Diagram.Basics.Actions
{
   /// <summary>
   /// Re-routes the links of the subjects: a link subject is routed itself, a node subject has
   /// the links it takes part in routed. The subjects are the ones registered for the action.
   /// </summary>
   internal class ArrangeLinksAction : RouteSelLinksAction
   {
      public ArrangeLinksAction(AbstractAction.ActionInitializer initializer)
         : base(initializer)
      {
      }

      public override bool CanProcessSeveralSubjects
      {
         get { return true; }
      }

      public override bool IsApplicable(IActionContext context)
      {
         return StandardIsApplicable(context);
      }
   }
}
