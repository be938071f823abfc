/*
 * Builds the inspector rows for a single Delphi parameter in the parameter list editor. The
 * "$elementType" row is a TypePropertyItem whose editor is the registered Delphi type editor. That
 * row can also open a ClassTypeEditor for browsing. Every other row is handled by the base holder.
 * The class also supplies "Integer" as the default type, the DelphiParameterModifierEditor for
 * modifiers, and Delphi holders for any nested holders the base creates.
 */
using System;
using System.Text;

using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;

using Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties.Editors.Parameters;

namespace Elrevia.Together.LanguageSupport.Delphi.Properties.Editors
{
    internal class DelphiParameterPropertyHolder : ParameterPropertyHolder
    {

        public DelphiParameterPropertyHolder(Entity e)
            : base(e)
        {
        }

        protected override Elrevia.Together.InternalAPI.UI.Properties.PropertyItem GetPropertyItem(ParameterData2 data, string propertyName)
        {
            switch (propertyName)
            {
                // The type row gets a ClassTypeEditor provider for the browse case and the Delphi
                // combo editor for direct choice. The HideHint attribute is set on this row.
                case "$elementType":
                    Elrevia.Together.InternalAPI.UI.Properties.PropertyItem ptype = new TypePropertyItem(Entity, data, "$elementType", new TypeEditorProvider(delegate(Entity entity, string pname)
                    {
                        return new Elrevia.Together.DiagramClass.Properties.ClassTypeEditor(entity, pname);
                    }));
                    ptype.Attributes = PropertyAttributes.HideHint;
                    ptype.Editor = GetParameterTypePropertyEditor();
                    return ptype;
                default:
                    return base.GetPropertyItem(data, propertyName);
            }
        }

        /// <summary>
        /// A newly added parameter gets "Integer" as its type.
        /// </summary>
        protected override string GetDefaultTypeName()
        {
            return "Integer";
        }

        /// <summary>
        /// Collects the modifier keys present as subproperties of the parameter, in table order and
        /// space-separated. For example, a parameter holding "param_const" and "param_out" gives
        /// "param_out param_const", because the table lists ref, out, const.
        /// </summary>
        protected override string getParameterModifiers(Property parameter)
        {
            StringBuilder builder = new StringBuilder();
            PropertyMap pmap = parameter.getSubproperties();
            string[,] modifList = DelphiParams2Editor.getParameterModifiers(Entity);
            for (int i = 0; i < modifList.GetLength(0); i++)
            {
                if (pmap.hasProperty(modifList[i, 0]))
                {
                    builder.Append(modifList[i, 0]);
                    builder.Append(' ');
                }
            }
            return builder.ToString().Trim();
        }

        protected override Elrevia.Together.OpenAPI3.Inspector.IPropertyEditor GetParameterModifierPropertyEditor()
        {
            return new DelphiParameterModifierEditor(Entity);
        }

        /// <summary>
        /// Looks up the editor registered under DelphiPropertyEditors.TYPE_EDITOR rather than
        /// creating a new one.
        /// </summary>
        protected IPropertyEditor GetParameterTypePropertyEditor()
        {
            return Elrevia.Together.OpenAPI3.Inspector.PropertyManagerAccess.PropertyManager.GetEditor(DelphiPropertyEditors.TYPE_EDITOR);
        }

        /// <summary>
        /// Returning a Delphi holder keeps holders that the base class creates on the Delphi
        /// behaviour.
        /// </summary>
        protected override ParameterPropertyHolder newParameterPropertyHolder(Entity e)
        {
            return new DelphiParameterPropertyHolder(e);
        }

    }
}
