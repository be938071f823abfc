/*
 * Collects an element's "@url" property values into link items sorted for display.
 */
using System;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using VFS;
using Elrevia.Together.OpenAPI3.Actions;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Extension;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.HyperLinks
{
	partial class HyperlinkManager
	{
		/// <summary>
		/// With onlyValid set, each value must pass ValidateHyperlink, which may rewrite stale
		/// element URLs. A property that throws is traced and skipped, and a null property
		/// enumeration gives an empty result. Items sort by UrlType, then display text.
		/// </summary>
		internal IUrlItemEnumeration GetHyperlinks( Element element, bool onlyValid )
		{
			ArrayList items = new ArrayList();
			PropertyEnumeration urls = element.properties( "@url" );
			if ( urls != null )
			{
				while ( urls.hasMoreElements() )
				{
					try
					{
						Property urlproperty = urls.next();
						string url = urlproperty.getValue();
						if ( !onlyValid || ValidateHyperlink( url, urlproperty ) )
						{
							items.Add( CreateUrlItem( url ) );
						}
					}
					catch ( Exception e )
					{
						DebugMonitor.TraceException( this, e );
					}
				}
			}
			items.Sort();
			return new UrlEnumerationImpl( items );
		}
	}
}
