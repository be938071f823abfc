namespace Elrevia.Together.DiagramClass.Actions
{
	/// <summary>
	/// This action group ID shares its suffix with the menu text key SC_CLASS_DIAGRAM_ELEMENTS.
	/// </summary>
	internal struct ClassDiagramActionGroup
	{
		// group for diagram elements
		public const string SC_CLASS_DIAGRAM_ELEMENTS = "$diagram.class.elements";
	}
}
