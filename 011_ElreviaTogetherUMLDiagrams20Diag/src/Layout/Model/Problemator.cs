/*
 * Flags a diagram element as problematic by saving its background colour, painting it red and
 * fixing a "problem" style state, and cancels that state when cleared. A static hashtable keeps
 * one instance per key object, created lazily, so repeated lookups share the saved colour.
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
	using System.Collections;
	//---------------------
	//global structure
	
    using Diagram = Elrevia.Together.Diagram.Basics.Diagram;
	using Elrevia.Together.DrawingSurface;
	using Elrevia.Together.DrawingSurface.Shapes;
	//---------------------
	
	using System.Drawing;
	
	
	/// <summary>
	/// 
	/// @since 29.01.2004
	/// </summary>
	public class Problemator
	{
		public static Problemator getProblematorAssociated(System.Object obj, Diagram.IDiagramElement diagramElement)
		{
			// Hashtable returns null for a missing key, so a miss leads to creation;
			// diagramElement matters only then.
			Problemator problematorAssociated = (Problemator) ourObject2problemator[obj];

			if (problematorAssociated == null)
			{
				problematorAssociated = new Problemator(diagramElement);
				ourObject2problemator[obj] = problematorAssociated;
			}//end of if nothing there yet

			return problematorAssociated;
		}//end of method

		private static readonly Hashtable ourObject2problemator = new System.Collections.Hashtable();

		private Color myBeforeInvalidationColor = Color.Empty;
		private readonly Diagram.IDiagramElement myDiagramElement;

		public Problemator(Diagram.IDiagramElement diagramElement)
		{
			this.myDiagramElement = diagramElement;
		}

		public void setProblem(bool problem)
		{
			// Color.Empty means no problem is shown, so a second setProblem(true) cannot overwrite
			// the saved colour with red.
			if (problem && this.myBeforeInvalidationColor.IsEmpty)
			{
				this.myBeforeInvalidationColor = ((IShape) this.myDiagramElement).Style.BackgroundColor;
				((IShape) this.myDiagramElement).Style.BackgroundColor = Color.Red;
				((IShape) this.myDiagramElement).Style.fixState("problem");
			}
			else if (!problem && !this.myBeforeInvalidationColor.IsEmpty)
			{
				((IShape) this.myDiagramElement).Style.cancelState("problem");
				// Resetting to Empty lets a later setProblem(true) mark the shape again.
				this.myBeforeInvalidationColor = Color.Empty;
			}
		}

	}//end of class

}//end of package
