using System;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Properties;
using System.Windows.Forms;
using System.Drawing.Design;
using TOG = Elrevia.Together.OpenAPI3.Model;


namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers
{
	public class FramePastePerformer : DMPasteNodePerformer
	{
		/// <summary>
		/// True only while a standard paste runs through base.Copy; ProcessChildNodes reads it to
		/// choose between default and restricted child handling.
		/// </summary>
		private bool standardPaste;

		/// <summary>
		/// Decides whether the element can be copied to the specified target
		/// in the paste operation
		/// </summary>
		/// <param name="element">the element to be copied</param>
		/// <param name="container">the property container for the element
		/// i.e. where we want to paste it</param>
		/// <param name="buffer">helps you to find the original of the copied
		/// container</param>
		/// <param name="template">the property/reference map used to get
		/// additional information</param>
		/// <returns>if the element can be pasted</returns>
		override protected bool CanCopy(Element element, Entity container,
			IClipboardBuffer buffer, Entity template)
		{
			// A standard paste takes the default rules; any other paste is allowed only after
			// "paste_started" has been put on the template.
			if (InteractionModelHelper.IsStandardPaste(template))
				return base.CanCopy(element, container, buffer, template);

			// Any non-null value counts as started; the value itself is never read.
			bool pasteStarted  = (template.getObjectPropertyValue("paste_started") != null);

			if (!pasteStarted)
				return false;

			return base.CanCopy(element, container, buffer, template);
		}

		/// <summary>
		/// Decides whether the element can be copied to the specified target in
		/// the paste operation
		/// </summary>
		/// <param name="element">the element to be copied</param>
		/// <param name="container">the property container for the element i.e.
		/// where we want to paste it</param>
		/// <param name="template">the property/reference map used to get
		/// additional information</param>
		/// <returns>if the element can be pasted</returns>
		override protected bool CanMove(Element element, Entity container,
			Entity template)
		{
			// The same gate as CanCopy: outside a standard paste, moving is refused until
			// "paste_started" is set.
			if (InteractionModelHelper.IsStandardPaste(template))
				return base.CanMove(element, container, template);

			bool pasteStarted  = (template.getObjectPropertyValue("paste_started") != null);

			if (!pasteStarted)
				return false;

			return base.CanMove(element, container, template);
		}

		/// <summary>
		/// Copies an element inside the container. On transfer the element did
		/// not exist before, so for the next transfers the element will be
		/// cached here The object must be semantically copied in the
		/// destination
		/// </summary>
		/// <param name="the element">to be copied</param>
		/// <param name="the container">where to be added</param>
		/// <param name="buffer">helps you to find the original of the copied container</param>
		/// <param name="template">the property/reference map
		/// used to get additional information</param>
		/// <returns>the element</returns>
		override protected Element Copy(Element element, Entity container, IClipboardBuffer buffer, Entity template)
		{
			if (InteractionModelHelper.IsStandardPaste(template))
			{
				// The flag is reset after the call returns, but if base.Copy throws it stays true,
				// and later non-standard pastes on this instance would then process every child.
				standardPaste = true;
				Element result = base.Copy(element, container, buffer, template);
				standardPaste = false;
				return result;
			}

			// In a move done by copying, the source frame is queued for deletion once the copy has
			// been made, rather than deleted here while it is still being read.
			bool isMove = (template.getObjectPropertyValue("move_by_copy") != null);
			if (isMove)
			{
				Entity frame = ModelSearchHelper.GetEntity(element);
            	InteractionModelHelper.AddToDeleteList(frame, template);
			}

			return base.Copy(element, container, buffer, template);
		}

		override protected bool ProcessChildNodes(Entity objParent, Entity objChild)
		{
			if (standardPaste)
				return base.ProcessChildNodes(objParent, objChild);

			// Outside a standard paste, invocations and operands are left out of the child walk,
			// so the copy of the frame does not bring them along.
			string objChildMeta = objChild.getUniqueName().getMetaclass();
			if (("SD20_Int_InvocationSpecification".Equals(objChildMeta)) ||
				("SD20_InteractionOperand".Equals(objChildMeta)))

				return false;

			return base.ProcessChildNodes(objParent, objChild);
		}

	}



}
