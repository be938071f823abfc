/*
 * Wraps an IPathIterator so it can be used where the layout library expects its PathIterator type,
 * forwarding every member directly to the wrapped iterator. PathIteratorStub_J2C adapts in the
 * other direction, and ShapeImpl uses this class to expose its item's outline.
 */
namespace Elrevia.Together.Diagram.Layout.stub {
    
    public class PathIteratorStub_C2J : com.tormera.modules.nlayout.graph.PathIterator {
        private IPathIterator myDelegate;
        
        public virtual int WindingRule {
            get {
                return myDelegate.getWindingRule();
            }
        }
        
        public virtual bool Done {
            get {
                return myDelegate.isDone();
            }
        }
        
        public PathIteratorStub_C2J(IPathIterator _delegate) {
            myDelegate = _delegate;
        }
        
        public virtual void next() {
            myDelegate.next();
        }
        
        public virtual int currentSegment(double[] coords) {
            return myDelegate.currentSegment(coords);
        }
    }
}
