using System;

namespace Elrevia.Together.OpenAPI3.Model.Elements
{
	/// <summary>One named property value of an element.</summary>
	public interface Property
	{
		String getName();

		String getValue();

		bool isWritable();

		bool canSetValue(String newValue);

		void setValue(String newValue);

		PropertyMap getSubproperties();

		Element getElement();
	}
}
