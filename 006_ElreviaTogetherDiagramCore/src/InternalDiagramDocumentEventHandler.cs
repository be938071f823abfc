namespace Elrevia.Together.Diagram.Core
{
	///	 Summary
	///		Handle the document event. This delegate is designe for general packages (workbench, diagram packages)
	///		which knows diagram files but doesn't know the Michelangelo objects (DiagramDocument m_DiagramDocument)
	internal delegate void InternalDiagramDocumentEventHandler(DiagramDocument diagramDocument);
}
