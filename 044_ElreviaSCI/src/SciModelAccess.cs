/*
 * Holds one SciModel for the whole process; only subclasses can set it through SetModel, and Model
 * reads null until then.
 */
namespace Elrevia.SCI {
    public class SciModelAccess {
        private static SciModel model;
        public static SciModel Model {
            get {
                return model;
            }
        }

        protected static void SetModel(SciModel _model) {
            model = _model;
        }

    }
}
