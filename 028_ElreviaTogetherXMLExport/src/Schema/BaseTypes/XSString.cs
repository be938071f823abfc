/*
 * Holds a string for the schema wrappers and stores it with "<" and ">" replaced by "&lt;" and
 * "&gt;". A null given to the constructor leaves the value null, and asString then returns null.
 */
using System;

namespace Elrevia.Together.XMLExport.Schema.BaseTypes
{
public class XSString : XSType
{
    private string myValue;

    public XSString() : this(null)
    {
    }

    public XSString(string value)
    {
        if (value != null)
            setValue(value);
    }

    /// <summary>
    /// Subclasses can override this to refuse a value, which makes setValue throw
    /// ArgumentException.
    /// </summary>
    public virtual bool canSetValue(string value)
    {
        return true;
    }

    public void setValue(string value)
    {
        if (!canSetValue(value))
            throw new ArgumentException();
        myValue = value.Replace("<", "&lt;").Replace(">", "&gt;");
    }

    public virtual string getValue()
    {
        return myValue;
    }

    public virtual string asString()
    {
        return myValue;
    }
}
}
