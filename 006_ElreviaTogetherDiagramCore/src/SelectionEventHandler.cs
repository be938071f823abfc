using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.Diagram.Core
{
	///	 Summary
	///		Handle the diagram event with the associated delta element ids.
	///		Diagram lifetime events have no element ids.
	internal delegate void SelectionEventHandler(int rcId, IIdCollection deltaElemIds);
}
