/*
 * On a pane change, wraps each of the pane's items in a QUAVABEXToolboxItem and reports it to the
 * palette service between BeginUpdate and EndUpdate. Without that service the wrappers are still
 * built, but they are passed nowhere.
 */
using Elrevia.Studio.ToolsAPI;
using  Elrevia.Together.OpenAPI3.Actions.ToolBox;
using Elrevia.Studio.Interop;
namespace Elrevia.Studio.Together.Impl.Toolbox {
	public class QUAVABEXToolboxManager:Elrevia.Together.Actions.Toolbox.ToolboxManager {
		protected override void updateToolbox(IToolboxPane newPane) {
			IElreviaPaletteServices paletteSvc = ElreviaIDE.GetService(typeof(IElreviaPaletteServices)) as IElreviaPaletteServices; 
			if (paletteSvc != null) { 
				paletteSvc.BeginUpdate(); 
			} 

			IToolboxItem[] items = newPane.ToolboxItems;
			foreach(IToolboxItem item in items)
			{
				IElreviaToolItem elreviaToolItem = new QUAVABEXToolboxItem(item, newPane);
				if (paletteSvc != null)
					paletteSvc.ItemAdded(elreviaToolItem);
			}
			if (paletteSvc != null) { 
				paletteSvc.EndUpdate(); 
			} 
		}
	}
}
