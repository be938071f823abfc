/*
 * A read-only lookup of a configuration item by its name; it offers no enumeration or count.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public interface IDesignerConfigItemCollection
	{
		IDesignerConfigItem this [string Name] {get;}
	}
}
