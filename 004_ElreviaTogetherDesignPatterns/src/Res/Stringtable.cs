namespace Elrevia.Together.DesignPatterns.Res {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Stringtable {
        
        private static System.Resources.ResourceManager resourceMan;
        
        private static System.Globalization.CultureInfo resourceCulture;
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Stringtable() {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("Elrevia.Together.DesignPatterns.Res.Stringtable", typeof(Stringtable).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error message: full name is empty..
        /// </summary>
        internal static string FullNameIsEmpty {
            get {
                return ResourceManager.GetString("FullNameIsEmpty", resourceCulture);
            }
        }

    
        /// <summary>
        ///   Looks up a localized string similar to Not in SCI/C# project. Feature unavailable..
        /// </summary>
        internal static string SciNames_NonSciProject {
            get {
                return ResourceManager.GetString("SciNames_NonSciProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SCI/C# helper is not available. Feature unavailable..
        /// </summary>
        internal static string SciNames_SciHelperNotAvailable {
            get {
                return ResourceManager.GetString("SciNames_SciHelperNotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up the localized "not implemented" message.
        /// </summary>
        internal static string TodoImplement {
            get {
                return ResourceManager.GetString("TodoImplement", resourceCulture);
            }
        }
    }
}
