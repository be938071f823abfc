using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.OpenAPI3.Model.Utils.Properties
{
	/// <summary>This is simple property implementation useful when property can be obtained
	/// and set by setting  properties of another object</summary>
	public class PropertyAdapter : Property
	{
		/// <summary>
		/// The value is cached here; getValue returns this copy and does not read the element
		/// again.
		/// </summary>
		public PropertyAdapter(string sName, string sValue, Element element)
		{
			myName = sName;
			myValue = sValue;
			myElement = element;
		}

		public PropertyAdapter(string sName, string sValue) : this(sName, sValue, null)
		{
		}

		#region IProperty implementation

		/// <summary>Returns the property name.</summary>
		/// <returns>The property name frm the element.</returns>
		public virtual string getName()
		{
			return myName;
		}

		/// <summary>Returns the property value.</summary>
		/// <returns>The property value from the element.</returns>
		public virtual string getValue()
		{
			return myValue;
		}

		/// <summary>Determines whether the property can be modified.</summary>
		/// <returns>Always <code>true</code>.</returns>
		public bool isWritable()
		{
			return true;
		}

		/// <summary>Verifies that the new specified value is valid for this property.</summary>
		/// <param name="newValue">The new value to be checked.</param>
		/// <returns><code>true</code> if the element accepts the value; <code>false</code> if there is no element.</returns>
		public virtual bool canSetValue(string newValue)
		{
			bool result = false;
			if (myElement != null)
			{
				// With no element the property rejects every value, although isWritable still
				// returns true.
				result = myElement.canSetPropertyValue(myName, newValue);
			}

			return result;
		}

		/// <summary>Sets the new property value.</summary>
		/// <param name="newValue">The new value to be set.</param>
		public virtual void setValue(string newValue)
		{
			if (myElement != null)
			{
				// The cached value is taken from the property the element returns, so a value the
				// element normalises is stored in that normalised form; with no element the call
				// does nothing.
				myValue = myElement.setPropertyValue(myName, newValue).getValue();
			}
		}

		/// <summary>Determines whether the property has subproperties.</summary>
		/// <returns>Always <code>null</code>.</returns>
		public virtual PropertyMap getSubproperties()
		{
			return null;
		}

		/// <summary>Returns the <c>Element</c> to which this property is attached.</summary>
		/// <returns>The element from this property.</returns>
		public virtual Element getElement()
		{
			return myElement;
		}

		#endregion

		#region implementation

		private string myName;
		private string myValue;
		private Element myElement;

		#endregion
	}
}
