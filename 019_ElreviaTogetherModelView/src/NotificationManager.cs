/*
 * Routes IDE notifications to the model view service's tree and control. The constructor
 * subscribes to the config, support and plugin categories, while model notifications are
 * subscribed only when a project opens and are dropped just before it closes. Config events call
 * ProcessConfigChanges, and model changes run the tree update inside a batch through the
 * transaction helper. Project events reload or clear the tree, and a plugin-loaded event builds
 * the toolbar.
 */
using System.Xml.Serialization;
using Elrevia.Together.OpenAPI3.Notify;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Diagram;
using Elrevia.Together.OpenAPI3.Model.Utils.Batch;
using Elrevia.Together.ModelView.Actions;

namespace Elrevia.Together.ModelView {
	/// <summary>
	/// Forwards configuration, project, model and plugin notifications to the ModelView.
	/// </summary>
	internal class NotificationManager:INotificationListener {
		private ModelViewService myModelViewService;

		public NotificationManager(ModelViewService mvService) {
			myModelViewService = mvService;
			// MODEL_CATEGORY is left out here; it is added when PROJECT_OPENED arrives.
			NotificationDispatcher.Instance.SubscribeToCategory(EVENT_CATEGORY.CONFIG_CATEGORY, this);
			NotificationDispatcher.Instance.SubscribeToCategory(EVENT_CATEGORY.SUPPORT_CATEGORY, this);
			NotificationDispatcher.Instance.SubscribeToCategory(EVENT_CATEGORY.PLUGIN_CATEGORY, this);				
		}

		public void Notify(NotificationEventArgs Args) {
			EVENT_CATEGORY cat=Args.Category;
			switch (cat) {
				case EVENT_CATEGORY.CONFIG_CATEGORY:
					switch ((CONFIG_EVENTS)Args.Message) {
						case CONFIG_EVENTS.CNFG_ALL_CHANGED:
							this.processConfigChanges(null);
							break;
						case CONFIG_EVENTS.CNFG_CHANGED:
							// If Info is not a ConfigEventInfo, the cast yields null, and
							// processConfigChanges then handles it exactly like CNFG_ALL_CHANGED.
							ConfigEventInfo info=Args.Info as ConfigEventInfo;
							this.processConfigChanges(info);
							break;
					}
					break;
					
				case EVENT_CATEGORY.MODEL_CATEGORY:
					MODEL_EVENTS me=(MODEL_EVENTS)Args.Message;
					if (me == MODEL_EVENTS.MODEL_CHANGED) {
						this.processModelChanges();
					}
					break;
					
				case EVENT_CATEGORY.SUPPORT_CATEGORY:
					switch ((SUPPORT_EVENTS)Args.Message) {
						case SUPPORT_EVENTS.PROJECT_OPENED:
							NotificationDispatcher.Instance.SubscribeToCategory(EVENT_CATEGORY.MODEL_CATEGORY, this);
							myModelViewService.ModelTree.LoadConfig();
							myModelViewService.ModelTree.Rebuild();
							break;
						case SUPPORT_EVENTS.PRE_PROJECT_CLOSE:
							// Unsubscribing uses Id, which is ToString(). This class does not
							// override ToString, so Id is the class's full type name.
							NotificationDispatcher.Instance.UnsubscribeToCategory(EVENT_CATEGORY.MODEL_CATEGORY, Id);
							myModelViewService.ModelView.ClearContent();
							break;
					}
					break;
					
				case EVENT_CATEGORY.PLUGIN_CATEGORY:
					PLUGIN_EVENTS pe = (PLUGIN_EVENTS) Args.Message;
					switch (pe) {
						case PLUGIN_EVENTS.PLUGIN_LOADED:
							// LoadToolbar runs again on every PLUGIN_LOADED event.
							myModelViewService.ModelView.LoadToolbar();
							break;
					}
					break;
			}
		}

		public string Id { 
			get {
				return this.ToString();
			}
		}

		private void processModelChanges() {
			// The tree update is wrapped in a ModelBatch and run through the transaction helper
			// instead of being called directly.
			ModelBatch batch = new ModelBatch(this.batchProcessModelChanges);
			ModelAccess.getInstance()
				.getTransactionHelper()
				.ExecuteBatchProcess(batch, null);
		}
		
		private object batchProcessModelChanges(params object[] data) {
			myModelViewService.ModelTree.ProcessModelChanges();
			return null;
		}
		
		private void processConfigChanges(ConfigEventInfo cfgEvtInfo) {
			if (cfgEvtInfo == null) {
				myModelViewService.ModelTree.ProcessConfigChanges(null);
			} else {
				myModelViewService.ModelTree.ProcessConfigChanges(cfgEvtInfo.Names);
			}
		}
	}
}
