/*
 * Declares property access keyed by string names with string values, shared by objects and events.
 */
namespace Elrevia.Together.OpenAPI3.SDA
{
	public interface SdaPropertyMap {
		string getProperty( string name );
		void setProperty( string name, string propertyValue );
	}
}
