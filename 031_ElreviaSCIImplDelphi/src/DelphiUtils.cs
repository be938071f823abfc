using Elrevia.SCI.Impl.Common;
using System.CodeDom.Compiler;
using Microsoft.Win32;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl.Delphi.ParserImpl;

namespace Elrevia.SCI.Impl.Delphi
{
	#region IUnitClass interface
	/// <summary>
	/// Interface that identify something with the unit name support
	/// </summary>
	internal interface IUnitClass
	{
		/// <summary>
		/// Return the unit name
		/// </summary>
		/// <returns></returns>
		string GetUnitName();
	}
	#endregion

	#region Where enumeration
	
	/// <summary>
	/// Define where does stand a tag
	/// </summary>

    public enum TagLocation {
	    /// <summary>
	    /// The tag is in the declaration of a section (function, class, etc...)
	    /// </summary>
	    DECLARATION,
	    /// <summary>
	    /// The tag is in the definition (~implementation) of the type
	    /// </summary>
	    DEFINITION
    }
	#endregion
}
