using System;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using EnumerationAdapter = Elrevia.Together.OpenAPI3.Model.Utils.Enums.EnumerationAdapter;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.OpenAPI3.Diagram;
using static Elrevia.Together.DesignModel.DSModel.DSUtils;
using Elrevia.Together.OpenAPI3.Model.Extension;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using VFS;
using Elrevia.Together.OpenAPI3.IDECore;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.Actions;

namespace Elrevia.Together.HyperLinks
{
	partial class HyperlinkManager : IHyperlinkManager
	{
		#region Class URLItem definition

		/// <summary>
		/// Base for all link kinds: holds the raw URL, type and action group, and computes Text and
		/// Image on first access through the DoGetText and DoGetImage overrides.
		/// </summary>
		private abstract class UrlItem : IUrlItem
		{
			public UrlItem( string url, UrlType type, HyperlinkManager manager, string actionGroup )
			{
				myUrl = url;
				myType = type;
				myManager = manager;
				myGroup = actionGroup;
			}

			public string Text
			{
				get
				{
					// Cached after the first call; a DoGetText that returns null is called again
					// on each access.
					if ( myText == null )
					{
						myText = DoGetText();
					}
					return myText;
				}
			}

			public System.Drawing.Image Image
			{
				get
				{
					if ( myImage == null )
					{
						myImage = DoGetImage();
					}
					return myImage;
				}
			}

			public string Url
			{
				get
				{
					return myUrl;
				}
			}

			public UrlType Type
			{
				get
				{
					return myType;
				}
			}

			public virtual string ActionGroup
			{
				get
				{
					return myGroup;
				}
			}

			/// <summary>
			/// The raw URL goes to the shell through Process.Start; a failure is shown in a message
			/// box whose caption is the localized prefix followed by the URL, and no exception
			/// escapes.
			/// </summary>
			public virtual void GoTo( IActionContext context )
			{
				try
				{
					System.Diagnostics.Process.Start( myUrl );
				}
				catch ( Exception e )
				{
                    System.Windows.Forms.MessageBox.Show( e.Message, CANNOT_OPEN_URL + myUrl );
				}
			}

			public override string ToString()
			{
				return Text;
			}

			/// <summary>
			/// Equality is an exact, case-sensitive match of URLs; an item with a null URL equals
			/// nothing, not even itself.
			/// </summary>
			public override bool Equals( object obj )
			{
				return obj is IUrlItem && myUrl != null && myUrl.Equals( ( ( IUrlItem )obj ).Url );
			}

			public override int GetHashCode()
			{
				if ( myUrl == null )
				{
					return 0;
				}
				return myUrl.GetHashCode();
			}

			protected HyperlinkManager HyperlinkManager
			{
				get
				{
					return myManager;
				}
			}

			virtual protected System.Drawing.Image DoGetImage()
			{
				return null;
			}

			virtual protected string DoGetText()
			{
				return myUrl;
			}

            #region IComparable Members

            /// <summary>
            /// Orders first by UrlType value, so ELEMENT (1) comes before HTTP (2) and FILE (3),
            /// then by display text within one type; this is the order GetHyperlinks returns. A
            /// non-IUrlItem argument throws ArgumentException.
            /// </summary>
            public int CompareTo( object obj )
            {
                if ( obj is IUrlItem )
                {
                    IUrlItem item = ( IUrlItem )obj;
                    if ( item.Type == Type )
                    {
                        // Reading Text builds the lazy display text, so sorting element links
                        // triggers a model lookup for each of them.
                        return Text.CompareTo( item.Text );
                    }
                    else if ( Type >= item.Type )
                    {
                        return 1;
                    }
                    else
                    {
                        return -1;
                    }
                }
                throw new ArgumentException();
            }
   
            #endregion

			string myGroup;
			string myUrl;
			UrlType myType;
			HyperlinkManager myManager;
			System.Drawing.Image myImage;
			string myText;
			internal static string CANNOT_OPEN_URL = Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider().GetString("cannot_open_url");
		}

		#endregion

		#region Class File URLImpl definition

