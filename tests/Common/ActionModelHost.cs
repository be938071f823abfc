using System;
using System.Collections;
using System.Collections.Generic;
using Elrevia.Together.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider;
using Moq;

namespace Elrevia.Together.ModelBasics.Tests
{
	// 048's model host with further parts' plugins loaded as the plugin manager loads them: the extension providers
	// they load are kept as the core's extension manager keeps them, their actions go into 034's action registry,
	// and the core's context creator (034, as its [assembly: TogetherService] line registers it) is served.
	public abstract class ActionModelHost : ModelHost
	{
		public readonly List<IExtensionProvider> Loaded = new List<IExtensionProvider>();
		public readonly ActionRegistry Actions = new ActionRegistry();
		IExtensionProviderManager myManager;
		IActionContextCreator myContextCreator;

		protected ActionModelHost(params string[] more) : base(more)
		{
		}

		// after the host has done what the plugin manager does once the plugins are loaded
		protected void RegisterActions()
		{
			foreach (IExtensionProvider provider in Loaded)
				if (provider is IActionExtensionProvider)
					foreach (IAction action in ((IActionExtensionProvider)provider).Actions)
						Actions.AddAction(action);
		}

		// before each load
		protected virtual void Loading()
		{
		}

		protected virtual IEnumerator LoadedExtensions(IExtensionProviderManager manager, string type)
		{
			return manager.GetLoadedExtensions(type);
		}

		public override object GetService(Type serviceType)
		{
			if (serviceType == typeof(IActionRegistry))
				return Actions;
			if (serviceType == typeof(IActionContextCreator))
				return myContextCreator ?? (myContextCreator = (IActionContextCreator)Activator.CreateInstance(typeof(ActionRegistry).Assembly.GetType("Elrevia.Together.Actions.Context.ActionContextCreator"), true));
			if (serviceType == typeof(IExtensionProviderManager))
			{
				if (myManager == null)
				{
					IExtensionProviderManager manager = (IExtensionProviderManager)base.GetService(serviceType);
					Mock<IExtensionProviderManager> recording = new Mock<IExtensionProviderManager>();
					recording.Setup(m => m.Load(It.IsAny<IExtensionProvider>())).Callback<IExtensionProvider>(p => { Loading(); Loaded.Add(p); manager.Load(p); });
					recording.Setup(m => m.Load(It.IsAny<IExtensionProvider[]>())).Callback<IExtensionProvider[]>(ps => { Loading(); Loaded.AddRange(ps); manager.Load(ps); });
					recording.Setup(m => m.GetLoadedExtensions(It.IsAny<string>())).Returns<string>(t => LoadedExtensions(manager, t));
					myManager = recording.Object;
				}
				return myManager;
			}
			return base.GetService(serviceType);
		}
	}
}
