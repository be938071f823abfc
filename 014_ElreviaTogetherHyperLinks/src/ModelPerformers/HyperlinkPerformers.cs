using System;

using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelPerformers.Properties;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.HyperLinks.ModelPerformers
{
	/// <summary>
	/// Hyperlinks of a classifier, kept in its doc comment like those of operations and attributes.
	/// </summary>
	public class HyperlinkPropertiesPerformer : MultiTagPropertyPerformer
	{
	}

	/// <summary>
	/// Removes the hyperlinks of an element, and the back links to it, before it is deleted.
	/// </summary>
	public class PreDeletePerformer : BasicPreDeletePerformer
	{
		protected override void PreDelete( Entity entity )
		{
			HyperlinkManager manager = HyperlinkManagerAccess.HyperlinkManager as HyperlinkManager;
			if ( manager != null )
			{
				manager.DeleteAllHyperlinkFromElement( entity );
			}
		}
	}

	/// <summary>
	/// A rename changes the element URL: the element links are added again, which writes the
	/// back links on their targets under the new URL.
	/// </summary>
	public class PostNamePropertyPerformer : BasicPostPropertyPerformer
	{
		protected override void PostSetValue( Element element, string propName, string newValue, string oldValue )
		{
			RefreshBackLinks( element );
		}

		internal static void RefreshBackLinks( Element element )
		{
			IHyperlinkManager manager = HyperlinkManagerAccess.HyperlinkManager;
			if ( manager == null || element == null )
			{
				return;
			}
			IUrlItemEnumeration urls = manager.GetHyperlinks( element );
			while ( urls.hasMoreElements() )
			{
				IUrlItem url = urls.next();
				if ( url.Type == UrlType.ELEMENT )
				{
					manager.AddHyperlink( element, url.Url );
				}
			}
		}
	}

	/// <summary>
	/// Rename of a source code element.
	/// </summary>
	public class SciPostNamePropertyPerformer : PostNamePropertyPerformer
	{
	}

	/// <summary>
	/// A move changes the element URL like a rename does.
	/// </summary>
	public class PostMovePerformer : BasicPostMovePerformer
	{
		protected override void PostMove( Entity movedEntity, string oldUin, Entity oldParent, Reference parentReference )
		{
			PostNamePropertyPerformer.RefreshBackLinks( movedEntity );
		}
	}
}
