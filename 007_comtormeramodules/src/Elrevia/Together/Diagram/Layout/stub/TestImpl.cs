/*
 * Provides a do-nothing Test for the layout library: the Graph, DiagramType and PropertyManager
 * setters discard their values, and Viewer is always null. The nested Creator is the only way to
 * build one, and it keeps the most recent instance in a static field so other code can reach it
 * through LastCreatedTestImpl.
 */
namespace Elrevia.Together.Diagram.Layout.stub {
    
    public class TestImpl : com.tormera.modules.impl.nlayout.Test {
        public virtual com.tormera.modules.nlayout.graph.Graph Graph {
            set {
            }
        }
        
        public virtual com.tormera.modules.nlayout.uml.DiagramType DiagramType {
            set {
            }
        }
        
        public virtual com.tormera.modules.nlayout.adjustment.PropertyManager PropertyManager {
            set {
            }
        }
        
        public virtual object Viewer {
            get {
                return null;
            }
        }
        
        private TestImpl() {
        }
        
        public class Creator : com.tormera.modules.impl.nlayout.TestCreator {
            private static TestImpl ourLastCreatedTestImpl;
            
            public static TestImpl LastCreatedTestImpl {
                get {
                    return ourLastCreatedTestImpl;
                }
            }
            
            public virtual com.tormera.modules.impl.nlayout.Test createTest() {
                ourLastCreatedTestImpl = new TestImpl();
                return ourLastCreatedTestImpl;
            }
        }
    }
}
