/*
 * Provides ready-made ApplicableShape predicates, each a static Checker that wraps a private
 * execute method returning true for shapes to keep. Two of them drop links, either as drawing
 * links or as model link entities. One drops property references, and two keep only selectable or
 * visible elements.
 */
using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.Diagram.Basics.Diagram
{
	public class SkipLink
	{
		private static bool execute(IShape shape)
		{
			return !(shape is IDiagramLink);
		}

		public static ApplicableShape Checker = new ApplicableShape(execute);
	}

	public class SkipLinkAsModelElement
	{
		private static bool execute(IShape shape)
		{
			IDiagramElement elem = shape as IDiagramElement;
			// The as-cast yields null for a shape that is not an IDiagramElement, so this check
			// and SkipReferencedPropertyElement expect diagram elements only, whereas
			// SelectableElement and VisibleElement return false for such shapes.
			return !OpenAPI3.Model.Utils.LinkHelper.IsLink(elem.ElementEntity);
		}

		public static ApplicableShape Checker = new ApplicableShape(execute);
	}

	public class SkipReferencedPropertyElement
	{
		private static bool execute(IShape shape)
		{
			IDiagramElement elem = shape as IDiagramElement;
			return !elem.ElementReference.IsPropertyReference;
		}

		public static ApplicableShape Checker = new ApplicableShape(execute);
	}

	public class SelectableElement
	{
		private static bool execute(IShape shape)
		{
			IDiagramElement elem = shape as IDiagramElement;
			return elem != null && elem.Selectable;
		}

		public static ApplicableShape Checker = new ApplicableShape(execute);
	}

	public class VisibleElement
	{
		private static bool execute(IShape shape)
		{
			IDiagramElement elem = shape as IDiagramElement;
			return elem != null && elem.Visible;
		}

		public static ApplicableShape Checker = new ApplicableShape(execute);
	}
}
