/*
 * Blocks every paste of a default diagram. CanCopy and CanMove return false, and Copy and Move
 * return null without touching the model, so no copied element or new unique name is ever
 * produced.
 */
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Paste
{
	internal class DefaultDiagramPastePerformer : BasicPasteNodePerformer
	{
		public DefaultDiagramPastePerformer ()
		{
		}

		protected override bool CanCopy ( 
			Element element,
			Entity container,
			IClipboardBuffer buffer,
			Entity template)
		{
			return false;
		}

		protected override bool CanMove (
			Element element,
			Entity container,
			Entity template)
		{
			return false;
		}

		protected override UniqueNameDescriptor Move ( 
			Element element,
			ref Entity container,
			Entity template)
		{
			return null;
		}

		protected override Element Copy (
			Element element,
			Entity container,
			IClipboardBuffer buffer,
			Entity template)
		{
			return null;
		}
	}
}
