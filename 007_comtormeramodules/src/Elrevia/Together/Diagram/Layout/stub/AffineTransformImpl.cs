/*
 * Adapts an LIAffineTransform to the layout library's AffineTransform interface, forwarding every
 * call unchanged to the wrapped instance. The constructor is private, so instances come only from
 * the nested Creator, which pairs each new wrapper with a fresh LIAffineTransform.
 */
namespace Elrevia.Together.Diagram.Layout.stub {
    
    public class AffineTransformImpl : com.tormera.modules.nlayout.graph.AffineTransform {
        private LIAffineTransform myDelegate;
        
        private AffineTransformImpl(LIAffineTransform _delegate) {
            myDelegate = _delegate;
        }
        
        public virtual void setToScale(double xs, double ys) {
            myDelegate.setToScale(xs, ys);
        }
        
        public virtual void setToTranslation(double shiftX, double shiftY) {
            myDelegate.setToTranslation(shiftX, shiftY);
        }
        
        /// <summary>
        /// The six matrix entries are passed on in the same order they arrive, with no reordering
        /// by the wrapper.
        /// </summary>
        public virtual void setTransform(double m00, double m10, double m01, double m11, double m02, double m12) {
            myDelegate.setTransform(m00, m10, m01, m11, m02, m12);
        }
        
        public virtual void getMatrix(double[] matrix) {
            myDelegate.getMatrix(matrix);
        }
        
        public class Creator : com.tormera.modules.nlayout.graph.AffineTransformCreator {
            public virtual com.tormera.modules.nlayout.graph.AffineTransform createAffineTransform() {
                return new AffineTransformImpl(new LIAffineTransform());
            }
        }
    }
}
