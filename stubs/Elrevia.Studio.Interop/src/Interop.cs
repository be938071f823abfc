// Stand-in for the host IDE's interop assembly (namespace Elrevia.Studio.Interop; working classes in .StandIn): the window
// wrapper the plug-in hands its controls to the IDE in, the host application object with its
// licence and palette services, and the IDE's tool palette. The licence service of this stand-in
// refuses every feature: the plug-in's licence checks stay in force.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Elrevia.Studio.ToolsAPI;
using Elrevia.Studio.Interop.StandIn;

namespace Elrevia.Studio.Interop
{
    /// <summary>A control of the plug-in as the IDE docks or embeds it.</summary>
    public interface IInteropWindow
    {
        Control Control { get; }
    }

    public class InteropWindow : IInteropWindow
    {
        private readonly Control control;
        private readonly bool ownsControl;

        /// <param name="ownsControl">Whether the window owns the control (the plug-in always passes true).</param>
        public InteropWindow(Control control, bool ownsControl)
        {
            this.control = control;
            this.ownsControl = ownsControl;
        }

        public Control Control { get { return control; } }
    }

    /// <summary>The host's licence server.</summary>
    public interface ILicenseService
    {
        bool CheckFeature(string featureId);
        int GetHostProductID();
    }

    public interface IInteropHostApplication
    {
        ILicenseService LicenseServices { get; }
        IOTAPaletteServices OTAPaletteServices { get; }
    }

    /// <summary>The host application object; creating it registers the IDE's tool palette.</summary>
    public class InteropHostApplication : IInteropHostApplication
    {
        private static InteropHostApplication hostApplication;
        private readonly ILicenseService licenseServices = new RefusingLicenseService();

        public InteropHostApplication()
        {
            ElreviaIDE.AddService(typeof(IElreviaPaletteServices), new ElreviaPaletteServices());
        }

        public static IInteropHostApplication HostApplication
        {
            get
            {
                if (hostApplication == null)
                    hostApplication = new InteropHostApplication();
                return hostApplication;
            }
        }

        public ILicenseService LicenseServices { get { return licenseServices; } }

        public IOTAPaletteServices OTAPaletteServices
        {
            get { return ElreviaIDE.GetService(typeof(IOTAPaletteServices)) as IOTAPaletteServices; }
        }
    }

    /// <summary>An entry of the IDE's tool palette.</summary>
    public interface IElreviaToolItem
    {
        string Name { get; set; }
        string Category { get; }
        string HelpName { get; set; }
        string IDString { get; }
        string AssemblyName { get; }
        string TypeName { get; }
        bool Visible { get; set; }
        bool DrawSmallBitmap(IntPtr hdc);
        bool DrawLargeBitmap(IntPtr hdc);
        bool SetCursor();
        void Execute();
        byte[] Serialize();
    }

    /// <summary>The IDE's tool palette, filled by the plug-in.</summary>
    public interface IElreviaPaletteServices
    {
        void BeginUpdate();
        void EndUpdate();
        void ItemAdded(IElreviaToolItem item);
        void Modified();
        IElreviaToolItem CurrentSelection { get; }
    }
}

namespace Elrevia.Studio.Interop.StandIn
{
    /// <summary>No licence server: every feature is refused, and the host names no product.</summary>
    internal class RefusingLicenseService : ILicenseService
    {
        public bool CheckFeature(string featureId)
        {
            return false;
        }

        public int GetHostProductID()
        {
            return int.MaxValue;
        }
    }

    public class ElreviaPaletteServices : IElreviaPaletteServices
    {
        private readonly List<IElreviaToolItem> items = new List<IElreviaToolItem>();
        private int updating;

        /// <summary>Raised after a change, outside BeginUpdate/EndUpdate: the host redraws its palette.</summary>
        public event EventHandler Changed;

        public IList<IElreviaToolItem> Items { get { return items.AsReadOnly(); } }

        public void BeginUpdate()
        {
            updating++;
        }

        public void EndUpdate()
        {
            if (--updating <= 0)
            {
                updating = 0;
                Modified();
            }
        }

        public void ItemAdded(IElreviaToolItem item)
        {
            items.Add(item);
            if (updating == 0)
                Modified();
        }

        public void Modified()
        {
            EventHandler handler = Changed;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>The tool the user picked in the host's palette (null: the pointer): the palette's one selection,
        /// IOTAPaletteServices.SelectedTool, which the plug-in sets back to the pointer when a tool has been used.</summary>
        public IElreviaToolItem CurrentSelection
        {
            get { return Palette.SelectedTool as IElreviaToolItem; }
            set { Palette.SelectedTool = value; }
        }

        private static IOTAPaletteServices Palette
        {
            get { return (IOTAPaletteServices)ElreviaIDE.GetService(typeof(IOTAPaletteServices)); }
        }
    }
}
