/*
 * Copies an interaction with two additions. It marks the template "standard_paste", and it
 * registers an empty "copied_invocation" list before the base copy runs. Each send invocation in
 * that list afterwards is matched to its copy and to the copy of its receiving execution through
 * the clipboard buffer's ID map. The copied send is then pointed at the copied receiver's UIN.
 * "$name" is skipped among the main properties.
 */
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers;


namespace Elrevia.Together {
namespace UMLDiagrams20 {

namespace DiagramInteraction
{
	namespace ModelPerformers
	{

	public class InteractionPastePerformer : DMPasteNodePerformer
	{
		override protected Element Copy(Element element, Entity container,
			IClipboardBuffer buffer, Entity template)
		{
			// A template is created when none is given, so the flags below can always be set.
			if (template == null)
				template = element.getModel().createEntityTemplate();

			template.setObjectPropertyValue("standard_paste", "yes");

			// The list must be registered before base.Copy so the copy can add to it. If it stays
			// empty, no messages are relinked.
			ArrayList lstInvocations = new ArrayList();
			template.setObjectPropertyValue("copied_invocation", lstInvocations);

			Element newInteraction = base.Copy(element, container, buffer, template);
			if (newInteraction != null)
			{
				Model model = element.getModel();

				foreach (Entity sendInvocation in lstInvocations)
				{
					Entity receiveInvocation = InteractionModelHelper.GetReceiveExecution(sendInvocation);

					// getCreatedId maps an original element's ID to the ID of the element created
					// from it during this paste.
					int newSendUIN = buffer.getCreatedId(sendInvocation.getUniqueName().getID());
					int newReceiveUIN = buffer.getCreatedId(receiveInvocation.getUniqueName().getID());

					Entity newSendInvocation = model.findElement(newSendUIN) as Entity;
					Entity newReceiveInvocation = model.findElement(newReceiveUIN) as Entity;

					// A pair is skipped when either copy is not found, so its message keeps its
					// copied destination.
					if (newSendInvocation != null && newReceiveInvocation != null)
					{
						InteractionModelHelper.SetMessageDestinationUIN(newSendInvocation, newReceiveInvocation.getUniqueName().getUin());
					}
				}
			}
			return newInteraction;
		}

		/// <summary>
		/// A new array is returned on each read.
		/// </summary>
		override protected string[] MainPropertyNamesToSkip {get {
				return new string[] { "$name" };
			}
		}
	}
	}
}

}

}