		/// <summary>
		/// File link whose URL may be a file: URI or a plain path, absolute or relative to the
		/// project folder.
		/// </summary>
		private class FileUrlItem : UrlItem
		{
			public FileUrlItem( string url, HyperlinkManager manager )
				: base( url, UrlType.FILE, manager, "$hyperlink.goto.file" )
			{
			}

			public override void GoTo( IActionContext context )
			{
				// A URL without the file: scheme is resolved against the folder of the project
				// that contains the context's subject. Example: folder C:\p\proj and link
				// ..\docs\a.txt give C:\p\docs\a.txt, which is opened as a new file item. If
				// resolving returns nothing or the same URL, the stored path is opened as is.
				if ( !Url.StartsWith( FILE_PROTOCOL ) )
				{
					Entity entity = ModelSearchHelper.GetEntity( context.Subject );
					string projectPath = HyperlinkManager.GetProjectPath( entity );
					IUrlItem urlitem = HyperlinkManager.ToAbsoluteFileUrl( projectPath, Url );
					if ( urlitem != null && !Url.Equals( urlitem.Url ) )
					{
						urlitem.GoTo( context );
					}
					else
					{
						base.GoTo( context );
					}
				}
				else
				{
					base.GoTo( context );
				}
			}

			override protected System.Drawing.Image DoGetImage()
			{
				return Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider().GetBitmap( "tp_hyperlink_to_file" );
			}

			override protected string DoGetText()
			{
				string text = base.DoGetText();
				if ( text.StartsWith( FILE_PROTOCOL_PREFIX ) )
				{
					text = new System.Uri( text ).LocalPath;
				}
				return text.Replace( "/", "\\" );
			}
		}

		#endregion

		#region Class Http URLImpl definition

		/// <summary>
		/// Web link, also used for ftp, mailto, news and the other schemes IsValidHttpUriScheme
		/// accepts; it opens through Process.Start.
		/// </summary>
		private class HttpUrlItem : UrlItem
		{
			public HttpUrlItem( string url, HyperlinkManager manager )
				: base( url, UrlType.HTTP, manager, "$hyperlink.goto.url" )
			{
			}

			override protected System.Drawing.Image DoGetImage()
			{
				return Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider().GetBitmap( "tp_hyperlink_to_web" );
			}
		}

		#endregion

		#region Class Element URLImpl definition

		/// <summary>
		/// Link to a model element; its text is the element's dotted name path and opening it
		/// navigates inside the modeler instead of starting a process.
		/// </summary>
		private class ElementUrlItem : UrlItem
		{
			public ElementUrlItem( string url, HyperlinkManager manager )
				: base( url, UrlType.ELEMENT, manager, "$hyperlink.goto")
			{
			}

			public override void GoTo( IActionContext context )
			{
				// An unresolvable URL makes GoTo do nothing. A target that is a
				// ReferenceCollection is opened as a diagram with its selection cleared; any other
				// element is shown on a diagram after the current diagram's selection is cleared.
				Element element = HyperlinkManager.GetElement( Url );
				if ( element != null )
				{
                    if (element is ReferenceCollection )
					{
                        string uin = element.getUniqueName().getUin();
                        IDiagram diagram = DiagramManagerAccess.Manager.openDiagram( element as ReferenceCollection );
						if ( diagram != null)
						{
							diagram.clearSelection();
						}
					}
					else
					{
						ReferenceCollection currentDiagram = context.Diagram;
						if ( currentDiagram != null )
						{
							IDiagram diagram = DiagramManagerAccess.Manager.getDiagram( currentDiagram );
							if ( diagram != null )
							{
								diagram.clearSelection();
							}
						}

	                    DiagramManagerAccess.Manager.showElementOnDiagram(element, true);
					}
				}
			}

			/// <summary>
			/// Empty when the element no longer resolves.
			/// </summary>
			override protected string DoGetText()
			{
				return HyperlinkManager.GetElementFQN( Url );
			}

			override protected System.Drawing.Image DoGetImage()
			{
				return Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.GetImageResource( "TransparentSmall", HyperlinkManager.GetElement( Url ) );
			}
		}

