/*
 * Registers the documentation-generation actions with the host's extension manager under the group
 * Module.GenDoc, both when the plugin loads and when it is installed.
 */
using System;

using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.IDECore;

using Elrevia.Together.GenDoc.Actions;

namespace Elrevia.Together.GenDoc {
	public class GenDocModule : TogetherPlugin {
		public override void OnLoad() {
			// The Loaded flag makes repeated OnLoad calls register the provider only once.
			if (Loaded) return;
			
			Loaded = true;
			// load GenDocActionsExtensionProvider
			ExtensionManagerAccess.Manager.Load(new GenDocActionsExtensionProvider(GROUP));
		} 
		
		public override void OnInstall() {
			// load GenDocActionsExtensionProvider
			ExtensionManagerAccess.Manager.Load(new GenDocActionsExtensionProvider(GROUP));
		}				
		
		public const String GENDOC = "Gendoc";
		private const String GROUP = "Module.GenDoc";

	} 
	
} // namespace Elrevia.Together.GenDoc
