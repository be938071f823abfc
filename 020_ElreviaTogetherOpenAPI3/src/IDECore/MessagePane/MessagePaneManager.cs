namespace Elrevia.Together.OpenAPI3.IDECore.MessagePane
{
	/// <summary>
	/// Provides functionality for accessing the <i>Message Pane</i> of the IDE.
	/// </summary>
	public abstract class MessagePaneManager
	{

		/// <summary>
		/// Used for setting the instance of the manager.
		/// </summary>
		/// <param name="Instance"></param>
		protected static void SetInstance(IMessagePaneManager Instance)
		{
			// Only derived types can set this; until one does, Instance returns null, and a later
			// call replaces the earlier instance.
			m_Instance = Instance;
		}	

		/// <summary>
		/// Used to access the message pane manager.
		/// </summary>
		public static IMessagePaneManager Instance
		{
			get 
			{
				return m_Instance;
			}
		}

		protected static IMessagePaneManager m_Instance;
	}
}
