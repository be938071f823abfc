/*
 * XmlUrlResolver that resolves each relative URI against the base URI given to its constructor and
 * ignores the base URI passed by the caller.
 */
using System;
using System.Xml;

namespace Elrevia.Together.GenDoc.Xml
{
    public class CustomXmlResolver : XmlUrlResolver
    {
        private Uri baseUri;

        public CustomXmlResolver(Uri uriParam)
        {
            BaseURI = uriParam;
        }

        public override Uri ResolveUri(Uri baseUri, string relativeUri)
        {
            return base.ResolveUri(BaseURI, relativeUri);
        }

        private Uri BaseURI
        {
            get { return baseUri; }
            set { baseUri = value; }
        }
    }
}
