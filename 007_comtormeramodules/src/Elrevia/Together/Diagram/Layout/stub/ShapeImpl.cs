/*
 * Presents an ILayoutItem as the layout library's Shape, forwarding geometry queries to the item
 * and converting types at the boundary. Transforms go through Util.convert, path iterators are
 * wrapped in the stub adapters, and intersection points are turned from PointF into Point. Dispose
 * releases the item and clears the reference, so no other method may be called afterwards.
 */
using System.Drawing;
using System.Collections;

namespace Elrevia.Together.Diagram.Layout.stub {
    
    public class ShapeImpl : com.tormera.modules.nlayout.graph.Shape, System.ICloneable, System.IDisposable {
        private ILayoutItem myDelegate;
        
        public ShapeImpl(ILayoutItem _delegate) {
            myDelegate = _delegate;
        }
        
        public void Dispose() {
            ((System.IDisposable) myDelegate).Dispose();
            myDelegate = null;
        }
        
        public virtual Rectangle getBounds() {
            return myDelegate.getBounds();
        }
        
        public virtual bool contains(int x, int y) {
            return myDelegate.contains(x, y);
        }
        
        public virtual bool contains(int x, int y, int w, int h) {
            return myDelegate.contains(x, y, w, h);
        }
        
        public virtual bool intersects(int x, int y, int w, int h) {
            return myDelegate.intersects(x, y, w, h);
        }
        
        public virtual com.tormera.modules.nlayout.graph.PathIterator getPathIterator(com.tormera.modules.nlayout.graph.AffineTransform at) {
            return new PathIteratorStub_C2J(myDelegate.getPathIterator());
        }
        
        public virtual void transform(com.tormera.modules.nlayout.graph.AffineTransform at) {
            myDelegate.transform(Util.convert(at));
        }
        
        public virtual void paint(object paintContext) {
            // Throws InvalidCastException unless paintContext is a GraphicsUtil.Graphics, such as
            // GraphicsUtilImpl.
            com.tormera.modules.impl.nlayout.graph.GraphicsUtil.Graphics context = (com.tormera.modules.impl.nlayout.graph.GraphicsUtil.Graphics) paintContext;
            Rectangle r = myDelegate.getBounds();
            // Paints only the item's bounding rectangle, in the context's current color.
            context.drawRect(r.Left, r.Top, r.Width, r.Height);
        }
        
        public virtual object Clone() {
            return new ShapeImpl(myDelegate.clone());
        }
        
        public virtual ICollection getIntersectionPoints(com.tormera.modules.nlayout.graph.Shape s) {
            com.tormera.modules.nlayout.graph.PathIterator pathIt = s.getPathIterator(null);
            ICollection dPoints = myDelegate.getIntersectionPoints(new PathIteratorStub_J2C(pathIt));
            ArrayList points = new ArrayList();
            foreach (PointF p in dPoints) {
                // The int cast truncates toward zero, so (2.7, -1.4) becomes (2, -1).
                points.Add(new Point((int) p.X, (int) p.Y));
            }
            return points;
        }
    }
}
