/*
 * Shows a layout graph in a Windows Forms window by painting it into an offscreen bitmap and
 * drawing that bitmap in OnPaint. The form registers as a listener on the graph, so content
 * changes trigger a repaint while it is visible, and it unregisters on dispose. A click near an
 * edge of the window pans the view by changing the offset passed to the graph painter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using com.tormera.modules.nlayout.graph;

namespace Elrevia.Together.Diagram.Layout.stub
{
    public class LayoutGraphForm : Form, GraphListener
    {
        private Container components;
        private Point myOffset = Point.Empty;

        /// <summary>
        /// Registration casts the graph to GraphImpl, so any other Graph implementation throws
        /// InvalidCastException here.
        /// </summary>
        public LayoutGraphForm(com.tormera.modules.nlayout.graph.Graph graph, TestImpl testImpl)
        {
            myTestImpl = testImpl;
            myImage = new Bitmap(1024, 768);
            ClientSize = myImage.Size;

            myGraph = graph;
            Text = "Layout graph id=" + graph.GetHashCode();
            // add graph listener to update graph info
            ((com.tormera.modules.impl.nlayout.graph.GraphImpl)graph).addGraphListener(this);

            contentChanged();
        }


        /**
         * Implements GraphListener.contentChanged. Repaints graph image.
         */

        public void contentChanged()
        {
            // A hidden form skips painting, so the call made from the constructor draws nothing
            // until a later change or a click repaints.
            if (Visible)
            {
                forceRepaint();
            }
        }

        public void forceRepaint()
        {
            // Clears the whole bitmap to white, lets the graph draw onto it at the current offset,
            // and then Invalidate schedules OnPaint to copy the bitmap to the screen.
            Graphics g = Graphics.FromImage(myImage);
            g.FillRectangle(new SolidBrush(Color.FromArgb(255, 255, 255)), 0, 0, myImage.Width, myImage.Height);
            // paint graph
            ((com.tormera.modules.impl.nlayout.graph.GraphImpl)myGraph).paint(
                new GraphicsUtilImpl(myImage, myOffset));
            // init painting
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (myImage != null)
            {
                e.Graphics.DrawImage(myImage, Point.Empty);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // A click in the outer quarter of either axis shifts the offset by 50 pixels, adding
            // on the left or top and subtracting on the right or bottom; with a width of 800 that
            // means X below 200 or above 600.
            if (e.X < (Width/4))
            {
                myOffset.X += 50;
            }
            else if (e.X > (3*Width/4))
            {
                myOffset.X -= 50;
            }

            if (e.Y < (Height/4))
            {
                myOffset.Y += 50;
            }
            else if (e.Y > (3*Height/4))
            {
                myOffset.Y -= 50;
            }
            forceRepaint();
        }

        private void LayoutGraphForm_Resize(object sender, EventArgs e)
        {
            Control ctrl = (Control)sender;
            // A minimized window reports a zero client size, and a Bitmap cannot have zero width
            // or height, so the handler returns early.
            if (ctrl.ClientSize.Width <= 0 || ctrl.ClientSize.Height <= 0)
            {
                return;
            }
            myImage = new Bitmap(ctrl.ClientSize.Width, ctrl.ClientSize.Height);
            ClientSize = myImage.Size;
            contentChanged();
        }

        public LayoutGraphForm()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // remove graph listener
                if (myGraph != null)
                {
                    ((com.tormera.modules.impl.nlayout.graph.GraphImpl)myGraph).removeGraphListener(this);
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Elrevia.Together.Diagram.Layout.stub.LayoutGraphForm));
            AutoScaleDimensions = new Size(5, 13);
            ClientSize = new Size(816, 526);
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            Name = "LayoutGraphForm";
            Resize += new EventHandler(this.LayoutGraphForm_Resize);

            ldr.ResourceLoader.load_resources(this);
        }


        private System.Drawing.Image myImage;
        private com.tormera.modules.nlayout.graph.Graph myGraph;
        private TestImpl myTestImpl;
    }
}