		#endregion

		#region Class UrlEnumerationImpl definition

		class UrlEnumerationImpl : EnumerationAdapter, IUrlItemEnumeration
		{
			public UrlEnumerationImpl( ArrayList arrSource )
				: base( arrSource )
			{
			}

			public IUrlItem next()
			{
				return ( IUrlItem )nextElement();
			}
		}

		#endregion

		private const string SCHEME_SEPARATOR = ":";
		/// <summary>
		/// Any URL with this prefix counts as an element link, including the short element:path
		/// form; only URLs that start with URL_BEGIN are parsed by URLREGEX.
		/// </summary>
		private const string ELEMENT_PROTOCOL = "element:";
		private const string FILE_PROTOCOL = "file:";
		private const string FILE_PROTOCOL_PREFIX = "file:///";
		private const string HTTP_PROTOCOL = "http://";
		private System.Text.RegularExpressions.Regex URLREGEX = new System.Text.RegularExpressions.Regex("^(?<proto>\\w+)://model:project::(?<projectname>[-\\w\\s\\.\\+\\!,;\\'\\|\\$\\(\\)\\=\\@\\[\\]\\^_`\\~\\{\\}\\\\]+)/(?<uin>[^?]+)(\\?(?<view>[\\w\\d\\-:]+))?",System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.CultureInvariant);
		private const string URL_PROTOCOL_DELIMITER = "://";
		private const string URL_PATH_DELIMITER = "/";
		private const string URL_QUERY_DELIMITER = "?";
		private const string URL_ELEMENT_PROTOCOL = "element";
		private const string URL_BEGIN = "element://";
		private const string ELEMENT_URL_PREFIX = "element://model:project::";

		public HyperlinkManager()
		{
		}

		/// <summary>
		/// Only links that pass ValidateHyperlink are returned, and validating may rewrite stale
		/// element URLs.
		/// </summary>
		public IUrlItemEnumeration GetHyperlinks( Element element )
		{
			return GetHyperlinks( element, true );
		}

		/// <summary>
		/// After storing url on element, a url that resolves to another element also gets a link
		/// back. Example: linking A to B stores B's URL on A and A's canonical URL on B.
		/// </summary>
		public void AddHyperlink( Element element, string url )
		{
			InternalAddHypelink( element, url );
			if ( IsElementUrl( url ) )
			{
				Element hyperlinkedEntity = GetElement( url );
				if ( hyperlinkedEntity != null )
				{
					string forward = CreateElementUrl( element );
					InternalAddHypelink( hyperlinkedEntity, forward );
				}
			}
		}

		/// <summary>
		/// When url resolves to an element, the stored value is rebuilt by CreateElementUrl, so the
		/// canonical URL is what gets stored. Vetoed additions are dropped silently.
		/// </summary>
		private void InternalAddHypelink( Element element, string url )
		{
			string finalUrl = url;
			Element eUrlEntity = GetElement( url );
			if ( eUrlEntity != null )
			{
				finalUrl = CreateElementUrl( eUrlEntity );
			}

			// An existing identical entry only needs its property cache cleared; an existing entry
			// that differs from the canonical form is cleared so the canonical one can be added
			// below.
			if ( IsHyperlinkExists( element, url ) )
			{
				if ( finalUrl == url )
				{
					( ( PropertyCache )element ).ClearPropertyCache( "@url", true );
				}
				else
				{
					InternalRemoveHyperlink( element, url );
				}
			}
            try
            {
                // Existence is checked against validated links only, so an invalid duplicate does
                // not block adding; canAddProperty lets the model refuse before addProperty runs.
                if (!IsHyperlinkExists(element, finalUrl) && element.canAddProperty("@url", finalUrl))
                {
                    element.addProperty("@url", finalUrl);
                    ((PropertyCache)element).ClearPropertyCache("@url", true); // clean property cache since the element might have a different link		
                }
            }
            catch (VetoException) { /* Nothing */ }
		}

