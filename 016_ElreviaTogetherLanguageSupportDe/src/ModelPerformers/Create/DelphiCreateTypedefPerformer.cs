/*
 * Creates a Delphi type declaration from the template's $name and $typeName. The project's
 * language helper pastes it into the parent container, and its unique-name descriptor is returned.
 */
using System;
using Elrevia.Together.ModelPerformers.Create;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.SCI;
using System.Collections;
using Elrevia.Together.ModelPerformers.Basics;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Create
{
	internal class DelphiCreateTypedefPerformer : SciCreateNodePerformer, ClassifierTrait
	{
		public DelphiCreateTypedefPerformer() : base()
		{
		}

		protected override UniqueNameDescriptor CreateUNDescriptor(SciElement parentElement, Entity template)
		{
			UniqueNameDescriptor result = null;
			SciLanguageHelper lfSciHelper = parentElement.Project.GetLanguageHelper();
			Hashtable lfSciParameters = new Hashtable();
			String name = SciUtils.getElementProperty(template, "$name");
			// Missing values fall back to defaults, so a template without either property yields a
			// declaration named "Alias" of type "Integer".
			if (name == null)
				name = "Alias";
			String type = SciUtils.getElementProperty(template, "$typeName");
			if (type == null)
				type = "Integer";
			lfSciParameters.Add("type", type);
			lfSciParameters.Add("name", name);
			SciElement lfSciElement = lfSciHelper.PasteNewClass(SciElementKind.DELPHI_TYPEDECL, parentElement as SciContainer, lfSciParameters);
			if (lfSciElement != null)
			{
				this.afterCreateSciElement(lfSciElement, template);
				result = SciUtils.CreateUNDescriptor(lfSciElement);
			}
			// Both properties are removed from the template after it has been applied, and they
			// are removed even when the paste gives null.
			SciUtils.removeElementProperties(template, new String[] {"$name", "$typeName"});
			return result;
		}

		protected override SciElementKind GetElementKind(Entity template)
		{
			return SciElementKind.DELPHI_TYPEDECL;
		}
	}
}
