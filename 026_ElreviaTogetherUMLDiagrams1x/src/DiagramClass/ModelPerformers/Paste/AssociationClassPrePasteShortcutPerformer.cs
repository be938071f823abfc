/*
 * Before a shortcut paste, whether or not it copies, the element array goes by reference to
 * ClassUtils.AdjustSubjectElements so it may be replaced. The other arguments are ignored.
 */
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Paste
{
	internal class AssociationClassPrePasteShortcutPerformer: BasicPrePasteShortcutPerformer
	{
		public AssociationClassPrePasteShortcutPerformer ():base ()
		{
		}

		protected override void Paste ( 
			ref Element[] elements, 
			Entity container,
			bool copying,
			Entity template)
		{
            ClassUtils.AdjustSubjectElements(ref elements);
		}
	}
}
