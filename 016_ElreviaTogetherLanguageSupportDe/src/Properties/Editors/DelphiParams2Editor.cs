/*
 * Provides the parameter-list editor for Delphi operations, keyed by DelphiProperties.PARAMS2. The
 * constructor registers the editor itself as the holder factory, so each parameter row is a
 * DelphiParameterPropertyHolder. The static getParameterModifiers builds the modifier table of key
 * and display pairs. That table is shared by the modifier editor and by the holder when it reads a
 * parameter's modifiers. The table starts with var, out and const, then adds every
 * "param_modifier_list" property of the entity.
 */
#region Imports
using System;
using System.Collections.Generic;

using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Resources;

using Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties.Editors.Parameters;
using Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors;
#endregion

namespace Elrevia.Together.LanguageSupport.Delphi.Properties.Editors
{
    internal class DelphiParams2Editor : Params2Editor , PropertyHolderFactory
    {
        public DelphiParams2Editor(Element operation) : base(DelphiProperties.PARAMS2, operation)
        {
            // Registering this instance as the factory makes the base editor build Delphi
            // parameter holders.
            setPropertyHolderFactory(this);
        }

        #region PropertyHolderFactory interface implementation

        public ParameterPropertyHolder newParameterPropertyHolder(Entity element)
        {
            return new DelphiParameterPropertyHolder(element);
        }
        #endregion

        protected override void setModifiers(PropertyMap pmap, ParameterPropertyHolder.ParameterData2 data, Element modelElement)
        {
            base.setModifiers(pmap, data, modelElement);
        }

        /// <summary>
        /// These are the subproperty names the base editor treats as modifiers.
        /// </summary>
        private static string[] delphiModifierPropertyNames = new string[] { "param_const", "param_out", "param_ref" };

        protected override string[] ModifierPropertyNames
        {
            get
            {
                return delphiModifierPropertyNames;
            }
        }

        /// <summary>
        /// Each row is { key, display text }. The three built-in rows always come first, in the
        /// order ref, out, const.
        /// </summary>
        internal static string[,] getParameterModifiers(Entity entity)
        {

            string[,] baseModifiers = new string[,] { { "param_ref", "var" },
                                                      { "param_out", "out" },
                                                      { "param_const", "const" }
            };
            List<string[]> list = new List<string[]>();
            PropertyEnumeration iter = entity.properties();
            while (iter.hasMoreElements())
            {
                Property prop = (Property)iter.next();
                if (prop.getName() == "param_modifier_list")
                {
                    // A value "key:text" gives { key, text }. A value without a colon uses the
                    // whole string for both columns. With a value such as "a:b:c", the parts after
                    // the second one are dropped.
                    string[] modif = prop.getValue().Split(new char[] { ':' });
                    list.Add(new string[] { modif[0], (modif.Length > 1 ? modif[1] : modif[0]) });
                }
            }
            // With two declared modifiers, the result has 3 + 2 = 5 rows. The loop below keeps i
            // running from 3, so the declared rows follow the built-in ones.
            string[,] retVal = new string[baseModifiers.GetLength(0) + list.Count, 2];
            int i = 0;
            for (; i < baseModifiers.GetLength(0); i++)
            {
                retVal[i, 0] = baseModifiers[i, 0];
                retVal[i, 1] = baseModifiers[i, 1];
            }
            for (int j = 0; j < list.Count; j++, i++)
            {
                retVal[i,0] = list[j][0];
                retVal[i,1] = list[j][1];
            }
            return retVal;
        }
    }
}
