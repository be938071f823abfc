/*
 * Blocks pasting links: both check hooks answer false, and both action hooks return null without
 * touching the model. These overrides replace the ones in BasicPasteLinkPerformer, so its
 * participant resolution and template building never run for this performer.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.ModelBasics.BasicPerformers;


namespace Elrevia.Together.ModelBasics.DesignPerformers
{
	/// <summary>
	/// The performer that should be used as link action. It cannot copy or move the link
	/// </summary>
	public class NotPasteLinkPerformer : BasicPasteLinkPerformer
    {
        protected override bool CanCopy(Element element, Entity container, IClipboardBuffer buffer, Entity template)
        {
            return false;
        }

        protected override bool CanMove(Element element, Entity container, Entity template)
        {
            return false;
        }

        protected override Element Copy(Element element, Entity container, IClipboardBuffer buffer, Entity template)
        {
            return null;
        }

        protected override UniqueNameDescriptor Move(Element element, ref Entity container, Entity template)
        {
            return null;
        }
	}
}
