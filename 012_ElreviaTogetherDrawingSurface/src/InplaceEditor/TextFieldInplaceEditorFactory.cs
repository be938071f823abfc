/*
 * Produces a new self-widening single-line text in-place editor on every call.
 */
namespace Elrevia.Together.DrawingSurface.InplaceEditor {
  public class TextFieldInplaceEditorFactory : IInplaceEditorFactory {
    public IInplaceEditor CreateInplaceEditor() {
      return new TextFieldInplaceEditor();
    }
  }
}
