/*
 * Plugin entry point that initializes Delphi support on load, using Loaded to skip repeat calls.
 */
using Elrevia.Together.OpenAPI3.Extensibility;


namespace Elrevia.SCI.Impl.Delphi {
    public class DelphiSCIModule : TogetherPlugin {
        public override void OnLoad() {
            if (!Loaded) {
                Elrevia.SCI.Impl.Delphi.Delphi.Init();
                Loaded = true;
            }
        }
    }
}
