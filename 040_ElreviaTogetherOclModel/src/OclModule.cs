/*
 * Plugs the OCL module into the extension manager under the "Module.Ocl" group. Metadata loads in
 * OnPreload; model performers and diagram viewmaps and decorators load afterwards in OnLoad.
 * OnInstall does nothing.
 */
using System;

using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;

using Elrevia.Together.Ocl.Model.ModelPerformers;
using Elrevia.Together.Ocl.Model.Shapes;


namespace Elrevia.Together.Ocl.Model
{
	internal class OclModule : TogetherPlugin
	{
		private const String GROUP = "Module.Ocl";

		public override void OnPreload()
		{
			ExtensionManagerAccess.Manager.Load(new MDModelProvider(GROUP));
			base.OnPreload();
		}


		public override void OnLoad()
		{
			ExtensionManagerAccess.Manager.Load(
				new ModelProvider(GROUP),
				new DiagramProvider(GROUP));
		}


		public override void OnPostload()
		{
			base.OnPostload();
		}


		public override void OnInstall()
		{
		}
	}
}
