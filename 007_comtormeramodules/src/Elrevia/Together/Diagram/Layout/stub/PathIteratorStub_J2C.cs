/*
 * Wraps the layout library's PathIterator so it can be passed where an IPathIterator is required,
 * forwarding each call unchanged. ShapeImpl.getIntersectionPoints uses it to hand another shape's
 * outline to its layout item.
 */
namespace Elrevia.Together.Diagram.Layout.stub {
    
    public class PathIteratorStub_J2C : IPathIterator {
        private com.tormera.modules.nlayout.graph.PathIterator myDelegate;
        
        public virtual int getWindingRule() {
            return myDelegate.WindingRule;
        }
        
        public virtual bool isDone() {
            return myDelegate.Done;
        }
        
        public PathIteratorStub_J2C(com.tormera.modules.nlayout.graph.PathIterator _delegate) {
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
