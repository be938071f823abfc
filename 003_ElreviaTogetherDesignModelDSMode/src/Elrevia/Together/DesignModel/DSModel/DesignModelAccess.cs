/*
 * Holds the process-wide design model; Model returns null until a subclass calls setInstance, and
 * each later call replaces it for every reader.
 */
using VFS;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.InternalAPI.Util.Persistence;
using Elrevia.Together.OpenAPI3.IDECore;

namespace Elrevia.Together.DesignModel.DSModel {
    /// <exclude/>
    public class DesignModelAccess {

        private static IDSModel m_objInstance;

        public static IDSModel Model {
            get {
                return m_objInstance;
            }

        }
        protected static void setInstance(IDSModel objInstance) {
            m_objInstance = objInstance;
        }
    }
}
