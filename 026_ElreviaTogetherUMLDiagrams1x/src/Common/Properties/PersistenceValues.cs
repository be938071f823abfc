/*
 * Lists three persistence choices as 'Persistence.' values: transient, static and persistence.
 */
namespace Elrevia.Together.UMLDiagrams1x.Common.Properties
{
	public struct PersistenceValues
	{
		public const string TRANSIENT = "Persistence.transient";
		public const string STATIC = "Persistence.static";
		public const string PERSISTENCE = "Persistence.persistence";
	}
}
