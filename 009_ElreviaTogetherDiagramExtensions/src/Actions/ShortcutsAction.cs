/*
 * Lets the user add and remove shortcuts on a diagram. It applies only when the subject is a
 * ReferenceCollection and is enabled unless that collection's "$ReadOnly" property equals "True".
 * Apply shows ShortcutsDlg; after OK, the dialog's removed references are deleted and its added
 * elements are pasted as shortcuts into the collection. They are placed using an entity template
 * whose Location is taken from the "$bounds" parameter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.License;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Resources;
using Enumeration = Elrevia.Together.OpenAPI3.Model.Enums.Enumeration;

namespace Elrevia.Together.DiagramExtensions.Actions
{
    internal class ShortcutsAction : BaseDiagramAction
    {
        public ShortcutsAction(AbstractAction.ActionInitializer initializer) : base(initializer)
        {
        }

        public override bool CanApply(IActionContext context)
        {
            bool result = false;
            var referenceCollection = context.Subject as ReferenceCollection;
            if (referenceCollection != null)
            {
                // The comparison is an exact match against "True": a null or any other value
                // leaves the action enabled.
                result = !bool.TrueString.Equals(referenceCollection.getPropertyValue("$ReadOnly"));
            }
            return result;
        }
        public override bool IsApplicable(IActionContext objContext)
        {
            bool result = false;
            // The subject check runs only after the base check passes.
            if (base.IsApplicable(objContext))
            {
                var referenceCollection = objContext.Subject as ReferenceCollection;
                result = referenceCollection != null;
            }
            return result;
        }

        public override bool Apply(IActionContext context)
        {
	        bool retVal = false;
	        var col = context.Subject as ReferenceCollection;
	        if (col == null)
	        {
		        return false;
	        }

	        object bounds = context.GetParameter("$bounds");

	        // A missing or non-Rectangle "$bounds" gives Rectangle.Empty, so the template Location
	        // becomes (0, 0).
	        Rectangle diagramBounds;
	        if (bounds is Rectangle)
	            diagramBounds = (Rectangle) bounds;
	        else
	            diagramBounds = Rectangle.Empty;

	        Entity template = context.Template;
	        if (template == null)
	        {
		        // Without a template from the context, a fresh entity template is created so
		        // Location can still be set.
		        template = ModelAccess.getInstance().createEntityTemplate();
	        }
            template.setObjectPropertyValue("Location", diagramBounds.Location);

            var shortcutsDialog = new ShortcutsDlg(col);
	        if (shortcutsDialog.ShowDialog() == DialogResult.OK)
	        {
		        ReferenceEnumeration removedShortcuts = shortcutsDialog.RemovedShortcuts;
		        while (removedShortcuts.hasMoreElements())
		        {
			        Reference shortcutRef = removedShortcuts.next();
			        // References already deleted are skipped, and delete runs only when canDelete
			        // allows it. A failure on one reference is traced and the loop goes on with
			        // the rest.
			        if (!shortcutRef.isDeleted())
			        {
				        try
				        {
					        if (shortcutRef.canDelete())
						        shortcutRef.delete();
				        }
				        catch (Exception ex)
				        {
					        DebugMonitor.TraceException(shortcutsDialog, ex);
				        }
			        }
		        }

		        // collects the added shortcuts without repeating elements
		        var eleArray = new Hashset();
		        EntityEnumeration addedShortcuts = shortcutsDialog.AddedShortcuts;
		        while (addedShortcuts.hasMoreElements())
		        {
			        eleArray.Add(addedShortcuts.next());
		        }

		        // The array is sized from the collected count so CopyTo fills it exactly.
		        var elementArray = new Element [eleArray.Count];
		        eleArray.CopyTo(elementArray, 0);

		        try
		        {
			        // A VetoException from the paste is caught and ignored, so Apply still
			        // disposes the dialog and returns.
			        ModelAccess.getInstance().getCopyHelper().PasteShortcut(elementArray, col, template);
		        }
		        catch (VetoException)
		        {
		        }
	        }
	        // The dialog is disposed whether it closed with OK or not.
	        shortcutsDialog.Dispose();
	        return retVal;
        }
    }
}
