using System.Collections;
using Elrevia.Together.ModelBasics.DesignModel;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.DiagramGraphics;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams20.ClassicActivity.DiagramInteraction.Utils;
using Elrevia.Together.UMLDiagrams20.ClassicActivity.DiagramInteraction.Extensions;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Properties;
using GenericStereotypes = Elrevia.Together.UMLDiagrams20.Common.DiagramInteraction.Utils.GenericStereotypes;
using System.Windows.Forms;
using System.Drawing.Design;
using DA = Elrevia.Together.DrawingSurface.API;
using Elrevia.Together.DrawingSurface.API.Diagrams;
using TOG = Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Query;


namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers
{
	public class FrameDeletePerformer : DMDeletePerformer
	{

		/// <summary>
		///  Overrides  DMDeletePerformer.Delete.
		///  Delete Frame (Iteraction, CombinedFragment)
		///  Before it deletes it's MR
		/// </summary>
		protected override bool Delete(Entity combinedFragment)
		{
			// The flag is set on the frame when its deletion was started from a mounting region,
			// so the regions are not deleted a second time from this side.
			if (combinedFragment.getObjectPropertyValue("dont_delete_mounting_region") == null)
			{
				IList lstMR = InteractionModelHelper.GetAllMountingRegionsForFrame(combinedFragment);
				foreach (Entity mrEntity in lstMR)
					if (mrEntity != null && !mrEntity.isDeleted())
					{
						// Marks the region so that its own delete handling does not turn round and
						// delete this frame again, which would recurse into the deletion already
						// running.
						mrEntity.setObjectPropertyValue("dont_delete_frame", true);
						mrEntity.delete();
					}
			}
			// Mounting regions go first, so by the time the frame is removed nothing still points
			// at it.
			return base.Delete(combinedFragment);
		}

	}



}
