/*
 * Creates the loader and saver objects for diagram files, choosing the saver class by metaclass
 * name.
 */
namespace Elrevia.Together.DesignModel.DSModel.Impl.unified {

    public class PersistenceFactory {

        internal static UnifiedDiagramDataLoader createDiagramLoader(Elrevia.Together.DesignModel.DSModel.IDSStorage storage, string file, bool load) {
            return new UnifiedDiagramDataLoader(storage, file, load);
        }

        internal static UnifiedDiagramDataLoader createDiagramLoader(string file) {
            return new UnifiedDiagramDataLoader(file);
        }

        internal static UnifiedDiagramDataSaver createDiagramSaver(string metaclass, Elrevia.Together.DesignModel.DSModel.IDSStorage storage, string file) {
            // Only "Interaction Diagram" gets InteractionDiagramSaver. Any other metaclass,
            // including null, gets the generic saver.
            if ("Interaction Diagram".Equals(metaclass)) {
                return new InteractionDiagramSaver(storage, file);
            }else {
                return new UnifiedDiagramDataSaver(storage, file);
            }
        }
    }
}
