using System;
using System.Drawing;

using Elrevia.Together.Diagram.Basics.Util;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.Diagram.Basics.Actions
{
   /// <summary>
   /// Pastes the elements from the model clipboard.
   /// </summary>
   public class PasteAction : BaseDiagramAction
   {
      /// <summary>
      /// Creates a new instance of PasteAction.
      /// </summary>
      /// <param name="initializer">The current <see cref="Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer"/> instance.</param>
      public PasteAction(AbstractAction.ActionInitializer initializer)
         : base(initializer)
      {
      }

      /// <summary>
      /// Determines whether this action is applicable in the specified context.
      /// @param context the action context.
      /// @return <b>true</b> if the action is applicable in the context or <b>false</b> otherwise.
      /// </summary>
      /// <param name="context">the action context.</param>
      /// <returns><b>true</b> if the action is applicable in the context or <b>false</b> otherwise.</returns>
      public override bool IsApplicable(IActionContext context)
      {
         // Read-only library elements hide the action entirely, while other read-only subjects
         // only disable it in CanApply.
         Entity realSubject = ModelSearchHelper.GetEntity(context.Subject);
         if (IsLibraryElement(context, realSubject) && bool.TrueString.Equals(realSubject.getPropertyValue("$ReadOnly")))
         {
            return false;
         }

         return base.IsApplicable(context);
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
         // A VetoException from CanPaste is swallowed and leaves the result false, so a vetoed
         // paste simply disables the action.
         bool result = false;
         Entity realSubject = this.GetEntity(context.Subject);
         if (realSubject != null && !bool.TrueString.Equals(realSubject.getPropertyValue("$ReadOnly")))
         {
            IModelClipboard clipboard = ModelAccess.getInstance().getModelClipboard();
            if (!clipboard.IsEmpty)
            {
               Entity template = this.CreateTemplateForPaste(context);
               try
               {
                  result = clipboard.CanPaste(realSubject, template);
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
         Entity realSubject = this.GetEntity(context.Subject);
         Entity template = this.CreateTemplateForPaste(context);
         IModelClipboard clipboard = ModelAccess.getInstance().getModelClipboard();
         try
         {
            // On failure the exception is logged, CreatedElements keeps its previous value and
            // Apply still returns true.
            this.myCreatedElements = clipboard.Paste(realSubject, template);
         }
         catch (Exception exc)
         {
            GlobalLog.Instance.TraceException("DiagramBasics", this, exc);
         }

         return true;
      }

      /// <summary>
      /// Creates the template from the context.
      /// @param context the action context.
      /// @return the template from the context.
      /// </summary>
      /// <param name="context">the action context.</param>
      /// <returns>the template from the context.</returns>
      protected virtual Entity CreateTemplateForPaste(IActionContext context)
      {
         Entity result = ModelAccess.getInstance().createEntityTemplate();
         // The template parent is the package default diagram of the subject; calling references()
         // on it runs before it is stored in the template.
         Reference parent = DesignPropUtil.getPackageDefaultDiagram(context.Subject) as Reference;
         if (parent != null)
         {
            parent.references();
         }
         // ParentReference may be stored as null when the subject has no package default diagram.
         result.setObjectPropertyValue("ParentReference", parent);
         object bounds = context.GetParameter("$bounds");
         // With no "$bounds" rectangle in the context the paste location is the origin (0,0).
         Rectangle rectangle = bounds is Rectangle ? (Rectangle)bounds : Rectangle.Empty;
         result.setObjectPropertyValue("Location", rectangle.Location);
         return result;
      }

      /// <summary>
      /// Gets the elements created after the <b>Apply</b> method of this action
      /// is successfuly invoked.
      /// Defaults to null before applying this action.
      /// @return the elements created after the <b>Apply</b> method of this action
      /// is successfuly invoked.
      /// Defaults to null before applying this action.
      /// </summary>
      public Element[] CreatedElements
      {
         get
         {
            return this.myCreatedElements;
         }
      }

      /// <summary>
      /// Null until the first Apply, then replaced by the result of each later paste.
      /// </summary>
      private Element[] myCreatedElements;
   }
}
