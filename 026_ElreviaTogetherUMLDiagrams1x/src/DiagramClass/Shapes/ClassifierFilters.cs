namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes
{
	using Elrevia.Together.Diagram.Basics.Diagram;
	using Elrevia.Together.Diagram.Basics.Diagram.Util;
	using Elrevia.Together.OpenAPI3.Model.Elements;

	/// <summary>
	/// Hides classifiers placed directly on the diagram.
	/// </summary>
	public class TopClassifierFilter : BaseFilter
	{
		public TopClassifierFilter (System.String category) : base(category)
		{
		}

		public override bool isToHide(IDiagramElement diagramElement)
		{
			return DEUtil.IsTopLevelElement(diagramElement);
		}
	}

	/// <summary>
	/// Hides classifiers nested in other elements.
	/// </summary>
	public class InnerClassifierFilter : BaseFilter
	{
		public InnerClassifierFilter (System.String category) : base(category)
		{
		}

		public override bool isToHide(IDiagramElement diagramElement)
		{
			return !DEUtil.IsTopLevelElement(diagramElement);
		}
	}

	/// <summary>
	/// Hides elements whose "@visibility" is other than public.
	/// </summary>
	public class NonPublicFilter : BaseFilter
	{
		public NonPublicFilter (System.String category) : base(category)
		{
		}

		public override bool isToHide(IDiagramElement diagramElement)
		{
			return IsNonPublic(diagramElement);
		}

		internal static bool IsNonPublic(IDiagramElement diagramElement)
		{
			return ((PropertyMap) diagramElement.ElementReference).getPropertyValue("@visibility") != "public";
		}
	}

	/// <summary>
	/// Hides classifiers placed directly on the diagram that are not public.
	/// </summary>
	public class NonPublicTopClassifierFilter : BaseFilter
	{
		public NonPublicTopClassifierFilter (System.String category) : base(category)
		{
		}

		public override bool isToHide(IDiagramElement diagramElement)
		{
			return DEUtil.IsTopLevelElement(diagramElement) && NonPublicFilter.IsNonPublic(diagramElement);
		}
	}

	/// <summary>
	/// Hides nested classifiers that are not public.
	/// </summary>
	public class NonPublicInnerClassifierFilter : BaseFilter
	{
		public NonPublicInnerClassifierFilter (System.String category) : base(category)
		{
		}

		public override bool isToHide(IDiagramElement diagramElement)
		{
			return !DEUtil.IsTopLevelElement(diagramElement) && NonPublicFilter.IsNonPublic(diagramElement);
		}
	}
}
