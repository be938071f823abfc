/*
 * A TogetherPlugin subclass whose constructor and both load hooks do nothing.
 */
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Extensibility;

namespace Elrevia.Together.ClassBrowser {
	public class ClassBrowserModule: TogetherPlugin {
		public ClassBrowserModule() {
		}

		public override void OnPreload() {
		}

		public override void OnLoad() {
		}
	}
}
