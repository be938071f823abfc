/*
 * Shares one pattern registry and one shortcut registry across the framework, each created and
 * loaded on first use.
 */
using Elrevia.Together.DesignPatterns.Core.Registry;

namespace Elrevia.Together.DesignPatterns.InternalAPI.Registry
{
	/// <summary>
	/// Provides common access to all the registries for the whole framework.
	/// </summary>
	public class PatternRegistryAccess
	{
		#region Accessing Properties
		
		private static PatternRegistry m_objRegistry;
		private static PatternShortcutRegistry m_objShortcutRegistry;

		public static IPatternRegistry PatternRegistry
		{
			get 
			{ 
				LazyLoad();
				return m_objRegistry;
			}
		}

		public static IPatternShortcutRegistry ShortcutRegistry
		{
			get 
			{
				LazyLoad();
				return m_objShortcutRegistry;
			}
		}
		#endregion

		#region Class Helper Methods
		/// <summary>
		/// Either getter loads both registries, so the first read of either pays for both. A field
		/// is assigned before its Load runs, so Load is never repeated for it.
		/// </summary>
		private static void LazyLoad() 
		{
			if (m_objRegistry == null) 
			{
				m_objRegistry = new PatternRegistry();
				m_objRegistry.Load();
			}
			if (m_objShortcutRegistry == null) 
			{
				m_objShortcutRegistry = new PatternShortcutRegistry();
				m_objShortcutRegistry.Load();
			}
		}
		#endregion 
	}
}
