/*
 * Before a frame entity is deleted, deletes every mounting region found for it, unless the frame
 * carries a "dont_delete_mounting_region" value, and then lets the base performer delete the
 * frame.
 */
using System.Collections;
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
	public class FrameDeletePerformer : DMDeletePerformer
	{

		/// <summary>
		///  Overrides  DMDeletePerformer.Delete.
		///  Delete Frame (Iteraction, CombinedFragment)
		///  Before it deletes it's MR
		/// </summary>
		protected override bool Delete(Entity combinedFragment)
		{
			// Any non-null value suppresses region cleanup; only presence is checked, not the
			// value itself.
			if (combinedFragment.getObjectPropertyValue("dont_delete_mounting_region") == null)
			{
				IList lstMR = InteractionModelHelper.GetAllMountingRegionsForFrame(combinedFragment);
				// Entries that are null or already deleted are skipped, so a region removed
				// earlier in the same operation is not deleted twice.
				foreach (Entity mrEntity in lstMR)
					if (mrEntity != null && !mrEntity.isDeleted())
					{
						// The flag is set before delete() so that code running during the region's
						// deletion can already see it.
						mrEntity.setObjectPropertyValue("dont_delete_frame", true);
						mrEntity.delete();
					}
			}
			return base.Delete(combinedFragment);
		}

	}



}
