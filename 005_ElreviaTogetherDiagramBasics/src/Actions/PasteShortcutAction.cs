using System.Drawing;

using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.Diagram.Basics.Actions
{
   /// <summary>
   /// Make a shortcut of the elements from the model clipboard.
   /// </summary>
   internal class PasteShortcutAction : BaseDiagramAction
   {
      /// <summary>
      /// Creates a new instance of PasteShortcutAction.
      /// </summary>
      /// <param name="initializer">The current <see cref="Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer"/> instance.</param>
      public PasteShortcutAction(AbstractAction.ActionInitializer initializer)
         : base(initializer)
      {
      }

      /// <summary>
      /// Determines whether this action is able to perform in the specified context.
      /// This method is invoked usually to decide the enabled state of the action
      /// when the user can select it.
      /// 
      /// By default this method always returns <b>true</b>. 
      /// Subclasses can overwrite this method to provide a specific functionality.
      /// @param context the action context.
      /// @return <b>true</b> if the action can perform or <b>false</b> otherwise.
      /// </summary>
      /// <param name="context">the action context.</param>
      /// <returns><b>true</b> if the action can perform or <b>false</b> otherwise.</returns>
      public override bool CanApply(IActionContext context)
      {
         // Unlike PasteAction, no read-only check is made on the subject before asking the
         // clipboard.
         bool result = false;

         Entity realSubject = GetRealSubject(context);
         if (realSubject != null)
         {
            IModelClipboard clipboard = ModelAccess.getInstance().getModelClipboard();

            if (!clipboard.IsEmpty)
            {
               Entity template = this.CreateTemplateForPaste(context);
               try
               {
                  result = clipboard.CanPasteShortcut(realSubject, template);
               }
               catch (VetoException)
               {
               }
            }
         }
         return result;
      }

      /// <summary>
      /// Performs the action in the context.
      /// @param context the action context.
      /// @return <b>true</b> if the action performed the user-oriented operation or <b>false</b> 
      /// if the action just finished without any user-oriented operation.
      /// </summary>
      /// <param name="context">the action context.</param>
      /// <returns><b>true</b> if the action performed the user-oriented operation or <b>false</b> 
      /// if the action just finished without any user-oriented operation.</returns>
      public override bool Apply(IActionContext context)
      {
         bool result = false;

         Entity realSubject = GetRealSubject(context);
         if (realSubject != null)
         {
            Entity template = CreateTemplateForPaste(context);
            IModelClipboard clipboard = ModelAccess.getInstance().getModelClipboard();
            try
            {
               // The clipboard decides the result; a VetoException leaves it false and the action
               // reports no operation.
               result = clipboard.PasteShortcut(realSubject, template);
            }
            catch (VetoException)
            {
            }
         }
         return result;
      }

      /// <summary>
      /// Carries only the drop location, with no ParentReference, unlike the template used by
      /// PasteAction.
      /// </summary>
      private Entity CreateTemplateForPaste(IActionContext context)
      {
         Entity result = null;

         object bounds = context.GetParameter("$bounds");
         // A missing or non-Rectangle "$bounds" places the shortcuts at (0,0).
         Rectangle rectangle = bounds is Rectangle ? (Rectangle)bounds : Rectangle.Empty;

         result = ModelAccess.getInstance().createEntityTemplate();
         result.setObjectPropertyValue("Location", rectangle.Location);

         return result;
      }
   }
}
