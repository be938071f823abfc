/*
 * Collects a Delphi module's child links into one list. Design dependencies come first, then
 * association links found through the module's SCI class, and both steps share one LinksFan.
 */
using Elrevia.Together.ModelPerformers.Children;
using System.Collections;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SCI;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Children
{
	internal class DelphiModuleChildLinksPerformer : ClassChildLinksPerformer
	{
		protected override ICollection GetChildLinks(Entity parent, bool onlyNew)
		{
			// The as cast yields null when the element found is not a SciClass, and that null is
			// passed on as it is.
			SciClass lfSciClass = SciHelperAccess.SciHelper.FindSciElement(parent) as SciClass;
			ArrayList result = new ArrayList(); 
			LinksFan lfLinksFan = new LinksFan();
			DetectDesignDependencies(parent, result, lfLinksFan, onlyNew);
			FindAssociationLinks(parent, lfSciClass, result, lfLinksFan, onlyNew);
			return result;
		}

	}
}
