using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.Diagram.Core
{
	///	 Summary
	///		Handle the diagram update event with the associated delta.
	internal delegate void DiagramUpdateHandler(IDiagramUpdateDelta delta);
}
