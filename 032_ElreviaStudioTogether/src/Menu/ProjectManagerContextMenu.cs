/*
 * Registers itself with the project manager menu services when constructed. For project containers
 * only, it builds a menu item named after a QUAVABEXMenuItem and attaches a MenuItemAdapter to the
 * item's Updated and Executed events. The index returned at registration is kept so that Destroyed
 * can unregister the same notifier.
 */
using System;
using Elrevia.Studio.ToolsAPI;
using Elrevia.Together.InternalAPI;
namespace Elrevia.Studio.Together.Menu
{
	public class ProjectManagerContextMenu: IOTAProjectMenuCreatorNotifier
	{

		private int m_index;
		private QUAVABEXMenuItem modelSupport;

		public ProjectManagerContextMenu()
		{
			IOTAProjectManagerMenuServices service = (IOTAProjectManagerMenuServices)ElreviaIDE.GetService(typeof(IOTAProjectManagerMenuServices));
			m_index = service.AddMenuCreatorNotifier(this);

			modelSupport = new QUAVABEXMenuItem("$model_support_dialog", null);
		}

		public void Destroyed ()
		{
			IOTAProjectManagerMenuServices service = (IOTAProjectManagerMenuServices)ElreviaIDE.GetService(typeof(IOTAProjectManagerMenuServices));
			service.RemoveMenuCreatorNotifier(m_index);	
		}

		public bool CanHandle(string ident)
		{
			return ident.Equals(OTAContainerTypes.sProjectContainer);
		}

		public IOTAMenuItem AddMenu(string Ident)
		{
			IOTAProjectManagerMenuServices service = (IOTAProjectManagerMenuServices)ElreviaIDE.GetService(typeof(IOTAProjectManagerMenuServices));
			IOTAMenuItem newItem = service.CreateMenuItem(modelSupport.Name, modelSupport.Text);
			MenuItemAdapter adapter = new MenuItemAdapter(newItem);
			// Each call creates a new item with its own adapter. These two delegates are the only
			// references to that adapter.
			newItem.Updated += new EventHandler(adapter.Item_Updated);
			newItem.Executed += new EventHandler(adapter.Item_Executed);
			return newItem;
		}
	}
}
