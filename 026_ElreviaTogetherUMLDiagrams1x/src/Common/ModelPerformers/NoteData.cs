using System;

using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers
{
    /// <summary>
    /// Provides diagram's kind identification Note
    /// </summary>
    public class NoteData : NodeMetaData
    {
        /// <summary>
        /// A note may start a note link only to another note, and an image link to an image point
        /// or node.
        /// </summary>
        public NoteData() : base("Note")
        {
            addOutgoing("Note Link", new String[] { "Note" });
            addOutgoing("Image Link", new String[] { "Image Point", "Image Node" });
        }
    }

    /// <summary>
    /// Provides diagram's kind identification for NoteLink
    /// </summary>
    public class NoteLinkData : LinkMetaData
    {
        public NoteLinkData() : base("Note Link")
        {
        }
    }

    /// <summary>
    /// Provides diagram's kind identification for ImageNode
    /// </summary>
    public class ImageNodeData : NodeMetaData
    {
        /// <summary>
        /// An image node owns image points and may link out like a note does.
        /// </summary>
        public ImageNodeData() : base("Image Node")
        {
            addChild("Image Point");
            addOutgoing("Note Link", new String[] { "Note" });
            addOutgoing("Image Link", new String[] { "Image Point", "Image Node" });
        }
    }

    /// <summary>
    /// Provides diagram's kind identification for ImageLink
    /// </summary>
    public class ImageLinkData : LinkMetaData
    {
        public ImageLinkData() : base("Image Link")
        {
        }
    }

    /// <summary>
    /// Provides diagram's kind identification for ImagePoint
    /// </summary>
    public class ImagePointData : NodeMetaData
    {
        public ImagePointData() : base("Image Point")
        {
        }
    }

    /// <summary>
    /// Provides diagram's kind identification for TypeLink
    /// </summary>
    internal class TypeLinkData : LinkMetaData
    {
        /// <summary>
        /// Uses the three-argument base constructor, which the other kinds here don't; the meaning
        /// of the true flag is set by LinkMetaData.
        /// </summary>
        public TypeLinkData() : base("TypeLink", true, "TypeLink")
        {
        }
    }
}