		/// <summary>
		/// Mirrors AddHyperlink: removes url from element and, for an element link, removes
		/// element's canonical URL from the target.
		/// </summary>
		public void RemoveHyperlink( Element element, string url )
		{
			InternalRemoveHyperlink( element, url );
			if ( IsElementUrl( url ) )
			{
				Element hyperlinkedEntity = GetElement( url );
				if ( hyperlinkedEntity != null )
				{
					string forward = CreateElementUrl( element );
					InternalRemoveHyperlink( hyperlinkedEntity, forward ); 
				}
			}
		}

		/// <summary>
		/// Only the first property whose value equals url exactly is changed, and it is set to null
		/// rather than deleted. The cache is cleared even if the change is vetoed; if nothing
		/// matches, nothing changes.
		/// </summary>
		private void InternalRemoveHyperlink( Element element, string url )
		{
			PropertyEnumeration urls = element.properties( "@url" );
			while ( urls.hasMoreElements() )
			{
				Property urlproperty = urls.next();				
				if ( url.Equals( urlproperty.getValue() ) )
				{
                    try
                    {
                        urlproperty.setValue((string)null);
                    }
                    catch (VetoException) { /* Nothing */ }
                    ((PropertyCache)element).ClearPropertyCache ("@url", true); // clean property cache since the element might have a different link
					return;
				}
			}
		}

		/// <summary>
		/// Element URLs are valid when they resolve to an element that is not deleted, and
		/// resolving may rewrite the stored property. Other URLs are lowercased, backslashes become
		/// slashes, and the result is parsed as a Uri: file and web schemes pass, and so does
		/// anything without ://. Example: docs\readme.txt becomes docs/readme.txt, fails parsing as
		/// relative and is accepted by isFileUrlEx. A null url is invalid.
		/// </summary>
		public bool ValidateHyperlink( string url, Elrevia.Together.OpenAPI3.Model.Elements.Property property )
		{
			bool result = false;
			if ( url != null )
			{
				if ( IsElementUrl( url ) )
				{
					Element element = GetElementAndFixUrl( url, property );
					result = element != null && !element.isDeleted();
				}
				else
				{
					try
					{
						url = NormalizeUrl( url );
						Uri uri = new Uri( url );
						if ( uri.Scheme == Uri.UriSchemeFile || IsValidHttpUriScheme( uri.Scheme ) || isFileUrlEx(url))
						{
							result = true;
						}
					}
					catch ( UriFormatException )
					{
						result = isFileUrlEx(url);
					}
				}
			}
			return result;
		}

		public Element GetElement( string elementUrl )
		{
			Element elm = null;
			if ( IsElementUrl( elementUrl ) )
			{
				string uin = internalizeReference( elementUrl );
				if ( uin != null )
				{
                    elm = ModelAccess.getInstance().findElement(uin);
				}
			}
			return elm;
		}

		/// <summary>
		/// Same lookup as GetElement, but when the element's current uin differs from the key taken
		/// from the URL, the property is rewritten with the canonical URL; a veto keeps the old
		/// value, and the owner's cache is cleared either way.
		/// </summary>
		private Element GetElementAndFixUrl( string elementUrl, Property urlproperty )
		{
			Element elm = null;
			if ( IsElementUrl( elementUrl ) )
			{
				string uin = internalizeReference( elementUrl );
				if ( uin != null )
				{
                    elm = ModelAccess.getInstance().findElement(uin);
					if ( elm != null )
					{
                        string sUin = elm.getUniqueName().getUin();
						if ( sUin != uin )
						{
                            try
                            {
                                urlproperty.setValue(CreateElementUrl(elm));
                            }
                            catch (VetoException) { }
							( ( PropertyCache )urlproperty.getElement() ).ClearPropertyCache( "@url", false ); // clean property cache since the element might have a different link
						}
					}
				}
			}
			return elm;
		}

