/*
 * Link templates reuse the member template's checking and pasting without any changes.
 */
namespace Elrevia.Together.DesignPatterns.Core.Template {
	public class TemplateLink : TemplateMember {
		public TemplateLink(string name, string template, string property, string language)
			: base(name, template, property, language)
        {            
        }
	}
}
