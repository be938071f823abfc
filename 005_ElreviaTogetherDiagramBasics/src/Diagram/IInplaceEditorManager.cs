using System.Drawing;

using Elrevia.Together.DrawingSurface.InplaceEditor;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.Diagram.Basics.Diagram
{
    /// <summary>
    /// Opens in-place text editing either by model reference or at a point in a given view.
    /// </summary>
    public interface IInplaceEditorManager
    {
        IInplaceEditor GetInplaceEditor();

        bool IsInplaceEditorShown(IDiagramView diagView);

        bool ShowInplaceEditor(Reference reference);

        /// <param name="adapter"> An adapter for getting and/or setting the text in the in-place editor</param>
        bool ShowInplaceEditor(Reference reference, ShapeInplaceAdapter adapter);

        bool ShowInplaceEditor(IDiagramView diagView, IDiagramElement diagElement, Point shapePoint);
    }
}
