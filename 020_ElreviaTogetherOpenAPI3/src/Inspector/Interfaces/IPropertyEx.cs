using System;

namespace Elrevia.Together.OpenAPI3.Inspector
{
	/// <summary>A property whose value has a type other than string.</summary>
	public interface IPropertyEx
	{
		Type PropertyType { get; }

		object ObjectValue { get; set; }
	}
}
