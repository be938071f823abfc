/*
 * Factory returning an in-place editor from a call taking no arguments.
 */
namespace Elrevia.Together.DrawingSurface.InplaceEditor
{
    public interface IInplaceEditorFactory
    {
        IInplaceEditor CreateInplaceEditor();
    }
}
