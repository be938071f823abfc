/*
 * Builds, on first use, one shared ImageList of class-tree icons keyed by element-kind name.
 * Instance creates the single ImageCache lazily. The ImageList property, when first read, loads
 * the bitmap named in each mappink pair from the caller's resource provider and adds it under the
 * kind's ToString text, skipping names for which no bitmap is returned. Last it appends a 1x1
 * "separator" image.
 */
using Elrevia.SCI;
using System;
using System.Windows.Forms;
using System.Drawing;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;

namespace ClassBrowser.impl.view
{
    /// <summary>
    /// singleton which caches images required for icons in class tree.
    /// </summary>

    internal sealed class ImageCache
    {
        private System.Windows.Forms.ImageList imageList;

        public System.Windows.Forms.ImageList ImageList {
            get {
                if (imageList == null) {
                    imageList = new ImageList();
                    initImageList(imageList);
                }
                return imageList;
            }
        }

        /// <summary>
        /// Several kinds share one bitmap name: OPERATION, FUNCTION, CONSTRUCTOR and DESTRUCTOR all
        /// use tran_operation16. Each of them still gets its own key.
        /// </summary>
        private void initImageList(System.Windows.Forms.ImageList imageList)
        {
            Array.ForEach(mappink,
                t => {
                    Image bmp = ResManager.CallerResourceProvider().GetBitmap(t[1]);
                    if (bmp != null) {
                        imageList.Images.Add(t[0], bmp);
                    }
                 }
            );
            // At least one bitmap must have loaded, because the separator is scaled down from the
            // image at index 0.
            Image img = new Bitmap(this.imageList.Images[0], 1, 1);
            this.imageList.Images.Add("separator", img);
        }

        public static ImageCache Instance
        {
            get
            {
                if (ourInstance == null)
                {
                    ourInstance = new ImageCache();
                }
                return ourInstance;
            }
        }

        /// <summary>
        /// Private, so Instance is the only way to obtain the cache.
        /// </summary>
        private ImageCache()
        {
        }

        private static string [] tuple(string a, string b) {
            return new string [] {a, b};
        }

        /// <summary>
        /// Each entry is a two-element array: [0] is the image key and [1] is the resource bitmap
        /// name.
        /// </summary>
        static string[] []  mappink={
            tuple(SciElementKind.CLASS.ToString(),"tran_class16"),
            tuple(SciElementKind.INTERFACE.ToString(),"tran_interface16"),
            tuple(SciElementKind.STRUCT.ToString(),"tran_struct16"),
            tuple(SciElementKind.UNION.ToString(),"tran_union16"),
            tuple(SciElementKind.NAMESPACE.ToString(),"tran_package16"),
            tuple(SciElementKind.ENUM.ToString(),"tran_enum16"),
            tuple(SciElementKind.DELEGATE.ToString(),"tran_delegate16"),
            tuple(SciElementKind.OPERATION.ToString(),"tran_operation16"),
            tuple(SciElementKind.FUNCTION.ToString(),"tran_operation16"),
            tuple(SciElementKind.INDEXER.ToString(),"tran_indexer16"),
            tuple(SciElementKind.CONSTRUCTOR.ToString(),"tran_operation16"),
            tuple(SciElementKind.DESTRUCTOR.ToString(),"tran_operation16"),
            tuple(SciElementKind.EVENT.ToString(),"tran_event16"),
            tuple(SciElementKind.ATTRIBUTE.ToString(),"tran_attribute16"),
            tuple(SciElementKind.PROPERTY.ToString(),"tran_property16")
        };

        private static ImageCache ourInstance = null;
    }
}
