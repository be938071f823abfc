/*
 * Abstract base that pairs a field name with a PerformerCategoryManifest.Argument; subclasses hold
 * the value, and their ToString uses Field.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.Model3.PerformerMine
{
	internal abstract class Capsule
	{
		private PerformerCategoryManifest.Argument argument;
		private string field;

		protected Capsule( string field, PerformerCategoryManifest.Argument argument )
		{
			this.field = field;
			this.argument = argument;
		}

		public PerformerCategoryManifest.Argument Argument
		{
			get
			{
				return argument;
			}
		}

		protected string Field
		{
			get
			{
				return field;
			}
		}
	}
}
