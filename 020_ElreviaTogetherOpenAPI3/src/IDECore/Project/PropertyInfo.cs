namespace Elrevia.Together.OpenAPI3.IDECore.Project
{
	/// <summary>
	/// Encapsulates a property of a project.
	/// </summary>
	public class PropertyInfo
	{

		/// <summary>
		///     Creates a new PropertyInfo object
		/// </summary>
		/// <param name="Name">the property name</param>
		/// <param name="Value">the property value</param>
		public PropertyInfo(string Name, string Value)
		{
			// Values are set once here and are read-only afterwards, so a changed value needs a
			// new object.
			myName = Name;
			myValue = Value;
		}

		/// <summary>
		///     the property name
		/// </summary>
		public string Name
		{
			get
			{
				return myName;
			}
		}

		/// <summary>
		///     the property value
		/// </summary>
		public string Value
		{
			get
			{
				return myValue;
			}
		}

		private string myName;
		private string myValue;
	}
}
