/*
 * Allows generalization links from the same parents as the class version, except parents whose
 * meta type is "mt:Struct".
 */
using Elrevia.Together.ModelPerformers.Create;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Create
{
	public class DelphiCreateGeneralizationLinkPerformer : ClassCreateGeneralizationLinkPerformer
	{
		public DelphiCreateGeneralizationLinkPerformer() : base()
		{
		}

		protected override bool CanCreate(Entity parent)
		{
			bool result = base.CanCreate(parent);
			if (result)
			{
				MetaInfo lfMetaInfo = parent.getMetaInfo();
				// This check runs only after the base allows the link, and any other meta type
				// keeps the base answer.
				switch (lfMetaInfo.TheMetaType)
				{
					case "mt:Struct" :
						result = false;
						break;
				}
			}
			return result;
		}
	}
}
