/*
 * Holds the inputs for a layout request (graph, print options, diagram type, property manager and
 * visible-area proportion) as plain settable properties, with constructors that fill only the
 * graph, print options and diagram type.
 */
namespace com.tormera.modules.impl.nlayout.algorithm
{
	using System;
	using com.tormera.modules.nlayout.algorithm;
	using com.tormera.modules.nlayout.graph;
	using com.tormera.modules.nlayout.events;
	using com.tormera.modules.nlayout.adjustment;
	using com.tormera.modules.nlayout.uml;
	public class ManagerRequestImpl : ManagerRequest
	{
		virtual public PropertyManager PropertyManager
		{
			get
			{
				return myPropertyManager;
			}
			
			set
			{
				myPropertyManager = value;
			}
		}
		virtual public Graph Graph
		{
			get
			{
				return myGraph;
			}
			
			set
			{
				myGraph = value;
			}
		}
		virtual public PrintOptions PrintOptions
		{
			get
			{
				return myPrintOptions;
			}
			
			set
			{
				myPrintOptions = value;
			}
		}
		virtual public DiagramType DiagramType
		{
			get
			{
				return myDiagramType;
			}
			
			set
			{
				myDiagramType = value;
			}
		}
		virtual public double VisibleAreaProportion
		{
			get
			{
				return myVisibleAreaProportion;
			}
			
			set
			{
				myVisibleAreaProportion = value;
			}
		}
		/// <summary>
		/// Starts at 1.0, and no constructor sets it, so it changes only through the property
		/// setter.
		/// </summary>
		private double myVisibleAreaProportion = 1.0;
		
		/// <summary>
		/// Chains to the three-argument constructor with all nulls, and PropertyManager stays null
		/// until assigned.
		/// </summary>
		public ManagerRequestImpl() : this((Graph) null, (PrintOptions) null, (DiagramType) null)
		{
		}
		
		public ManagerRequestImpl(Graph graph) : this(graph, (PrintOptions) null, (DiagramType) null)
		{
		}
		
		public ManagerRequestImpl(Graph graph, PrintOptions printOptions, DiagramType diagramType)
		{
			myGraph = graph;
			myPrintOptions = printOptions;
			myDiagramType = diagramType;
		}
		
		
		public override System.String ToString()
		{
			// Leaves out PropertyManager and VisibleAreaProportion, and any null member appears as
			// empty text in the concatenation.
			return "ManagerRequest: graph = " + myGraph + "\n printOptions = " + myPrintOptions + "\n diagram type = " + myDiagramType;
		}
		private Graph myGraph;
		private PrintOptions myPrintOptions;
		private PropertyManager myPropertyManager;
		private DiagramType myDiagramType;
	}
}
