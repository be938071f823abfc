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

namespace ModelPerformers {

	public class InteractionOperandPostDeletePerformer : BasicPostDeletePerformer
	{
		/// <summary>
		/// Is called after delete
		///
		/// Deletes all children of this InteractionOperand (child MountingRegions).
		/// </summary>
		/// <param name="interactionOperand">the InteractionOperand node</param>		/// <exception cref="Elrevia.Together.OpenAPI3.Model.Elements.VetoException"> </exception>
		override protected void PostDelete(Entity interactionOperand)
		{
			// Regions are cleared after the operand is gone; ones already deleted in the same
			// operation are skipped.
			IList lstMR = InteractionModelHelper.GetAllMountingRegionsForFrame(interactionOperand);
			foreach(Entity mrEntity in lstMR)
				if (mrEntity != null && !mrEntity.isDeleted())
					mrEntity.delete();
		}
	}
}

}

}

}
