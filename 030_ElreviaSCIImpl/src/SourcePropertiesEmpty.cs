/*
 * Reports every property as absent, unreadable and unwritable, and silently ignores writes.
 */
using Elrevia.SCI;

namespace Elrevia.SCI.Impl
{
	public class SourcePropertiesEmpty : SciProperties
	{
		public SourcePropertiesEmpty()
		{
		}
	
	#region SciProperties members
		/// <summary>
		/// Sole source for the indexer getter; subclasses override it to report properties.
		/// </summary>
		protected virtual bool Has(SciProperty property)
		{
			return false;
		}
		bool SciProperties.this [SciProperty property]
		{
			get { return Has(property); }
			set {}
		}
		bool SciProperties.CanSet(SciProperty property, bool value)
		{
			return false;
		}
		bool SciProperties.Writable(SciProperty property)
		{
			return false;
		}
		bool SciProperties.Readable(SciProperty property)
		{
			return false;
		}
	#endregion
	}
}
