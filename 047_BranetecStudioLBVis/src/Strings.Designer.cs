namespace Branetec.Studio.LBVis
{
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Strings
    {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        internal Strings()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("Branetec.Studio.LBVis.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string action_layout
        {
            get { return ResourceManager.GetString("action_layout", resourceCulture); }
        }

        internal static string action_layout_horiz_left
        {
            get { return ResourceManager.GetString("action_layout_horiz_left", resourceCulture); }
        }

        internal static string action_layout_orthogonal
        {
            get { return ResourceManager.GetString("action_layout_orthogonal", resourceCulture); }
        }

        internal static string action_layout_straight
        {
            get { return ResourceManager.GetString("action_layout_straight", resourceCulture); }
        }

        internal static string action_layout_vert_down
        {
            get { return ResourceManager.GetString("action_layout_vert_down", resourceCulture); }
        }

        internal static string action_routeLinks
        {
            get { return ResourceManager.GetString("action_routeLinks", resourceCulture); }
        }

        internal static string action_saveToImage
        {
            get { return ResourceManager.GetString("action_saveToImage", resourceCulture); }
        }

        internal static string action_smoothed_lines
        {
            get { return ResourceManager.GetString("action_smoothed_lines", resourceCulture); }
        }

        internal static string action_straight_lines
        {
            get { return ResourceManager.GetString("action_straight_lines", resourceCulture); }
        }
    }
}
