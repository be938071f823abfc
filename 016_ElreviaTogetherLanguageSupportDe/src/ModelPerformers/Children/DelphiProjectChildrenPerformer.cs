/*
 * Limits the SCI kinds taken as direct children of a Delphi project node.
 */
using Elrevia.SCI;
using Elrevia.Together.ModelPerformers.Children;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Children
{
	internal class DelphiProjectChildrenPerformer : ProjectChildNodesPerformer
	{
		protected override bool IsValidSciKind(SciElementKind kind)
		{
			switch (kind)
			{
				case SciElementKind.DELPHI_UNIT:
				case SciElementKind.CLASS :
				case SciElementKind.RECORD :
				case SciElementKind.INTERFACE :
				case SciElementKind.ENUM :
				case SciElementKind.DELEGATE :
				case SciElementKind.DELPHI_DISPINTERFACE :
					return true;
			}
			// This is the package filter's set without DELPHI_TYPEDECL, and any kind not listed
			// returns false.
			return false;
		}
	}
}