		/// <summary>
		/// Checks run in order: element prefix, then web schemes, then file. Because IsFileUrl
		/// accepts any unparsable string without ://, a bare name such as notes.txt becomes a file
		/// item; null yields null.
		/// </summary>
		public IUrlItem CreateUrlItem( string url )
		{
			IUrlItem item = null;
			if ( IsElementUrl( url ) )
			{
				item = new ElementUrlItem( url, this );
			}
			else if ( IsHttpUrl( url ) )
			{
				item = new HttpUrlItem( url, this );
			}
			else if ( IsFileUrl( url ) )
			{
				item = new FileUrlItem( url, this );
			}
			return item;
		}

		public IUrlItem CreateUrlItem( string urlPart, UrlType type )
		{
			string url = null;

			IUrlItem item = null;

			if ( urlPart != null )
			{
				string scheme = @"(?<proto>\w+):(//|\\\\).*";
				Regex regEx = new Regex( scheme );
				Match match = regEx.Match( urlPart );
				if ( match.Success )
				{
					string proto = match.Result( "${proto}" ).ToLower();
					if ( Uri.UriSchemeFile == proto ||
						 IsValidHttpUriScheme( proto ) )
					{
						url = urlPart;
					}
				}
				else
				{
					switch ( type )
					{
						case UrlType.HTTP:
							url = HTTP_PROTOCOL + urlPart;
							break;
						case UrlType.FILE:
							try
							{
								Uri uri = new Uri( urlPart );
								// A string that parses to another scheme, such as mailto:x, leaves
								// url null.
								if ( uri.IsFile )
								{
									url = uri.ToString();
								}
							}
							catch ( Exception )
							{
								url = urlPart;
							}
							break;
						case UrlType.ELEMENT:
							url = ELEMENT_PROTOCOL + urlPart;
							break;
					}
				}
			}

			if ( url != null )
			{
				item = CreateUrlItem( url );
			}

			return item;
		}

		public IUrlItem CreateUrlItem( Element element )
		{
			return CreateUrlItem( externalizeReference( element ) );
		}

		private string CreateElementUrl( Element element )
		{
			return externalizeReference( element );
		}

		/// <summary>
		/// Compares the $name of the Project containing anchor with the project name parsed from
		/// the URL; an element URL not in model:project:: form gives a null name and so differs
		/// from any named project. Non-element URLs return false.
		/// </summary>
		public bool isHyperlinkToOtherProject(Entity anchor, string hyperlinkUrl)
		{
			bool result = false;
			if (IsElementUrl(hyperlinkUrl))
			{
				Entity project = ModelSearchHelper.FindParentByMetaclass(anchor, new string[] { "Project" });
				string anchorProject = project.getPropertyValue("$name");
				string hyperlinkProject = getProjectFromUrl(hyperlinkUrl);
				result = anchorProject != hyperlinkProject;
			}
			return result;
		}

		private bool IsElementUrl(string url)
		{
			return url != null && url.StartsWith(ELEMENT_PROTOCOL);
		}

		/// <summary>
		/// The lowercased copy is used only for classification; callers keep the original. A string
		/// Uri cannot parse falls back to isFileUrlEx.
		/// </summary>
		private bool IsFileUrl( string url )
		{
			bool result = false;
			if ( url != null )
			{
				try
				{
					url = NormalizeUrl( url );
					Uri uri = new Uri( url );
					result = uri.Scheme == Uri.UriSchemeFile;
				}
				catch ( Exception )
				{
					result = isFileUrlEx(url);
				}
			}
			return result;

		}

		internal static bool isFileUrlEx(string url)
		{
			return url.ToLower().StartsWith("file://") || url.IndexOf(URL_PROTOCOL_DELIMITER) == -1;
		}

		private bool IsHttpUrl( string url )
		{
			bool result = false;
			if ( url != null )
			{
				try
				{
					url = NormalizeUrl( url );
					Uri uri = new Uri( url );
					result = IsValidHttpUriScheme( uri.Scheme );
				}
				catch ( Exception )
				{
				}
			}
			return result;
		}

		private string NormalizeUrl( string url )
		{
			return url.ToLower().Replace( "\\", "/" );
		}

