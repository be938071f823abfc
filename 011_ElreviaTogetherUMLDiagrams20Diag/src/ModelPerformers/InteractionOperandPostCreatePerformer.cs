using System.Collections;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using Elrevia.Together.ModelBasics.BasicPerformers;

namespace Elrevia.Together {
namespace UMLDiagrams20 {

namespace DiagramInteraction {

namespace ModelPerformers
{

	public class InteractionOperandPostCreatePerformer : BasicPostCreatePerformer
	{
		/// <summary>
		/// Constructs the performers.
		/// </summary>
		public InteractionOperandPostCreatePerformer()
			: base()
		{
		}

		/// <summary>
		/// Is called after create
		///
		/// For all existing MountingRegions creates
		/// MR for the new Interaction Opearnd
		/// </summary>
		/// <param name="parent">the parent entity node</param>
		/// <param name="child">the new node</param>
		/// <param name="template">the template for the new node</param>		/// <exception cref="Elrevia.Together.OpenAPI3.Model.Elements.VetoException"> </exception>
		override protected void PostCreate(Entity parent, Entity child, Entity template)
		{
			if (template == null || template.getObjectPropertyValue("call_post_create_performer") == null)
				return;

			// A new operand gets one region under each region of its frame, so every region still
			// holds one region per operand.
			IList lstMR = InteractionModelHelper.GetAllMountingRegionsForFrame(parent);
			foreach(Entity mrEntity in lstMR)
				createMountingRegion(child, mrEntity);
		}

		private void createMountingRegion(Entity interactionOperand, Entity mountingParent)
		{
			Entity template = mountingParent.getModel().createEntityTemplate();

			// Unlike a frame, no anchor or location is passed, so the region's position is left to
			// its own post-create handling.
			template.setObjectPropertyValue("frame_to_be_linked", interactionOperand);
			template.setObjectPropertyValue("call_post_create_performer", "yes");
			mountingParent.createChildEntity("SD20_Int_MountingRegion", template);
		}
	}
}

}

}

}
