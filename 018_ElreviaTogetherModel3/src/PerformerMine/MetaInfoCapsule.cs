/*
 * Holds a MetaInfo; ToString left-aligns the field in 20 characters and adds the MetaInfo's
 * TheRegistrationClass in parentheses.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.Model3.PerformerMine
{
	internal class MetaInfoCapsule : Capsule
	{
		MetaInfo mifo;

		public MetaInfoCapsule( string field, MetaInfo mifo, PerformerCategoryManifest.Argument argument )
			: base( field, argument )
		{
			this.mifo = mifo;
		}

		public MetaInfo MetaInfo
		{
			get
			{
				return mifo;
			}
		}

        public override string ToString()
		{
            return string.Format("{0,-20} ({1})", this.Field, mifo.TheRegistrationClass);
		}
	}
}
