using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using ModelClipboard = Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Paste
{
   /// <summary>
   /// A performer for drop&jump for "Delphi Unit" nodes.
	/// copy and move is forbid
   /// </summary>
   internal class UnitPastTypePerformer : BasicPasteNodePerformer
	{
      //###############################################################
      /// <summary>
      /// Constructors
      /// </summary>
      public UnitPastTypePerformer()
		{
		}

      //###############################################################
      /// <summary>
      /// Check, whether this node can be copied.
      /// </summary>
      /// <returns>FALSE - the node can't be copied.</returns>
      ///
      protected override bool CanCopy(Element element, Entity container, ModelClipboard.IClipboardBuffer buffer, Entity template)
		{
			// Units can never be copied; together with the move ban and the delete ban, a unit
			// node stays where the parser put it.
			return false;
		}

      //###############################################################
      /// <summary>
      /// Check, whether this node can be moved.
      /// </summary>
      /// <returns>FALSE - the node can't be moved.</returns>
      ///
      protected override bool CanMove(Element element, Entity container, Entity template)
		{
			return false;
		}

      //###############################################################
      /// <summary>
      /// Do nothing.
      /// </summary>
      protected override Element Copy(Element element, Entity container, ModelClipboard.IClipboardBuffer buffer, Entity template)
		{
			// Returning null means no copy is produced.
			return null;
		}

      //###############################################################
      /// <summary>
      /// Do nothing.
      /// </summary>
      protected override UniqueNameDescriptor Move(Element element, ref Entity container, Entity template)
		{
			// Returning null means no move target is reported.
			return null;
		}
	}
}
