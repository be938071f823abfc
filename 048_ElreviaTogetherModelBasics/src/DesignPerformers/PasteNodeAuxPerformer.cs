/*
 * Auxiliary paste step for design nodes: a move is passed on to DMPerformerUtil.MoveElement on the
 * design-model entity, while a copy does nothing and returns null.
 */
using Elrevia.Together.DesignModel.DSModel;

using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.ModelBasics.DesignPerformers
{
    public class PasteNodeAuxPerformer : BasicAuxiliaryPasteElementPerformer
    {
        protected override UniqueNameDescriptor MoveAuxiliary(Element element, ref Entity container, Entity template, UniqueNameDescriptor primaryDescriptor)
        {
            Entity dmElement = ModelSearchHelper.GetEntity(element);
            // A ReferenceCollection target is swapped for its parent entity; because container is
            // passed by ref, the caller also sees the parent.
            if (container is ReferenceCollection)
            {
                container = container.getParent();
            }
            return DMPerformerUtil.MoveElement(dmElement, container, template);
        }

        protected override Element CopyAuxiliary(Element element, Entity container, Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard.IClipboardBuffer buffer, Entity template, UniqueNameDescriptor original)
        {
            return null;
        }
    }
}
