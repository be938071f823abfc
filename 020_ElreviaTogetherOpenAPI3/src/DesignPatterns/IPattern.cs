using System.Collections;

namespace Elrevia.Together.OpenAPI3.DesignPatterns
{
/// <summary>
/// Interface to an instance of a design pattern.
/// </summary>
	public interface IPattern
	{
		/// <summary>
		/// Returns the UPID of the pattern. The UPID is defined in the XML file that defines the pattern.
		/// </summary>
		/// <returns>The UPID of the pattern.</returns>
		string UPID {get;}
		
		/// <summary>
		/// Gets a map of name-value pairs of the properties the pattern may need.
		/// </summary>
		/// <returns>A hashtable with the name of the properties as keys, and their current value as values.</returns>
		Hashtable GetProperties ();
		
		/// <summary>
		/// Prepares the pattern, by requesting the resgistered Preparer object to collect the information necessary for the pattern to apply.
		/// </summary>
		/// <returns>true, if there are no errors or warnings during preparation; false, otherwise.</returns>
		bool Prepare ();
		
		/// <summary>
		/// Verifies if the pattern can be applied with the properties that were prepared before. This internally executes the Checker object registered for the pattern.
		/// </summary>
		/// <returns>true if no errors or warnings occured in the execution of the Checker object; false, otherwise.</returns>
		bool CanApply ();
		
		/// <summary>
		/// Applies the pattern, by executing the Generator object registered for the pattern. Before executing the Generator object, it verifies if
		/// the pattern can be applied with the CanApply method.
		/// </summary>
		/// <returns>true if no errors or warnings occured in the execution of the Generator object; false, otherwise.</returns>
		bool Apply ();
	}
}
