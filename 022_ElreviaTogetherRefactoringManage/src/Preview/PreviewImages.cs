using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Elrevia.Together.Refactoring.Manager.Preview
{
    /// <summary>
    /// The icons of the preview tree's nodes, loaded once from "&lt;assembly&gt;.images.&lt;file&gt;".
    /// </summary>
    internal class PreviewImages
    {
        private static PreviewImages instance;

        private ImageList images = new ImageList();
        private Image previewFile;
        private int previewRootIndex;
        private int previewFileIndex;
        private int previewUsageIndex;
        private int previewWarningIndex;
        private int previewInfoIndex;
        private int previewErrorIndex;

        private PreviewImages()
        {
            previewRootIndex = load("PreviewRoot.ico");
            previewFileIndex = load("PreviewFile.ico");
            previewUsageIndex = load("PreviewUsage.ico");
            previewWarningIndex = load("PreviewWarning.ico");
            previewInfoIndex = load("PreviewInfo.ico");
            previewErrorIndex = load("PreviewError.ico");
            previewFile = previewFileIndex >= 0 ? images.Images[previewFileIndex] : null;
        }

        /// <summary>
        /// The index of the loaded icon, or -1 when there is no such resource.
        /// </summary>
        private int load(string name)
        {
            Assembly asm = GetType().Assembly;
            Stream stream = asm.GetManifestResourceStream(asm.GetName().Name + ".images." + name);
            if (stream == null)
                return -1;
            images.Images.Add(Image.FromStream(stream));
            return images.Images.Count - 1;
        }

        public static PreviewImages Instance
        {
            get
            {
                if (instance == null)
                    instance = new PreviewImages();
                return instance;
            }
        }

        public ImageList Images { get { return images; } }
        public Image PreviewFile { get { return previewFile; } }
        public int PreviewRootIndex { get { return previewRootIndex; } }
        public int PreviewFileIndex { get { return previewFileIndex; } }
        public int PreviewUsageIndex { get { return previewUsageIndex; } }
        public int PreviewWarningIndex { get { return previewWarningIndex; } }
        public int PreviewInfoIndex { get { return previewInfoIndex; } }
        public int PreviewErrorIndex { get { return previewErrorIndex; } }
    }
}
