/*
 * Supplies the choices of the parameter type combo: the C# built-in type keywords, each shown as
 * itself, and a last browse entry whose label comes from resources.
 */
using System.Text;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Inspector.Basics;


namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties.Editors
{
    public class TypeEditor : ComboBoxEditor
    {
        public TypeEditor() : base("$property.editor.design.type_editor", false) { }

        protected override string[,] GetData()
        {
            string[,] data = new string[,] { { "bool", "bool" }, 
            { "byte", "byte" }, 
            { "char", "char" }, 
            { "decimal", "decimal" }, 
            { "double", "double" }, 
            { "float", "float" }, 
            { "int", "int" }, 
            { "long", "long" }, 
            { "sbyte", "sbyte" }, 
            { "short", "short" }, 
            { "string", "string" }, 
            { "uint", "uint" }, 
            { "ulong", "ulong" }, 
            { "ushort", "ushort" }, 
            { BROWSE_MODEL, ResourcesAccess.ResManager.CallerResourceProvider().GetString("type_editor.browse_model") } };

            return data;
        }

        protected override IResProvider GetResourceProvider()
        {
            return null;
        }

        /// <summary>
        /// Sentinel value of the browse entry. TypePropertyItem.SetValue compares the converted
        /// selection with it and opens the model type chooser instead of storing it.
        /// </summary>
        public static readonly string BROWSE_MODEL = "$browse_model";
    }
}
