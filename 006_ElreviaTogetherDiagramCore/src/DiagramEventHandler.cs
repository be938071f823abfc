using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.Diagram.Core
{
	///	 Summary
	///		Handle a diagram event.
	internal delegate void DiagramEventHandler(IDiagramEvent diagEvent);
}
