/*
 * Holds the one templet engine used internally and creates a default TempletEngine on first read.
 */
using Elrevia.Together.DesignPatterns.Core.Templet.Engine;

namespace Elrevia.Together.DesignPatterns.InternalAPI.Templet
{
	/// <summary>
	/// The access of the templet engine
	/// </summary>
	internal class TempletEngineAccess
	{
		private static ITempletEngine m_objEngine = null;

		public static ITempletEngine Engine
		{
			get 
			{
				if (m_objEngine == null) 
				{
					m_objEngine = new TempletEngine();
				}
				return m_objEngine; 
			}
			// A value set after the engine exists, whether the getter created it or it was set
			// earlier, is ignored.
			set 
			{
				if (m_objEngine == null) 
				{
					m_objEngine = value;
				}
			}
		}
	}
}
