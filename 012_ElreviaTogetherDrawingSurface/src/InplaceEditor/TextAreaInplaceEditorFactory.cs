namespace Elrevia.Together.DrawingSurface.InplaceEditor {
  /// <summary>
  /// Each call returns a fresh multi-line editor; none is reused.
  /// </summary>
  public class TextAreaInplaceEditorFactory : IInplaceEditorFactory {
    public IInplaceEditor CreateInplaceEditor() {
      return new TextAreaInplaceEditor();
    }
  }
}
