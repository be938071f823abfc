/*
 * Owns the current model instance and replaces it in response to dispatcher notifications. The
 * constructor subscribes to module, extension-provider and plugin events, and model events are
 * subscribed to only once a module has loaded. One registry is created up front and attached to
 * every model InitModel builds, so provider and plugin loading done on it outlives a closed file.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Notify;
using Elrevia.Together.Model3.Elements;
using Elrevia.Together.OpenAPI3;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.Model3.PerformerMine;

namespace Elrevia.Together.Model3.Elements {
	public class ModelAccessor : IModelAccessor, INotificationListener {
		private ModelImpl myModel;
		private ModelRegistry myModelRegistry;

		public ModelAccessor() {
			myModelRegistry = new ModelRegistry2();
			NotificationDispatcher.Instance.SubscribeToCategory(EVENT_CATEGORY.MODULE, this);
			NotificationDispatcher.Instance.SubscribeToCategory(EVENT_CATEGORY.EXTENSION_PROVIDER, this);
			NotificationDispatcher.Instance.SubscribeToCategory(EVENT_CATEGORY.PLUGIN, this);
		}

		#region iModelAccessor members
		/// <summary>
		/// Null until an event that calls InitModel has arrived.
		/// </summary>
		public Model Instance {
			get {return myModel;}
		}
		#endregion

		#region INotificationListener members
		public void Notify(NotificationEventArgs Args) {
			switch (Args.Category) {
				case EVENT_CATEGORY.MODULE:
					switch (((SUPPORT_EVENTS) Args.Message)) {
						case SUPPORT_EVENTS.MODULE_LOADED:
							NotificationDispatcher.Instance.SubscribeToCategory(EVENT_CATEGORY.MODEL, this);
							break;
					}
					break;
				case EVENT_CATEGORY.EXTENSION_PROVIDER:
					switch (((EXTENSION_PROVIDER_EVENTS) Args.Message)) {
						case EXTENSION_PROVIDER_EVENTS.ACTIVE_MODEL_PROVIDER_CHANGED:
							InitModel();
							myModelRegistry.loadModelExtensionProviders();
							break;
					}

					break;
				case EVENT_CATEGORY.PLUGIN: 
					switch ((PLUGIN_EVENTS) Args.Message) {
						case PLUGIN_EVENTS.LOADING_FINISHED:
							myModelRegistry.pluginsLoadingFinished();
							break;
					}
					break;
				case EVENT_CATEGORY.MODEL:
					switch((MODEL_EVENTS)Args.Message){
						// The old model is disposed and a fresh one set up. The only
						// re-subscription to model events in this class happens on MODULE_LOADED.
						case MODEL_EVENTS.CLOSE_FILE:
							myModel.Dispose();
							NotificationDispatcher.Instance.UnsubscribeToCategory(EVENT_CATEGORY.MODEL, Id);
							InitModel();
							break;
						// Needs a model: before the first InitModel, myModel is null and this call
						// throws.
						case MODEL_EVENTS.DELIVER_CHANGES:
							myModel.ForceTotalUpdate();
							break;
						case MODEL_EVENTS.NEW_FILE:
							InitModel(); 						
							myModel.attachDeltaProviders();
							
							ModelTracer.SetPerformerMiner(new PerformerMiningDeviceImpl());
							break;

					}
					break;
			}
		}
		#endregion
		#region INotificationListener Members


		private void InitModel(){
			myModel = new ModelImpl();
			myModel.setModelRegistry(myModelRegistry);
			
		}
		/// <summary>
		/// Key passed when unsubscribing from model events; it is this object's ToString result.
		/// </summary>
		public string Id {
			get {
				return this.ToString();
			}
		}

		#endregion
	}
}
