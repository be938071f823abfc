// Stands in for the IDE's logic-block designer window: it starts 047 as the IDE does (IDEInitializer.IDERegister),
// takes the ILBDrawing service, hands it a small model of blocks and links and shows the drawing. The menus call the
// drawing's own commands: Layout, Fit in Window, Hide Selected, Show Hidden.
using System;
using System.Windows.Forms;
using Branetec.Studio.LBVis;
using Elrevia.Studio.ToolsAPI;

namespace LBDesigner
{
    public class DesignerWindow : Form
    {
        public readonly LogicBlockModel Model = new LogicBlockModel();
        public readonly ILBDrawing Drawing;

        public DesignerWindow()
        {
            Text = "Logic blocks";
            Width = 900;
            Height = 640;
            Elrevia.Studio.Host.User32.Register();
            Elrevia.Studio.Host.Gdi32.Register();
            IDEInitializer.IDERegister();
            Drawing = (ILBDrawing)ElreviaIDE.GetService(typeof(ILBDrawing));

            int sensor = Model.AddBlock("Sensor", "value", "status");
            int filter = Model.AddBlock("Filter", "in", "out");
            int threshold = Model.AddBlock("Threshold");
            int alarm = Model.AddBlock("Alarm");
            int logger = Model.AddBlock("Logger");
            Model.AddLink(Model.Port(sensor, 0), Model.Port(filter, 0));
            Model.AddLink(filter, threshold);
            Model.AddLink(threshold, alarm);
            Model.AddLink(Model.Port(sensor, 1), logger);
            Model.AddLink(threshold, logger);
            Model.Drawing = Drawing;

            Control view = Drawing.GetControl();
            Controls.Add(view);
            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem diagram = new ToolStripMenuItem("&Diagram");
            diagram.DropDownItems.Add("&Layout", null, delegate { Drawing.Layout(); });
            diagram.DropDownItems.Add("&Fit in Window", null, delegate { Drawing.FitInWindow(); });
            ToolStripMenuItem block = new ToolStripMenuItem("&Block");
            block.DropDownItems.Add("&Hide Selected", null, delegate { hideSelected(); });
            block.DropDownItems.Add("&Show Hidden", null, delegate { showHidden(); });
            menu.Items.Add(diagram);
            menu.Items.Add(block);
            Controls.Add(menu);
            MainMenuStrip = menu;

            Drawing.setLBModel(Model);
            // A model opened for the first time has no stored places: the designer lays it out.
            Drawing.Layout();
        }

        private void hideSelected()
        {
            int count = Drawing.getSelectedCount();
            int[] ids = new int[count];
            for (int i = 0; i < count; i++)
                ids[i] = Drawing.getSelected(i);
            foreach (int id in ids)
                Drawing.HideElement(id);
        }

        private void showHidden()
        {
            while (Drawing.getHiddenCount() > 0)
                Drawing.ShowElement(Drawing.getHidden(0));
        }

        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new DesignerWindow());
        }
    }
}
