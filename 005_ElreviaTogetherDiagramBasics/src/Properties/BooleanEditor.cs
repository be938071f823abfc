/*
 * Offers true and false as combo-box choices, pairing each stored value with a resource key whose
 * label comes from the caller's resource provider.
 */
using System;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.Diagram.Basics.Properties
{
    class BooleanEditor : ComboBoxEditor
    {
        public BooleanEditor()
            : this("$editor.boolean")
        {
        }

        /// <summary>
        /// Lets subclasses supply their own id.
        /// </summary>
        protected BooleanEditor(String id)
            : base(id, true)
        {
        }

        protected override String[,] GetData()
        {
            String[,] ret;
            // Each row holds the stored string first, then its label key.
            String[,] data = new String[,]{
                { Boolean.TrueString, "boolean.true" },
                { Boolean.FalseString, "boolean.false" }
            };
            ret = data;
            return ret;
        }

        protected override IResProvider GetResourceProvider()
        {
            return ResourcesAccess.ResManager.CallerResourceProvider();
        }
    }
}
