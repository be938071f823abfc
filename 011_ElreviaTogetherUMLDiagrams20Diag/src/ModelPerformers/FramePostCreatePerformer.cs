/*
 * Creates a mounting region after a frame is created, but only when the creation template carries
 * "call_post_create_performer". PostCreate reads its inputs from that template: the parent for the
 * region from "original_parent", the anchor from "mounting_region_before_anchor" or else
 * "mounting_region_after_anchor", and the "Location". createMountingRegion then builds a fresh
 * template that links the region to the new frame and creates an SD20_Int_MountingRegion child
 * under that parent.
 */
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.ModelBasics.BasicPerformers;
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
	public class FramePostCreatePerformer : BasicPostCreatePerformer
	{
		/// <summary>
		/// Constructs the performers.
		/// </summary>
		public FramePostCreatePerformer()
			: base()
		{
		}

		/// <summary>
		/// Is called after create
		///
		/// Evaluates child's parent.
		/// if it's Frame - creates mounting region with appropriate
		/// anchors
		/// </summary>
		/// <param name="parent">the parent entity node</param>
		/// <param name="child">the new node</param>
		/// <param name="template">the template for the new node</param>		/// <exception cref="Elrevia.Together.OpenAPI3.Model.Elements.VetoException"> </exception>
		override protected void PostCreate(Entity parent, Entity child, Entity template)
		{
			// Without a template or the marker, nothing happens, so ordinary frame creation makes
			// no region.
			if (template == null || template.getObjectPropertyValue("call_post_create_performer") == null)
				return;

			// createMountingRegion calls getModel() on this entity, so whenever the marker is set,
			// the template must also carry an "original_parent" entity.
			Entity mountingParent = template.getObjectPropertyValue("original_parent") as Entity;

			bool before = true;

			// The before-anchor takes priority. before becomes false only when the lookup falls
			// back to the after-anchor. If neither anchor is set, mountingAnchor stays null and no
			// anchor property is written.
			Entity mountingAnchor = template.getObjectPropertyValue("mounting_region_before_anchor") as Entity;
			if (mountingAnchor == null)
			{
				mountingAnchor = template.getObjectPropertyValue("mounting_region_after_anchor") as Entity;
				before = false;
			}

			// Passed on as an untyped object; it is copied unchanged onto the region's template.
			object location = template.getObjectPropertyValue("Location");

			createMountingRegion(child, mountingParent, mountingAnchor, before, location);
		}

		/// <summary>
		/// Builds a new template from the parent's model and creates the region as a child of
		/// mountingParent.
		/// </summary>
		private void createMountingRegion(Entity frame, Entity mountingParent, Entity mountingAnchor, bool before, object location)
		{
			Entity template = mountingParent.getModel().createEntityTemplate();

			// Exactly one of "anchorBefore" or "anchorAfter" is written, chosen by before, and
			// neither is written when there is no anchor.
			if (mountingAnchor != null) {
				if (before) {
					template.setObjectPropertyValue("anchorBefore", mountingAnchor);
				} else {
					template.setObjectPropertyValue("anchorAfter", mountingAnchor);
				}
			}
			template.setObjectPropertyValue("frame_to_be_linked", frame);
			// The marker is passed on so the region's own creation is flagged the same way as the
			// frame's.
			template.setObjectPropertyValue("call_post_create_performer", "yes");
			template.setObjectPropertyValue("Location", location);
			mountingParent.createChildEntity("SD20_Int_MountingRegion", template);
		}
	}
}
