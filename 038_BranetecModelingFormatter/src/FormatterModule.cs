/*
 * Registers the formatter module as a Together plugin; its constructor and load hooks do no work.
 */
using Elrevia.Together.OpenAPI3.Extensibility;
using Branetec.Modeling.Formatter;

namespace Branetec.Modeling.Formatter
{
	public class FormatterModule : TogetherPlugin
	{
		public FormatterModule()
			: base()
		{
		}
		
		public override void OnPreload()
		{
		}
		
		public override void OnLoad()
		{
		}
		
	}
}
