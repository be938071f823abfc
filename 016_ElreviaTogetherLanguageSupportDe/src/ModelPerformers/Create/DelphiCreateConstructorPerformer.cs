/*
 * Creates a Delphi constructor. The project's language helper pastes a DELPHI_CONSTRUCTOR member,
 * with no parameters, into the parent class, and the new routine's unique-name descriptor is
 * returned.
 */
using Elrevia.Together.ModelPerformers.Create;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.SCI;
using Elrevia.Together.ModelPerformers.Basics;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Create
{
	public class DelphiCreateConstructorPerformer : SciCreateNodePerformer, MemberTrait
	{
		public DelphiCreateConstructorPerformer() : base()
		{
		}

		protected override UniqueNameDescriptor CreateUNDescriptor(SciElement parentElement, Entity template)
		{
			UniqueNameDescriptor lfUNDescriptor = null;
			SciClass parentClass = parentElement as SciClass;
			// A parent that is not a SciClass, or a paste that gives null, leaves the result null.
			// The descriptor is built straight from the routine, with no afterCreateSciElement
			// call.
			if (parentClass != null)
			{
				SciLanguageHelper lfSciHelper = parentClass.Project.GetLanguageHelper();
				SciElement lfRoutine = lfSciHelper.PasteNewMember(SciElementKind.DELPHI_CONSTRUCTOR, parentClass, null);
				if (lfRoutine != null)
				{
					lfUNDescriptor = SciUtils.CreateUNDescriptor(lfRoutine);
				}
			}
			return lfUNDescriptor;
		}

		protected override SciElementKind GetElementKind(Entity template)
		{
			return SciElementKind.DELPHI_CONSTRUCTOR;
		}
	}
}