		/// <summary>
		/// All seven schemes here are classed as web links.
		/// </summary>
		private bool IsValidHttpUriScheme( string scheme )
		{
            return scheme == System.Uri.UriSchemeHttp ||
                   scheme == System.Uri.UriSchemeHttps ||
                   scheme == System.Uri.UriSchemeFtp ||
                   scheme == System.Uri.UriSchemeGopher ||
                   scheme == System.Uri.UriSchemeNews ||
                   scheme == System.Uri.UriSchemeNntp ||
                   scheme == System.Uri.UriSchemeMailto;
		}


		/// <summary>
		/// Compares exactly against links from GetHyperlinks, so only validated links are seen, and
		/// that validation may rewrite stored element URLs.
		/// </summary>
		private bool IsHyperlinkExists( Element element, string url )
		{
			bool result = false;
			string name = element.getUniqueName().getUin();
			IUrlItemEnumeration hyperlinks = GetHyperlinks(element);
			while ( hyperlinks.hasMoreElements() )
			{
				string cururl = hyperlinks.next().Url;
				if ( url.Equals( cururl ) )
				{
					result = true;
					break;
				}
			}
			return result;
		}

		

		/// <summary>
		/// Counts leading backslash-separated segments equal ignoring case, then adds ..\ for each
		/// remaining project segment. Example: C:\p\proj and C:\p\docs\a.txt share two segments and
		/// give ..\docs\a.txt. With no shared segment or a null projectPath the absolute path is
		/// returned unchanged.
		/// </summary>
		internal static string ToRelativePath( string projectPath, string absolutePath )
		{
			string result = absolutePath;
			if ( projectPath != null )
			{
				string[] projectpath = projectPath.Split( "\\".ToCharArray() );
				string[] abspath = absolutePath.Split( "\\".ToCharArray() );
				int index = 0;
				for ( ; index < projectpath.Length && index < abspath.Length && string.Compare( projectpath[ index ], abspath[ index ], true ) == 0; index++ )
				{
				}
				if ( index > 0 )
				{
					StringBuilder rel = new StringBuilder();
					for ( int i = 0; i < projectpath.Length - index; i++ )
					{
						rel.Append( "..\\" );
					}
					for ( int i = index; i < abspath.Length; i++ )
					{
						rel.Append( abspath[ i ] );
						if ( i != abspath.Length - 1 )
						{
							rel.Append( "\\" );
						}
					}
					result = rel.ToString();
				}
			}
			return result;
		}

		/// <summary>
		/// The item comes from the manager stored in HyperlinkManagerAccess, so one must have been
		/// registered first.
		/// </summary>
		internal static IUrlItem ToAbsoluteFileUrl( string projectPath, string relativePath )
		{
			string result;
			if ( System.IO.Path.IsPathRooted( relativePath ) ) //is an absolute path?
			{
				result = relativePath; //it was an absolute path
			}
			else
			{
				result = ToAbsolutePath( projectPath, relativePath );
			}
			return HyperlinkManagerAccess.HyperlinkManager.CreateUrlItem( result, UrlType.FILE );
		}

		/// <summary>
		/// Inverse of ToRelativePath: each leading .. drops one trailing segment of projectPath.
		/// Example: C:\p\proj with ..\docs\a.txt keeps C:\p\ and appends docs\a.txt. Null, blank or
		/// rooted input is returned as given.
		/// </summary>
		internal static string ToAbsolutePath( string projectPath, string relativePath )
		{
			string result = relativePath;
			if ( projectPath != null && relativePath != null && relativePath.Trim().Length > 0 && !System.IO.Path.IsPathRooted(relativePath))
			{
				string[] projectpath = projectPath.Split( "\\".ToCharArray() );
				string[] relpath = relativePath.Split( "\\".ToCharArray() );
				int index = 0;
				for (; index < relpath.Length && string.Compare("..", relpath[index], true) == 0; index++)
				{ 
				}
				StringBuilder abs = new StringBuilder();
				for ( int i = 0; i < projectpath.Length - index; i++ )
				{
					abs.Append( projectpath[ i ] );
					abs.Append( "\\" );
				}
				for ( int i = index; i < relpath.Length; i++ )
				{
					abs.Append( relpath[ i ] );
					if ( i != relpath.Length - 1 )
					{
						abs.Append( "\\" );
					}
				}
				result = abs.ToString();
			}
			return result;
		}

