/*
 * Keeps the parameters of "Pattern" entities in one string property, "PatternParameters". Each set
 * appends the new text to the stored value with a ";" separator instead of replacing it. Reading
 * uses the base provider's plain property lookup.
 */
using System;

using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DesignPatterns.Core.Code
{
    /// <summary>
    /// 负责pattern参数的处理
    /// </summary>
    public class PatternParameters : PropertyProvider
    {
        public override String[] Metaclasses
        {
            get
            {
                return new String[] { "Pattern" };
            }
        }

        public override String PropertyName
        {
            get { return "PatternParameters"; }
        }

        public override Boolean SetProperty(Entity entity, String propertyValue)
        {
            // Example: stored "a=1" and new "b=2" give "a=1;b=2". A null or empty stored value is
            // replaced by the new text as given.
            String old = GetProperty(entity);
            if (old != null && old.Length > 0)
            {           
                try
                {
                    entity.setPropertyValue(this.PropertyName, old + ";" + propertyValue);
                }
                catch (VetoException) { }            
            }
            else
            {
                try
                {
                    entity.setPropertyValue(this.PropertyName, propertyValue);
                }
                catch (VetoException) { }
            }

            // Vetoes are swallowed and true is still returned, so PropertyFactory reports 1 even
            // when nothing was stored.
            return true;
        }


    }
}
