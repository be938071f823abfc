/*
 * Broadcasts extension provider loads and unloads through the notification dispatcher. Load adds
 * the providers to myLoaded, sends a load event with no parameter, then clears the set.
 * GetLoadedExtensions therefore sees those providers only until sendNotification returns.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.Notify;
using Elrevia.Together.InternalAPI.Util;

namespace Elrevia.Together.Core.ExtensionProviderManager
{
	internal class ExtensionProviderManagerImpl : IExtensionProviderManager
	{
		private Hashset myLoaded = new Hashset();

		public ExtensionProviderManagerImpl()
		{
		}

		/// <summary>
		/// Sends the group name with the unload event and leaves myLoaded untouched.
		/// </summary>
		public void Unload(string groupName)
		{
			sendNotification(EXTENSION_PROVIDER_EVENTS.EXTENSION_PROVIDER_UNLOAD, groupName);
		}

		public void Load(IExtensionProvider[] providers)
		{
			foreach (IExtensionProvider p in providers)
				myLoaded.Add(p);

			sendNotification(EXTENSION_PROVIDER_EVENTS.EXTENSION_PROVIDER_LOAD, null);

			clearLoaded();
		}

		public void Load(IExtensionProvider provider)
		{
			myLoaded.Add(provider);

			sendNotification(EXTENSION_PROVIDER_EVENTS.EXTENSION_PROVIDER_LOAD, null);

			clearLoaded();
		}

		/// <summary>
		/// Returns an enumerator over a fresh list of providers whose Type equals type exactly, so
		/// later loads or clears don't affect it.
		/// </summary>
		public IEnumerator GetLoadedExtensions(string type)
		{
			IList ret = new ArrayList();
			foreach (IExtensionProvider p in myLoaded)
			{
				if (p.Type == type)
					ret.Add(p);
			}
			return ret.GetEnumerator();
		}

		private void sendNotification(EXTENSION_PROVIDER_EVENTS Message, string param)
		{
			NotificationDispatcher.Instance.SendNotification(new NotificationEventArgs(EVENT_CATEGORY.EC_EXTENSION_PROVIDER, Message, param));
		}

		private void clearLoaded()
		{
			myLoaded.Clear();
		}
	}
}
