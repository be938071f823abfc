/*
 * Routes property reads and writes for model entities. A key made from the entity's
 * "$registrationClass", a hyphen and the property name selects a registered PropertyProvider.
 * Without a match, the call goes to the entity's own property store. The registry is created
 * lazily by init at the start of every public method and seeded with MethodBody and
 * PatternParameters. AddProvider can add or replace providers by key.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.DesignPatterns.Core.Code
{
    /// <summary>
    /// property处理工厂(包括查找提供者和进行代替处理)
    /// 采用单件方式
    /// </summary>
    public static class PropertyFactory
    {
        /// <summary>
        /// Keys have the form "metaclass-property", e.g. "Pattern-PatternParameters".
        /// </summary>
        static Dictionary<String, PropertyProvider> providers;

        /// <summary>
        /// 查找提供者
        /// </summary>
        /// <param name="metaclass">类型</param>
        /// <param name="property">属性名</param>
        /// <returns></returns>
        public static PropertyProvider getPropertyProvider(String metaclass, String property)
        {
            init();
            PropertyProvider provider;
            if (providers.TryGetValue(metaclass + "-" + property, out provider))
            {
                return provider;
            }
            return null;
        }

        /// <summary>
        /// 取得实体的属性 
        /// </summary>
        /// <param name="entity">实体属性</param>
        /// <param name="property">属性名</param>
        /// <returns></returns>
        public static string GetPropertyValue(Entity entity, string property)
        {
            init();
            PropertyProvider provider;
            // Without a provider for this key, the entity's own stored value is returned.
            if (providers.TryGetValue(entity.getPropertyValue("$registrationClass") + "-" + property, out provider))
            {
                return provider.GetProperty(entity);
            }
            return entity.getPropertyValue(property);
        }

        /// <summary>
        /// 设定实体属性 1：成功｜0值相等｜－1不能设定或出现异常
        /// </summary>
        /// <param name="entity">实体属性</param>
        /// <param name="property">属性名</param>
        /// <param name="val">设定值</param>
        /// <returns></returns>
        public static int SetPropertyValue(Entity entity, string property, string val)
        {
            init();
            PropertyProvider provider;

            if (providers.TryGetValue(entity.getPropertyValue("$registrationClass") + "-" + property, out provider))
            {
                string old = provider.GetProperty(entity);
                // An unchanged value returns 0 without writing. A null val never counts as
                // unchanged and always goes on to the write.
                if (val != null && val.Equals(old))
                    return 0;
                if (provider.SetProperty(entity, val))
                    return 1;
                // The provider decides success; false from it maps to -1.
                return -1;
            }
            else
            {
                String old = entity.getPropertyValue(property);
                if (val != null && val.Equals(old))
                    return 0;
                try
                {
                    // When the write is refused or vetoed, this path throws an exception with a
                    // localized message instead of returning -1.
                    if (entity.canSetPropertyValue(property, val))
                    {
                        Property p = entity.setPropertyValue(property, val);
                        if (p != null)
                        {
                            // A null val is compared without dereferencing it.
                            return object.Equals(val, p.getValue()) ? 1 : -1;
                        }
                    }
                    else
                    {
                        throw new Exception(DPResources.GetString("$error_entity_set_property", entity.getPropertyValue("$registrationClass"), property, val));
                    }

                }
                catch (VetoException )
                {
                    throw new Exception(DPResources.GetString("$error_entity_set_property", entity.getPropertyValue("$registrationClass"), property, val));
                }
            }
            // Reached when setPropertyValue returns no Property.
            return -1;
        }

        private static void init()
        {
            // Built-in providers register on first use, including a first call to AddProvider.
            if (providers == null)
            {
                // The dictionary is assigned before the built-in providers are added, so the
                // init() call inside AddProvider sees it and does not recurse.
                providers = new Dictionary<String, PropertyProvider>();
                AddProvider(new MethodBody());
                AddProvider(new PatternParameters());
            }
        }

        /// <summary>
        /// 添加提供者
        /// </summary>
        /// <param name="provider"></param>  
        public static void AddProvider(PropertyProvider provider)
        {
            init();
            foreach (String metaclass in provider.Metaclasses)
            {
                // The indexer overwrites existing keys, so a provider added later for
                // "rc:Operation" and "$Body" replaces MethodBody for that metaclass only.
                providers[metaclass + "-" + provider.PropertyName] = provider;
            }
        }



    }
}
