/*
 * Plugs the XMI exchange into the host through its extension manager. OnInstall loads the actions
 * provider, and OnLoad creates an XMIManager and loads providers for actions, import handlers,
 * creators, updaters, element info and export elements, all under one group name.
 */
using System.Reflection;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.XMIExchange.Registry;
using Elrevia.Together.XMIExchange.Actions;
using Elrevia.Together.XMIExchange.Extension;

namespace Elrevia.Together.XMIExchange
{
	public class XMIModule : TogetherPlugin
	{
		private const string GROUP = "Module.XMIExchange";
		public XMIModule()
		{
		}

		public override void OnInstall()
		{
			ExtensionManagerAccess.Manager.Load(new XMIActionsExtensionProvider(GROUP));
		}
		public static string sessionExportFileName = null;
		/// <summary>
		/// Static, so the value is shared across the session; XMIImportCommand.Execute sets it
		/// before each import.
		/// </summary>
		public static string sessionImportFileName = null;

    public static bool NO_UML2 = true;


		public override void OnLoad()
		{
			new XMIManager();

			// OnInstall loads the actions provider as well, so a host that calls both OnInstall and
			// OnLoad loads the actions twice.
			ExtensionManagerAccess.Manager.Load(new XMIActionsExtensionProvider(GROUP));
			ExtensionManagerAccess.Manager.Load(new XMIImportHandlersProvider(GROUP));
			ExtensionManagerAccess.Manager.Load(new XMIImportCreatorsProvider(GROUP));
			ExtensionManagerAccess.Manager.Load(new XMIImportUpdatersProvider(GROUP));
			ExtensionManagerAccess.Manager.Load(new XMIElementInfoProvider(GROUP));
			ExtensionManagerAccess.Manager.Load(new XMIExportElementsProvider(GROUP));
		}
	}
}
