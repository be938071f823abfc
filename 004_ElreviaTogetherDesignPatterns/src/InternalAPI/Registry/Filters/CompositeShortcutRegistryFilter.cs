using System;

namespace Elrevia.Together.DesignPatterns.InternalAPI.Registry.Filters
{
	/// <summary>
	/// Provides a combination of registry shortcuts and registry item filters
    /// as a composite filter in one single filter for commonly used combinations.
	/// </summary>
	internal class CompositeShortcutRegistryFilter : IPatternCompositeShortcutRegistryFilter
	{
        private PatternRegistryFilter m_objRegistryFilter;
        private ShortcutRegistryFilter m_objShortcutFilter;

        /// <summary>
        /// Constructor.
        /// </summary>
        public CompositeShortcutRegistryFilter()
        {
            // bring both filters together
            m_objRegistryFilter = new PatternRegistryFilter();
            m_objShortcutFilter = new ShortcutRegistryFilter();
        }

        #region IPatternShortcutFilter Members

        /// <summary>
        /// A shortcut passes only if the shortcut filter accepts it, and for link shortcuts also
        /// only if the linked registry item passes the registry filter.
        /// </summary>
        public bool CanPass(IPatternShortcutItem objItem)
        {
            bool blnPass = false;

            // only if a shortcut filter is fulfilled, it will pass
            if (m_objShortcutFilter.CanPass(objItem) == true)
            {
                // Non-link shortcuts skip the registry filter entirely, so registry conditions
                // never reject them.
                if (objItem.Type == PatternShortcutType.Link) 
                {
                    // use registry filter for all shortcuts with linked items
                    IPatternRegistryItem objRegistryItem = objItem.RegistryItem;
                    if (m_objRegistryFilter.CanPass(objRegistryItem) != true) {
                        return blnPass;
                    }
                }
                blnPass = true;
            }
            return blnPass;
        }

        /// <summary>
        /// Returns the composite pattern registry filter.
        /// </summary>
        public PatternRegistryFilter RegistryFilter {
            get { return m_objRegistryFilter; } 
        }

        /// <summary>
        /// Returns the composite shortcut registry filter.
        /// </summary>
        public ShortcutRegistryFilter ShortcutFilter {
            get { return m_objShortcutFilter; }
        }

        #endregion
        
    }
}
