/*
 * Two DeviceContext adapters that render a separate copy of a chart control for image export. Each
 * constructor builds a new control that shares the sample's Model. Its paint method temporarily
 * scales the control's size by the zoom, draws into the given Graphics through update, and then
 * restores the size. The bar version scales only the width and reports that height cannot be set;
 * the Kiviat version scales both dimensions and starts at 400 by 400.
 */
using System;
using System.Windows.Forms;
using Elrevia.Together.QAui.Chart.ui;
using Elrevia.Together.DrawingSurface;
using System.Drawing;

namespace Elrevia.Together.QAui.MetricView
{
    class BarDeviceContext : DeviceContext
    {
        BarGraphEx bar;

        internal BarDeviceContext(BarGraphEx sample, String name)
        {
            // A new control is built, so the size changes made in paint never touch the sample
            // control.
            bar = new BarGraphEx();

            this.bar.BackColor = System.Drawing.Color.White;
            this.bar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bar.Location = new System.Drawing.Point(0, 0);
            this.bar.Name = name;
            // The starting size comes from the sample's getDefaultSize, not from its current
            // on-screen size.
            this.bar.Size = sample.getDefaultSize();
            this.bar.TabIndex = 0;
            this.bar.Model = sample.Model;
        }

        public Size Size
        {
            get
            {
                return bar.Size;
            }
        }

        public bool CanSetWidth
        {
            get
            {
                return true;
            }
        }

        public bool CanSetHeight
        {
            get
            {
                return false;
            }
        }

        public void paint(Graphics g, PaintOptions dpo)
        {
            Size s = bar.Size;
            // Only the width is zoomed through ZoomHelper.roundScale, and the height stays as it
            // is, which matches CanSetHeight returning false.
            bar.Size = new Size(Elrevia.Together.DrawingSurface.Util.ZoomHelper.roundScale(s.Width, dpo.Zoom), s.Height);
            bar.update(g);
            // Restoring the size keeps Size reporting the unzoomed dimensions after each paint.
            bar.Size = s;
        }

        public String Name
        {
            get
            {
                return bar.Name;
            }
        }
    }

    class KiviatDeviceContext : DeviceContext
    {
        KiviatChart kiviat;

        internal KiviatDeviceContext(KiviatChart sample, String name)
        {
            kiviat = new KiviatChart();
            this.kiviat.BackColor = System.Drawing.Color.White;
            this.kiviat.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kiviat.Location = new System.Drawing.Point(0, 0);
            this.kiviat.Name = name;
            // A fixed 400 by 400 start is used, whatever the sample's size.
            this.kiviat.Size = new System.Drawing.Size(400, 400);
            this.kiviat.TabIndex = 0;
            this.kiviat.Model = sample.Model;
        }

        public Size Size
        {
            get
            {
                return kiviat.Size;
            }
        }

        public bool CanSetWidth
        {
            get
            {
                return true;
            }
        }

        public bool CanSetHeight
        {
            get
            {
                return true;
            }
        }

        public void paint(Graphics g, PaintOptions dpo)
        {
            Size s = kiviat.Size;
            // Both dimensions are scaled by the zoom, matching CanSetWidth and CanSetHeight both
            // returning true.
            kiviat.Size = Elrevia.Together.DrawingSurface.Util.ZoomHelper.roundScale(s, dpo.Zoom);
            kiviat.update(g);
            kiviat.Size = s;
        }

        public String Name
        {
            get
            {
                return kiviat.Name;
            }
        }
    }
}
