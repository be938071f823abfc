using System.ComponentModel;
using System.Drawing.Design;

using Elrevia.Together.OpenAPI3.Inspector;

namespace Elrevia.Studio.Together.Property.Cusomizer {
   /// <summary>
   /// Editor Customizer for file property guessing.
   /// </summary>
   public interface IEditorCustomizer {
      /// <summary>
      /// Returns true when this customizer supplies the editor; the out value counts only then.
      /// </summary>
      bool GetEditor(IProperty property, out UITypeEditor editor);
   }

}
