/*
 * Signature for the in-place editor's finished, focus-lost and canceled events, receiving an
 * editor.
 */
namespace Elrevia.Together.DrawingSurface.InplaceEditor
{
    public delegate void InplaceEventHandler(IInplaceEditor editor);
}
