namespace Elrevia.Together.OpenAPI3.Model.Enums
{
    /// <summary>
    /// IIdEnumerator is a specialized version of IEnumerator in order to be
    /// used with specialized containers such as IIdCollection.
    /// </summary>
	public interface IIdEnumerator : System.Collections.IEnumerator
	{
		/// <summary>
		/// Returns the current element of the enumeration.
		/// </summary>
		/// <returns>The current element.</returns>
		int CurrentId { get;}

	}
}
