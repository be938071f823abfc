/*
 * Creates a Delphi enum. The parent project's language helper pastes a new ENUM into the parent
 * container with no parameters, the template is applied to the new element, and its unique-name
 * descriptor is returned.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.SCI;
using Elrevia.Together.ModelPerformers.Basics;

namespace Elrevia.Together.ModelPerformers.Create
{
	public class DelphiCreateEnumPerformer : CreateEnumPerformer
	{
		public DelphiCreateEnumPerformer() : base()
		{
		}

		protected override UniqueNameDescriptor CreateUNDescriptor(SciElement parentElement, Entity template)
		{
			UniqueNameDescriptor result = null;
			SciLanguageHelper lfSciHelper = parentElement.Project.GetLanguageHelper();
		  
			SciElement lfSciElement = lfSciHelper.PasteNewClass(SciElementKind.ENUM, parentElement as SciContainer, null);
			// When the paste gives null, the template is not applied and the descriptor stays
			// null.
			if (lfSciElement != null)
			{
				this.afterCreateSciElement(lfSciElement, template);
				result = SciUtils.CreateUNDescriptor(lfSciElement);
			}

			return result;
		}
	}
}
