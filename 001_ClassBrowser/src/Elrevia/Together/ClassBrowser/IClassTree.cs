namespace Elrevia.Together.ClassBrowser {
	/**
	 * <p>One is encouraged to store/provide a instance of this interface
	 * in some agreeable-to-the-author-of-the-existing-class-browser-extension way.</p>
	 */
	public interface IClassTree {
		/// <summary>
		/// Reloads the class view.
		/// </summary>
		void refreshClassView();

		/// <summary>
		/// Moves the view to the given destination.
		/// </summary>
		void navigateTo(object dest);

		/// <summary>
		/// Stops any background work that is still running.
		/// </summary>
		void asyncAbort();
	}
}