		/// <summary>
		/// Looks up the IDE project by the $name of the enclosing Project entity; null when no IDE
		/// project has that name.
		/// </summary>
		internal static string GetProjectPath( Entity entity )
		{
			Entity project = ModelSearchHelper.FindParentByMetaclass(entity, new string[] { "Project" });			
			IIdeProject ideproject = IdeCoreAccess.ProjectManager.SupportedGroup.GetProject(project.getPropertyValue("$name"));
			return ideproject == null ? null : ( ( PlatformProject )ideproject ).Folder;
		}
    
        /// <summary>
        /// Builds the canonical URL from the prefix, the element's domain, a slash, then
        /// $referencedUin when non-empty, otherwise the element's own uin; URLREGEX parses this
        /// form back.
        /// </summary>
        private string externalizeReference( Element element )
        {
			StringBuilder sb = new StringBuilder( ELEMENT_URL_PREFIX );
            sb.Append( element.getUniqueName().getDomain() );
			sb.Append( URL_PATH_DELIMITER );
            string uin = element.getPropertyValue( @"$referencedUin" );
			if ( uin != null && uin.Length > 0)
			{
				sb.Append( uin );
			}
			else
			{
				sb.Append( element.getUniqueName().getUin() );
			}
            return sb.ToString();
        }

		private string getProjectFromUrl( string url )
		{
			string project = null;
			if (url != null && url.StartsWith(URL_BEGIN))
			{
				try
				{
					Match m = URLREGEX.Match(url);
					if (m.Success && URL_ELEMENT_PROTOCOL.Equals(m.Result("${proto}")))
					{
						project = m.Result("${projectname}");
					}
				}
				catch (Exception)
				{ 
				}			
			}
			return project;
		}

        private string internalizeReference( string url )
        {
			string uin = url;

			if ( url == null || !url.StartsWith( URL_BEGIN ) )
            {
                return url;
            }

			try
			{
                Match m = URLREGEX.Match(url);
				if ( URL_ELEMENT_PROTOCOL.Equals( m.Result( "${proto}" ) ) )
				{
					String domain = m.Result("${projectname}");
					String unp = m.Result("${uin}");
                    String vid = m.Result("${view}");

                    if ( unp != null )
                    {
                        uin = UinHelper.getUin( UinHelper.getUid( unp ) );
                    }
				}
			}
			catch (Exception)
			{ 
			}
			return uin;
        }

		/// <summary>
		/// Joins $name values from the outermost ancestor below the Model element down to the
		/// element; a Reference takes its name from the entity it refers to. Example: C inside B
		/// inside A inside Model gives A.B.C. An unresolved URL gives an empty string.
		/// </summary>
		private string GetElementFQN( string elementUrl )
		{
			Element element = GetElement( elementUrl );
			Entity ent = element is Reference ? ( element as Reference ).getEntity() : element as Entity;
			StringBuilder fqn = new StringBuilder();
			if ( element != null )
			{
                fqn.Append(ent.getPropertyValue("$name"));

                for (Entity parent = element.getParent(); parent != null; parent = parent.getParent())
                {
                    if ("Model".Equals( ((Element)parent).getUniqueName().getMetaclass()))
                        break;

                    fqn.Insert(0, parent.getPropertyValue("$name") + ".");
                }
			}
			return fqn.ToString();
		}

        /// <summary>
        /// Removes every valid link of a non-Reference element, back-links included via
        /// RemoveHyperlink. The list was filled before the loop, so clearing properties does not
        /// change what is iterated.
        /// </summary>
        internal void DeleteAllHyperlinkFromElement(Element element)
        {
            if (element == null)
            {
                return;
            }

            if (element is Reference)
            {
                return;
            }
            IUrlItemEnumeration urls = GetHyperlinks(element);
            while (urls.hasMoreElements())
            {                
                string url = urls.next().Url;
                RemoveHyperlink(element, url);
            }

        }	
	}
}
