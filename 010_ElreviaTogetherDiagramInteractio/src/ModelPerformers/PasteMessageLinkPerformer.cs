/*
 * Limits copying and moving of message links to standard pastes, as judged by
 * InteractionModelUtil.IsStandardPaste on the template. Any other paste is refused before the base
 * performer's own checks run.
 */
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;

namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{
    /// <summary>
    /// Class for copying MessageLinks
    /// </summary>
    public class PasteMessageLinkPerformer : DMPasteLinkPerformer
    {
        #region Copy
        protected override bool CanCopy(Element element, Entity container, IClipboardBuffer buffer, Entity template)
        {
            // The && short-circuits, so the base check is skipped when the paste is not standard.
            return InteractionModelUtil.IsStandardPaste(template) && base.CanCopy(element, container, buffer, template);
        }
        #endregion //Copy
        
        #region Move
        protected override bool CanMove(Element element, Entity container, Entity template)
        {
            return InteractionModelUtil.IsStandardPaste(template) && base.CanMove(element, container, template);
        }
        #endregion //Move
	}
}
