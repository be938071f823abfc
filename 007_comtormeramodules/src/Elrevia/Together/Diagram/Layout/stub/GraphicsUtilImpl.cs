/*
 * Implements the layout library's Graphics drawing surface on top of a System.Drawing.Graphics
 * created from a caller-supplied image. Each draw or fill call shifts its coordinates by the
 * offset given at construction and builds a fresh brush or pen from the current Color, so Color
 * and DotLines set before a call apply to it. Text uses the Font's size and style but always the
 * Arial family.
 */
namespace Elrevia.Together.Diagram.Layout.stub {
    
    public class GraphicsUtilImpl : com.tormera.modules.impl.nlayout.graph.GraphicsUtil.Graphics {
        /// <summary>
        /// Default color before any Color assignment: red 255, green 0, blue 255.
        /// </summary>
        private com.tormera.modules.impl.nlayout.graph.GraphicsUtil.Color myColor = new com.tormera.modules.impl.nlayout.graph.GraphicsUtil.Color(255, 0, 255);
        private com.tormera.modules.impl.nlayout.graph.GraphicsUtil.Font myFont = new com.tormera.modules.impl.nlayout.graph.GraphicsUtil.Font("Arial", 0, 12);
        /// <summary>
        /// Added to every x and y coordinate before drawing; width and height are left unchanged.
        /// </summary>
        private System.Drawing.Point myOffset;
        private bool myDotLines;
        private System.Drawing.Graphics myGraphics;
        
        public virtual com.tormera.modules.impl.nlayout.graph.GraphicsUtil.Color Color {
            get {
                return myColor;
            }
            
            set {
                myColor = value;
            }
        }
        
        public virtual com.tormera.modules.impl.nlayout.graph.GraphicsUtil.Font Font {
            get {
                return myFont;
            }
            
            set {
                myFont = value;
            }
        }
        
        public virtual bool DotLines {
            set {
                myDotLines = value;
            }
        }
        
        /// <summary>
        /// Returns a new brush on each access: when DotLines is true, a 30-percent hatch of the
        /// current color over transparency, giving a broken look; otherwise a solid fill.
        /// </summary>
        private System.Drawing.Brush Brush {
            get {
                if (myDotLines) {
                    return new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.Percent30, System.Drawing.Color.FromArgb(myColor.r, myColor.g, myColor.b), System.Drawing.Color.Transparent);
                }
                else {
                    return new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(myColor.r, myColor.g, myColor.b));
                }
            }
        }
        
        private System.Drawing.Pen Pen {
            get {
                // One-pixel pen built from Brush, so dotted mode also affects lines and rectangle
                // outlines.
                return new System.Drawing.Pen(Brush, 1);
            }
        }
        
        public GraphicsUtilImpl(System.Drawing.Image image, System.Drawing.Point offset) {
            myGraphics = System.Drawing.Graphics.FromImage(image);
            // Clips drawing to the image's own area, starting at its top-left corner.
            myGraphics.Clip = new System.Drawing.Region(new System.Drawing.Rectangle(System.Drawing.Point.Empty, image.Size));
            myDotLines = false;
            myOffset = offset;
        }
        
        public virtual void  drawLine(int x1, int y1, int x2, int y2) {
            x1 += myOffset.X;
            y1 += myOffset.Y;
            x2 += myOffset.X;
            y2 += myOffset.Y;
            myGraphics.DrawLine(Pen, x1, y1, x2, y2);
        }
        
        public virtual void  drawRect(int x, int y, int width, int height) {
            x += myOffset.X;
            y += myOffset.Y;
            myGraphics.DrawRectangle(Pen, x, y, width, height);
        }
        
        public virtual void  fillRect(int x, int y, int width, int height) {
            x += myOffset.X;
            y += myOffset.Y;
            myGraphics.FillRectangle(Brush, x, y, width, height);
        }
        
        public virtual void  drawString(System.String str, int x, int y) {
            x += myOffset.X;
            y += myOffset.Y;
            System.Drawing.FontStyle drawingFontStyle = System.Drawing.FontStyle.Regular;
            // Only ITALIC and BOLD map to a style; any other value leaves the text Regular.
            switch (myFont.style)
            {
                    
                case com.tormera.modules.impl.nlayout.graph.GraphicsUtil.Font.ITALIC:  drawingFontStyle = System.Drawing.FontStyle.Italic; break;
                    
                case com.tormera.modules.impl.nlayout.graph.GraphicsUtil.Font.BOLD:  drawingFontStyle = System.Drawing.FontStyle.Bold; break;
                }
            // The Font's family name is not used here; only its size and the mapped style reach
            // the drawing font.
            System.Drawing.Font drawingFont = new System.Drawing.Font("Arial", myFont.size, drawingFontStyle);
            myGraphics.DrawString(str, drawingFont, Brush, x, y);
        }
        
        public virtual void  fillOval(int x, int y, int width, int height) {
            x += myOffset.X;
            y += myOffset.Y;
            myGraphics.FillEllipse(Brush, x, y, width, height);
        }
    }
}
