namespace Elrevia.Together.OpenAPI3.Actions.Menu {
	/// <summary>
	/// Interface with counter and metods returning items from the Menu.
	/// </summary>
	public interface IActionMenu {
		/// <summary>
		/// Returns number of MenuItems.
		/// </summary>
		int Count {get;}
		/// <summary>
		/// Returns MenuItem in this menu on given index. 
		///  @args intnIndex is index of this menu
		/// </summary>
		/// <returns>this.get(intnIndex)</returns>
		IActionMenuItem this[int nIndex] {
			// Gets the item at the given zero-based index, below Count.
			get;
		}
	}
}
