/*
 * Creates Delphi dispinterfaces through the shared named-element creation tier, which is given
 * DELPHI_DISPINTERFACE whatever the template holds.
 */
using Elrevia.SCI;
using Elrevia.Together.ModelPerformers.Create;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Create
{
	public class CreateDispInterfacePerformer : NamedElementCreateTier, ClassifierTrait
	{
		public CreateDispInterfacePerformer() : base()
		{
		}

		protected override SciElementKind GetElementKind(Entity template)
		{
			return SciElementKind.DELPHI_DISPINTERFACE;
		}
	}
}
