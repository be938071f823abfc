/*
 * Base class for property handlers that PropertyFactory selects by metaclass and property name. A
 * subclass names the metaclasses it serves and one property. By default, reads and writes go
 * straight to the entity's property of that name.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.SCI;

namespace Elrevia.Together.DesignPatterns.Core.Code
{
    /// <summary>
    /// property处理基类
    /// </summary>
    public abstract class PropertyProvider
    {
        /// <summary>
        /// 定义以property结尾的元素的名称（rc）
        /// </summary>
        public abstract String[] Metaclasses
        {
            get;
        }

        /// <summary>
        /// 要处理的属性名
        /// </summary>
        public abstract String PropertyName
        {
            get;
        }

        /// <summary>
        /// 设定属性
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="propertyValue"></param>
        /// <returns></returns>
        public virtual Boolean SetProperty(Entity entity, String propertyValue)
        {
            // True only if the entity accepts the value, the write is not vetoed, and the value
            // read back equals the one requested; every other outcome is false.
            try
            {
                if (entity.canSetPropertyValue(this.PropertyName, propertyValue))
                {
                    Property p = entity.setPropertyValue(this.PropertyName, propertyValue);
                    if (p != null)
                    {
                        // Comparing the read-back value catches writes that the model stored in a
                        // changed form.
                        return propertyValue.Equals(p.getValue());
                    }
                }
            }
            catch (VetoException) { }
            return false;
        }

        /// <summary>
        /// 获取属性
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public virtual String GetProperty(Entity entity)
        {
            return entity.getPropertyValue(this.PropertyName);
        }



    }

}
