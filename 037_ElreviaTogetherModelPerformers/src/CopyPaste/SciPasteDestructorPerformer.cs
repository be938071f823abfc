/*
 * Refuses to paste a destructor into a container that already has a child registered as
 * "rc:Destructor", so pasting never adds a second one. Otherwise the base node rules decide.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.ModelPerformers.CopyPaste
{
	/// <include file='Doc/C#/SciPasteDestructorPerformer.cs.xml' path='SciPasteDestructorPerformerExplain/SciPasteDestructorPerformer/Class[@name="SciPasteDestructorPerformer"]/ClassExplain/*'/>
	public class SciPasteDestructorPerformer : SciPasteNodePerformer
	{
		/// <include file='Doc/C#/SciPasteDestructorPerformer.cs.xml' path='SciPasteDestructorPerformerExplain/SciPasteDestructorPerformer/Method[@name="CanPaste(Element,Entity,Entity)"]/MethodExplain/*'/>
		protected override bool CanPaste(Element element, Entity container, Entity template)
		{
			bool result = false;
			// The child scan runs first, so the base check is skipped entirely when a destructor
			// already exists.
			if (!HasChild(container, "rc:Destructor"))
			{
				result = base.CanPaste(element, container, template);
			}
			return result;
		}

		/// <include file='Doc/C#/SciPasteDestructorPerformer.cs.xml' path='SciPasteDestructorPerformerExplain/SciPasteDestructorPerformer/Method[@name="HasChild(Entity,string)"]/MethodExplain/*'/>
		protected bool HasChild(Entity container, string regClass)
		{
			bool result = false;
			// Only direct child entities are examined, and the container must be non-null since it
			// is used without a check.
			EntityEnumeration children = container.childEntities();
			while (children.hasMoreElements())
			{
				// Stops at the first child whose registration class matches exactly.
				if (children.next().getMetaInfo().TheRegistrationClass == regClass)
				{
					result = true;
					break;
				}
			}
			return result;
		}
	}
}
