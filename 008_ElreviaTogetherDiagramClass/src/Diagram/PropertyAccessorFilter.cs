/*
 * Decides whether a diagram element should be hidden. It finds the code element behind the diagram
 * element and walks the members of the class that contains it. It hides the element when any
 * property or event of that class lists it among its accessors.
 */
namespace Elrevia.Together.DiagramClass.Diagram
{
	using Elrevia.Together.Diagram.Basics.Diagram.Util;
	using Elrevia.Together.Diagram.Basics.Diagram;
	using Elrevia.Together.OpenAPI3.Model.Elements;
	using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
	using Elrevia.SCI;
	using System.Collections;
	using Elrevia.Together.ModelPerformers.Basics;

	public class PropertyAccessorFilter : BaseFilter
	{
		public PropertyAccessorFilter(System.String category) : base(category) {}

		public override System.Boolean isToHide(IDiagramElement diagel)
		{
			System.Boolean toHide = false;
			SciElement accessor = SciHelper.FindSciElement((Element) diagel.ElementEntity);
			SciClass sciClass = SciUtils.getSciClass(accessor.ContainingScope);
			IEnumerator enumerator = sciClass.Members.GetEnumerator();
			// The loop condition also tests toHide, so the scan ends at the first match. A class
			// with no property or event members leaves the result false.
			while (enumerator.MoveNext() && !toHide)
			{
				SciMember member = enumerator.Current as SciMember;
				if (member is SciCompoundMember)
				{
					if (member.Kind == SciElementKind.PROPERTY || member.Kind == SciElementKind.EVENT)
					{
						SciCompoundMember compMember = member as SciCompoundMember;
						foreach (SciReference accessorRef in compMember.Accessors)
						{
							SciElement elem = accessorRef.ReferencedElement;
							if (elem == accessor)
							{
								toHide = true;
								break;
							}
						}
					}
				}
			}
			return toHide;
		}
	}
}
