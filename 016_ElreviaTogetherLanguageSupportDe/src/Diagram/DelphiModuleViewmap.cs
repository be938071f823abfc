/*
 * Viewmap for Delphi module nodes. It adds and removes child diagram elements by calling the
 * parent's own addDiagramElement and removeDiagramElement and returning their result; everything
 * else comes from MutableNodeViewmap.
 */
using System.Drawing.Drawing2D;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;

namespace Elrevia.Together.LanguageSupport.Delphi.Diagram
{
	public class DelphiModuleViewmap : MutableNodeViewmap
	{
		public DelphiModuleViewmap() : base()
		{
		}

		public override bool addChildElement(IDiagramElement parent, IDiagramElement child)
		{
			// The cast throws InvalidCastException if the parent is not a DelphiModuleShape.
			return ((DelphiModuleShape)parent).addDiagramElement(child);
		}

		public override bool removeChildElement(IDiagramElement parent, IDiagramElement child)
		{
			return ((DelphiModuleShape)parent).removeDiagramElement(child);
		}
	}
}
