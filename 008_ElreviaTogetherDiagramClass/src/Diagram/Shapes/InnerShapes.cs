using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;

namespace Elrevia.Together.DiagramClass.Diagram.Shapes
{
	/// <summary>Member row of an event; styled like a property.</summary>
	public class EventShape : PropertyShape
	{
		public EventShape(Reference reference, IDiagramElement parent) : base(reference, parent)
		{
		}
	}

	/// <summary>Member row of an indexer; styled like a property.</summary>
	public class IndexerShape : PropertyShape
	{
		public IndexerShape(Reference reference, IDiagramElement parent) : base(reference, parent)
		{
		}
	}

	/// <summary>Row of an enum value.</summary>
	public class EnumValueShape : InnerMemberWithInplaceAsNameShape
	{
		public EnumValueShape(Reference reference, IDiagramElement parent) : base(reference, parent)
		{
		}
	}

	/// <summary>A struct or typedef drawn inside another node.</summary>
	public class InnerStructShape : InnerMemberWithInplaceAsNameShape
	{
		public InnerStructShape(Reference reference, IDiagramElement parent) : base(reference, parent)
		{
		}
	}

	/// <summary>An enum drawn inside another node.</summary>
	public class InnerEnumerationShape : InnerMemberWithInplaceAsNameShape
	{
		public InnerEnumerationShape(Reference reference, IDiagramElement parent) : base(reference, parent)
		{
		}
	}

	/// <summary>A delegate drawn inside another node.</summary>
	public class InnerDelegateShape : InnerMemberWithInplaceAsNameShape
	{
		public InnerDelegateShape(Reference reference, IDiagramElement parent) : base(reference, parent)
		{
		}
	}
}
