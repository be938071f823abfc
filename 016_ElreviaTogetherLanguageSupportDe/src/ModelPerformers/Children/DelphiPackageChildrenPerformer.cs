/*
 * Limits a Delphi package's child entities to units, classes, records, interfaces, enums, type
 * declarations, delegates and dispinterfaces.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.SCI;
using Elrevia.Together.ModelPerformers.Children;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Children
{
	internal class DelphiPackageChildrenPerformer : NamespaceChildEntitiesPerformer
	{
		public DelphiPackageChildrenPerformer() : base()
		{
		}

		protected override bool IsValidSciKind(SciElementKind kind)
		{
			switch (kind)
			{
				case SciElementKind.DELPHI_UNIT :
				case SciElementKind.CLASS :
				case SciElementKind.RECORD:
				case SciElementKind.INTERFACE :
				case SciElementKind.ENUM:
				case SciElementKind.DELPHI_TYPEDECL:
				case SciElementKind.DELEGATE:
				case SciElementKind.DELPHI_DISPINTERFACE:
					return true;
			}
			// Any other kind, such as PROPERTY, is rejected. Unlike the project filter, this one
			// accepts type declarations.
			return false;
		}
	}
}
