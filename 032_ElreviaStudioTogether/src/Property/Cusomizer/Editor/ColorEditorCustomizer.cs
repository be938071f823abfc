/*
 * Checks whether a property is a color, using one instance that is created on first access. It
 * answers true for colors but hands back no editor object.
 */
using Elrevia.Together.OpenAPI3.Inspector;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Windows.Forms;

namespace Elrevia.Studio.Together.Property.Cusomizer.Editor {
    internal class ColorEditorCustomizer : IEditorCustomizer {

        private ColorEditorCustomizer() { }

        private static IEditorCustomizer _instance;
        public static IEditorCustomizer Instance {
            get {
                if (_instance == null){
                    _instance = new ColorEditorCustomizer();
                }
                return _instance;
            }
        }


        /// <summary>
        /// The out editor is always null here, so the returned boolean from
        /// PropertyUtil.IsPropertyColor is the whole result.
        /// </summary>
        public bool GetEditor(IProperty property, out UITypeEditor editor) 
        {
           editor = null; 

           return PropertyUtil.IsPropertyColor(property);
        }
        
    } //class ColorEditorCustomizer
} //namespace
