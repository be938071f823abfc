using Elrevia.Together.DesignPatterns.Actions;
using Elrevia.Together.DesignPatterns.Model.Performers;
using Elrevia.Together.DesignPatterns.Model.Shapes;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;

namespace Elrevia.Together.DesignPatterns
{
	/// <summary>
	/// The design patterns module: the organizer action at preload, then the pattern actions, the
	/// pattern model performers and the pattern shapes.
	/// </summary>
	public class PatternModule : TogetherPlugin
	{
		private const string GROUP = "Module.DesignPatterns";

		public override void OnPreload()
		{
			ExtensionManagerAccess.Manager.Load(new PatternPreloadActionExtensionProvider(GROUP));
			base.OnPreload();
		}

		public override void OnLoad()
		{
			if (Loaded)
			{
				return;
			}
			Loaded = true;

			ExtensionManagerAccess.Manager.Load
			(
				new IExtensionProvider[]
				{
					new PatternMDModelExtensionProvider(GROUP),
					new PatternModelExtensionProvider(GROUP),
					new PatternDiagramExtensionProvider(GROUP),
					new PatternActionExtensionProvider(GROUP),
				}
			);
		}

		public override void OnInstall()
		{
			ExtensionManagerAccess.Manager.Load(new PatternActionExtensionProvider(GROUP));
		}
	}
}
