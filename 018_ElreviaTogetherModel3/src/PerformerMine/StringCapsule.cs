/*
 * Holds a string; ToString left-aligns the field in 20 characters and adds the value quoted in
 * parentheses.
 */
namespace Elrevia.Together.Model3.PerformerMine
{
	internal class StringCapsule : Capsule
	{
		private readonly string value;

		public StringCapsule( string field, string value, PerformerCategoryManifest.Argument argument )
			: base( field, argument )
		{
			this.value = value;
		}

		public string String
		{
			get
			{
				return value;
			}
		}

        public override string ToString()
        {
            return string.Format("{0,-20} (\"{1}\")", this.Field, value);
        }
	}
}
