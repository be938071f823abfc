/*
 * One named setting whose untyped object value can be read and replaced.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public interface IDesignerConfigItem
	{
		string Name {get;}
		object Value {get;set; }
	}
}
