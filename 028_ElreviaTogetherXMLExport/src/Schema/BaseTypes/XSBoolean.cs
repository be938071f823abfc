using System;

namespace Elrevia.Together.XMLExport.Schema.BaseTypes
{
/// <summary>
/// Holds a boolean that is written to XML as lowercase "true" or "false".
/// </summary>
public class XSBoolean : XSType
{
	private bool myValue;

	public XSBoolean() : this(null) {}

	/// <summary>
	/// Only the exact lowercase "true" gives true; any other non-null text gives false, and null
	/// keeps the default of false.
	/// </summary>
	public XSBoolean(string value) 
	{
		if (value != null) 
		{
			setValue("true".Equals(value));
		} 
	}

	public XSBoolean(bool value) 
	{
		setValue(value);
	}

	public bool canSetValue(bool value)
	{
		return true;
	}

	public void setValue(bool value) 
	{
		if (!canSetValue(value)) 
		{
			// this exception can be thrown by classes which override this
			// method to impose additional restrictions on the data of this
			// type
			throw new ArgumentException();
		} 
		myValue = value;
	}

	public bool getValue() 
	{
		return myValue;
	}

	public String asString() 
	{
		// XMI only accepts lower case 'true' and 'false'
		if (!myValue)
			return "false";
		else
			return "true";
	}

}
}
