/*
 * Runs before a paste, for copy and move alike. It passes the element array by reference to
 * ClassUtils.AdjustSubjectElements, which may replace that array. The container, buffer and
 * template arguments are ignored.
 */
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Paste
{
	internal class AssociationClassPrePastePerformer: BasicPrePastePerformer
	{
		public AssociationClassPrePastePerformer ():base ()
		{
		}

		protected override void Copy (ref Element[] elements, Entity container, IClipboardBuffer buffer, Entity template)
		{
            ClassUtils.AdjustSubjectElements(ref elements);
		}

		protected override void Move (ref Element[] elements, Entity container, Entity template)
		{
            ClassUtils.AdjustSubjectElements(ref elements);
		}
	}
}
