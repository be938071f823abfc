/*
 * Keeps the action registry in step with action extension providers. It listens for
 * extension-manager and plugin notifications. Each provider-loaded event gathers the loaded action
 * extensions into a provider set. A plugin commit or rollback pushes the groups, then the actions,
 * then the action infos of every gathered provider into the shared registry, and then empties the
 * set. Dispose drops both subscriptions.
 */
using System;
using System.Collections.Generic;
using Elrevia.Together.OpenAPI3.Notify;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider;
using Elrevia.Together.InternalAPI.Util;

namespace Elrevia.Together.Actions
{
    public class ActionManager : INotificationListener, IDisposable
    {
        /// <summary>
        /// Holds the providers that are waiting to be pushed into the registry; it is filled on
        /// provider-loaded events and emptied after each commit or rollback load.
        /// </summary>
        private Hashset myActionProviders = new Hashset();
        public ActionManager()
        {
            NotificationDispatcher.Instance.SubscribeToCategory(EVENT_CATEGORY.EVENT_EXTENSIONMANAGER, this);
            NotificationDispatcher.Instance.SubscribeToCategory(EVENT_CATEGORY.EVENT_PLUGIN, this);                                
            // Actions go in before action infos because the cache ignores an info whose action id
            // is not yet registered; the provider set is new at this point, so these calls
            // register nothing yet.
            LoadActionGroups();
            LoadActions();            
            LoadActionInfos();
        }

        public void Notify (NotificationEventArgs Args)
        {
            switch (Args.Category)
            {
                case EVENT_CATEGORY.EVENT_EXTENSIONMANAGER:
                    EXTENSION_PROVIDER_EVENTS eventId = (EXTENSION_PROVIDER_EVENTS)Args.Message;
                    // Only PROVIDER_LOADED matters; other extension-manager events leave the
                    // provider set unchanged.
                    if (eventId != EXTENSION_PROVIDER_EVENTS.PROVIDER_LOADED)
                    {
                        return;
                    }

                    // Each event re-reads every loaded extension of the action type, not only the
                    // one just loaded.
                    System.Collections.IEnumerator iter = ExtensionManagerAccess.Manager.GetLoadedExtensions("Module.ExtType.Action");
				    
				    while (iter.MoveNext())
				    {
					    myActionProviders.Add(iter.Current as IActionExtensionProvider);
				    }
				
				    break;
				
                case EVENT_CATEGORY.EVENT_PLUGIN:
                    PLUGIN_EVENTS pluginEvent = (PLUGIN_EVENTS)Args.Message;
				
				    switch (pluginEvent) 
				    {
					    case PLUGIN_EVENTS.COMMIT:
					    case PLUGIN_EVENTS.ROLLBACK:
						    // Commit and rollback both rebuild from the gathered providers in the
						    // same group, action, info order as the constructor; other plugin
						    // events are ignored.
						    LoadActionGroups();
                            LoadActions();                            
						    LoadActionInfos();
						
						    // Clearing the set after loading means the next commit or rollback
						    // registers only providers gathered after this point.
						    myActionProviders.Clear();										
						    break;
				    }

                    break;
            }
        }
        
        public string Id
        {
            get
            {
                return GetType().FullName;
            }
        }
        
        private void LoadActionGroups()
        {
            foreach (IActionExtensionProvider provider in myActionProviders)
            {
                IActionGroup[] groups = provider.ActionGroups;
                
                if (groups != null) 
                {
                    for (int i = 0; i < groups.Length; i++)
                    {
                        ActionsAccess.ActionRegistry.AddActionGroup (groups[i]);
                    }
                }
            }
                
        }
        
        private void LoadActions()
        {
            foreach (IActionExtensionProvider provider in myActionProviders)
            {
                IAction[] actions = provider.Actions;
                
                if (actions != null) 
                {
                    for (int i = 0; i < actions.Length; i++)
                    {
                        // AddAction failures are swallowed so that one bad action does not stop
                        // the rest of this provider or the later providers.
                        try
                        {
                            ActionsAccess.ActionRegistry.AddAction(actions[i]);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }
        
        private void LoadActionInfos() 
        {
            foreach (IActionExtensionProvider provider in myActionProviders)
            {
                IActionInfo[] actionInfos = provider.ActionInfos;
                
                if (actionInfos != null) 
                {
                    for (int i = 0; i < actionInfos.Length; i++)
                    {
                        try
                        {
                            // Failures are swallowed here as well; an info whose action id is
                            // unknown is simply refused by the cache.
                            ActionsAccess.ActionRegistry.AddActionInfo(actionInfos[i]);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }                                                        
        }

        public void Dispose()
        {
            NotificationDispatcher.Instance.UnsubscribeToCategory(EVENT_CATEGORY.EVENT_EXTENSIONMANAGER, this);
            NotificationDispatcher.Instance.UnsubscribeToCategory(EVENT_CATEGORY.EVENT_PLUGIN, this);
        }
    }
}
