using System;

namespace Elrevia.Together.XMLExport.Schema.BaseTypes
{
/// <summary>
/// Holds a 32-bit integer together with its XML text form.
/// </summary>
public class XSInteger : XSType
{
	private int myValue;

	public XSInteger() : this(null) {}
	
	public XSInteger(String value) 
	{
		if (value != null) 
		{
			try 
			{
				// Text that is not a number comes out as ArgumentException; an out-of-range value
				// throws OverflowException, which is not caught here.
				setValue(Int32.Parse(value));
			} 
			catch (FormatException) 
			{
				throw new ArgumentException();
			}
		} 
	}

	public XSInteger(int value) 
	{
		setValue(value);
	}

	public bool canSetValue(int value)
	{
		return true;
	}

	public void setValue(int value) 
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

	public int getValue() 
	{
		return myValue;
	}

	public String asString() 
	{
		return myValue.ToString();
	}

}
}
