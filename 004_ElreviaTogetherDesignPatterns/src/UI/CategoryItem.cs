using Elrevia.Together.DesignPatterns.InternalAPI.Registry;

namespace Elrevia.Together.DesignPatterns.UI
{
    /// <summary>
    /// Used for category combo in create from existing wizard's step one panel.
    /// </summary>
    internal class CategoryItem
    {
        private string m_sText;
        private PatternCategory m_objCategory;
        internal CategoryItem(string text, PatternCategory category)
        {
            m_sText = text;
            m_objCategory = category;
        }

        /// <summary>
        /// The combo box shows an item by calling ToString, so the display text comes from here
        /// while Category carries the value the wizard acts on.
        /// </summary>
        public override string ToString()
        {
            return m_sText;
        }

        internal PatternCategory Category
        {
            get
            {
                return m_objCategory;
            }
        }
    }
}
