/*
 * Decides whether a Delphi interface may inherit from several interfaces, judged by the
 * destination element's project.
 */
using Elrevia.Together.ModelPerformers.Create;
using Elrevia.SCI;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Create
{
	public class DelphiInterfaceCreateGeneralizationLinkPerformer : InterfaceCreateGeneralizationLinkPerformer
	{
		public DelphiInterfaceCreateGeneralizationLinkPerformer() : base()
		{
		}

		protected override bool IsMultipleInheritenceAllowed(SciClass srcClass, SciElement destClass)
		{
			SciDelphiHelper lfSciHelper = destClass.Project.GetLanguageHelper() as SciDelphiHelper;
			// Without a Delphi helper the answer is true. Otherwise the answer is true only when
			// IsDelphiDotNet reports a Delphi .NET project.
			if (lfSciHelper == null)
			{
				return true;
			}
			return lfSciHelper.IsDelphiDotNet(destClass.Project);
		}
	}
}
