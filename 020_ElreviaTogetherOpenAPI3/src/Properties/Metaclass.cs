namespace Elrevia.Together.OpenAPI3.Properties
{
	/// <summary>
	/// The value domain of metaclass names offered by the performer mining (018 PerformerMiningDeviceImpl),
	/// read by reflection over its public constants like PropertiesValue.Language. Metaclass names are
	/// registered by the parts that define them, so no constants are listed here.
	/// </summary>
	public struct Metaclass {
	}
}
