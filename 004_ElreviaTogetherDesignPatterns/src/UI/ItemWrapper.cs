/*
 * ItemWrapper presents a registry item to a PropertyGrid as read-only string properties, each
 * reading the wrapped item on every get. Coded values such as goal, type and category are turned
 * into display text by appending the raw value to a resource-key prefix and looking it up through
 * DPResources. List-valued fields are split on commas or semicolons, trimmed, translated piece by
 * piece and joined again with commas. No state is cached, so the grid always shows the item's
 * current values.
 */
using System;
using System.Text;
using System.ComponentModel;

using Elrevia.Together.DesignPatterns.InternalAPI.Registry;
using Elrevia.Together.DesignPatterns.Core.Globalization;

namespace Elrevia.Together.DesignPatterns.UI
{
    /// <summary>
    /// Wraps an interface which implements IPatternRegistryItem, to display it in a PropertyGrid.
    /// 
    /// @see System.ComponentModel.PropertyGrid
    /// </summary>
    public class ItemWrapper : GlobalizedObject
    {
        /// <summary>
        /// Every getter dereferences this without a check, so a null item makes each property throw
        /// when the grid reads it.
        /// </summary>
        private IPatternRegistryItem m_Item;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="item">Interface to wrap. Can not be null</param>
        internal ItemWrapper(IPatternRegistryItem item)
        {
            m_Item = item;

        }

        /// <summary>
        /// @inheritDoc
        /// </summary>
        public override string GetPrefix()
        {
            // Key prefix handed to the GlobalizedObject base class, distinct from the per-value
            // prefixes used inside the getters below.
            return "$pattern_registry_item_";
        }

        /// <summary>
        /// PropertyGrid groups the properties carrying this attribute under one heading.
        /// </summary>
        [Category("General")]
        public string Name
        {
            get
            {
                return m_Item.Name;
            }
        }

        [Category("General")]
        public string Goal
        {
            get
            {
                // The raw goal value becomes the key suffix; a goal of 1 is looked up as
                // "$pattern_goal_1".
                return DPResources.GetString("$pattern_goal_" + m_Item.Goal);
            }
        }

        [Category("General")]
        public string Type
        {
            get
            {
                return DPResources.GetString("$pattern_type_" + m_Item.Type);
            }
        }

        [Category("General")]
        public string Category
        {
            get
            {
                return DPResources.GetString("$pattern_category_" + m_Item.Category);
            }
        }

        [Category("General")]
        public string Language
        {
            get
            {
                // Both separators count, so "C#; VB" splits into "C#" and " VB", which the trim
                // below reduces to "C#" and "VB".
                string[] arr = m_Item.Language.Split(new char[] { ',', ';' });
                StringBuilder langs = new StringBuilder();
                for (int i = 0; i < arr.Length; i++)
                {
                    String lan = arr[i].Trim();
                    // The separator goes in whenever text is already buffered, before the
                    // emptiness check. "a,,b" therefore yields the two translated names with two
                    // commas between them, while a leading ",a" yields only the one name.
                    if (langs.Length > 0)
                        langs.Append(",");
                    if (lan.Length > 0)
                        langs.Append(DPResources.GetString("$pattern_language_" + lan));
                }
                return langs.ToString();
            }
        }

        [Category("General")]
        public string UPID
        {
            get
            {
                return m_Item.UPID;
            }
        }

        [Category("General")]
        public string Parent
        {
            get
            {
                return m_Item.Parent;
            }
        }

        /// <summary>
        /// With no Category attribute, this and the following properties fall under PropertyGrid's
        /// default group; the description shows in the grid's help pane.
        /// </summary>
        [Description("File name")]
        public string Path
        {
            get
            {
                return m_Item.Path;
            }
        }

        public string IsLanguageSpecific
        {
            get
            {
                // The boolean chooses between keys ending in _1 and _0, so true and false each get
                // their own localized wording.
                return m_Item.IsLanguageSpecific ?
                    DPResources.GetString("$pattern_isLanguageSpecific_1") : DPResources.GetString("$pattern_isLanguageSpecific_0");
            }
        }

        public string IsDefault
        {
            get
            {
                return m_Item.IsDefault ?
                    DPResources.GetString("$pattern_isDefault_1") : DPResources.GetString("$pattern_isDefault_0");
            }
        }

        public string Enabled
        {
            get
            {
                return m_Item.Enabled ? 
                    DPResources.GetString("$pattern_enabled_1") : DPResources.GetString("$pattern_enabled_0");
            }
        }

        [Description("Diagram Metaclasses")]
        public string Diagram
        {
            get
            {
                // Same split, trim and join as Language, but each name is passed to
                // getMetaclassDisplayName instead of being looked up under a prefixed key.
                string[] arr = m_Item.Diagram.Split(new char[] { ',', ';' });
                StringBuilder langs = new StringBuilder();
                for (int i = 0; i < arr.Length; i++)
                {
                    String lan = arr[i].Trim();
                    if (langs.Length > 0)
                        langs.Append(",");
                    if (lan.Length > 0)
                        langs.Append(
                            DPResources.getMetaclassDisplayName(lan)
                            );
                }
                return langs.ToString();
            }
        }

        [Description("Shape Types")]
        public string ShapeType
        {
            get
            {
                // Shape types are formatted exactly like Diagram, one metaclass display name per
                // separated entry.
                string[] arr = m_Item.ShapeType.Split(new char[] { ',', ';' });
                StringBuilder buff = new StringBuilder();
                for (int i = 0; i < arr.Length; i++)
                {
                    String anItem = arr[i].Trim();
                    if (buff.Length > 0)
                        buff.Append(",");
                    if (anItem.Length > 0)
                        buff.Append(
                            DPResources.getMetaclassDisplayName(anItem)
                            );
                      
                }
                return buff.ToString();
            }
        }

        [Description("Created Types")]
        public string CreatedShapeType
        {
            get
            {
                // Created shape types use the same split-and-translate loop as ShapeType.
                string[] arr = m_Item.CreatedShapeType.Split(new char[] { ',', ';' });
                StringBuilder buff = new StringBuilder();
                for (int i = 0; i < arr.Length; i++)
                {
                    String anItem = arr[i].Trim();
                    if (buff.Length > 0)
                        buff.Append(",");
                    if (anItem.Length > 0)
                        buff.Append(
                            DPResources.getMetaclassDisplayName(anItem)
                            );

                }
                return buff.ToString();
            }
        }
    }
}
