/*
 * Carries the selection delta for a selection-changed notification, holding the given
 * IIdCollection reference without copying it.
 */
namespace Elrevia.Together.OpenAPI3.Notify
{
	using Elrevia.Together.OpenAPI3.Model.Enums;
	
	/// <summary>
	/// Selection changed event information.
	/// </summary>
	/// <include file="UserDocs.xml" path="//Member[@name='T:Elrevia.Together.OpenAPI3.Notify.SelectionEventInfo']/doc/*"/>
	public class SelectionEventInfo
	{
		private readonly IIdCollection mySelDelta;
		
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.Notify.SelectionEventInfo.#ctor(Elrevia.Together.OpenAPI3.Model.Enums.IIdCollection)']/doc/*"/>
		public SelectionEventInfo(IIdCollection selectionDelta)
		{
			// Stored as passed, null included; readonly keeps it from being replaced afterwards.
			mySelDelta = selectionDelta;
		}
		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.Notify.SelectionEventInfo.SelectionDelta']/doc/*"/>
		public IIdCollection SelectionDelta		
		{
			get
			{
				return mySelDelta;
			}
		}
	}
}
