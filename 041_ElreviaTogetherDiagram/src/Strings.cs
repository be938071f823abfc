using System.Resources;
using System.Globalization;

namespace Elrevia.Together.Diagram
{
   /// <summary>
   /// Resource string identifiers.
   /// </summary>
   [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
   [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
   internal class Strings
   {
      private static global::System.Resources.ResourceManager resourceMan;

      private static global::System.Globalization.CultureInfo resourceCulture;

      internal Strings()
      {
      }

      [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
      internal static global::System.Resources.ResourceManager ResourceManager
      {
         get
         {
            // The manager is created lazily on first use; two threads may both create one, and the
            // last assignment wins.
            if (object.ReferenceEquals(resourceMan, null))
            {
               global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Elrevia.Together.Diagram.Strings", typeof(Strings).Assembly);
               resourceMan = temp;
            }
            return resourceMan;
         }
      }

      [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
      internal static global::System.Globalization.CultureInfo Culture
      {
         get
         {
            // A null culture makes lookups use the current UI culture.
            return resourceCulture;
         }
         set
         {
            resourceCulture = value;
         }
      }

      /// <summary>
      ///   Looks up a localized string similar to Unable to generate preview image: Invalid argument detected!.
      /// </summary>
      internal static string SaveToImageDialog_ErrorOnPreviewI
      {
         get
         {
            return ResourceManager.GetString("SaveToImageDialog_ErrorOnPreviewI", resourceCulture);
         }
      }

      /// <summary>
      ///   Looks up a localized string similar to Unable to generate preview image: Drawing graphics could not be retrieved!.
      /// </summary>
      internal static string SaveToImageDialog_ErrorOnPreviewR
      {
         get
         {
            return ResourceManager.GetString("SaveToImageDialog_ErrorOnPreviewR", resourceCulture);
         }
      }

      /// <summary>
      ///   Looks up a localized string similar to Unable to save the file.
      /// </summary>
      internal static string SaveToImageDialog_ErrorOnSaving
      {
         get
         {
            return ResourceManager.GetString("SaveToImageDialog_ErrorOnSaving", resourceCulture);
         }
      }

      /// <summary>
      ///   Looks up a localized string similar to Bitmap file (*.bmp)|*.bmp.
      /// </summary>
      internal static string SaveToImageDialog_Filter_BMP
      {
         get
         {
            return ResourceManager.GetString("SaveToImageDialog_Filter_BMP", resourceCulture);
         }
      }

      /// <summary>
      ///   Looks up a localized string similar to Enhanced metafile (*.emf)|*.emf.
      /// </summary>
      internal static string SaveToImageDialog_Filter_EMF
      {
         get
         {
            return ResourceManager.GetString("SaveToImageDialog_Filter_EMF", resourceCulture);
         }
      }

      /// <summary>
      ///   Looks up a localized string similar to Graphics Interchange Format (*.gif)|*.gif.
      /// </summary>
      internal static string SaveToImageDialog_Filter_GIF
      {
         get
         {
            return ResourceManager.GetString("SaveToImageDialog_Filter_GIF", resourceCulture);
         }
      }

      /// <summary>
      ///   Looks up a localized string similar to Joint Photographic Experts Group file (*.jpg)|*.jpg.
      /// </summary>
      internal static string SaveToImageDialog_Filter_JPG
      {
         get
         {
            return ResourceManager.GetString("SaveToImageDialog_Filter_JPG", resourceCulture);
         }
      }

      /// <summary>
      ///   Looks up a localized string similar to Portable Network Graphic (*.png)|*.png.
      /// </summary>
      internal static string SaveToImageDialog_Filter_PNG
      {
         get
         {
            return ResourceManager.GetString("SaveToImageDialog_Filter_PNG", resourceCulture);
         }
      }

      /// <summary>
      ///   Looks up a localized string similar to Tag Image File Format (*.tiff)|*.tiff.
      /// </summary>
      internal static string SaveToImageDialog_Filter_TIFF
      {
         get
         {
            return ResourceManager.GetString("SaveToImageDialog_Filter_TIFF", resourceCulture);
         }
      }

      /// <summary>
      ///   Looks up a localized string similar to Windows Meta File (*.wmf)|*.wmf.
      /// </summary>
      internal static string SaveToImageDialog_Filter_WMF
      {
         get
         {
            return ResourceManager.GetString("SaveToImageDialog_Filter_WMF", resourceCulture);
         }
      }

      /// <summary>
      ///   Looks up a localized string similar to Do you wish to save the shown part of the diagram as image?.
      /// </summary>
      internal static string SaveToImageDialog_saveImage
      {
         get
         {
            return ResourceManager.GetString("SaveToImageDialog_saveImage", resourceCulture);
         }
      }

      /// <summary>
      ///   Looks up a localized string similar to Zoom 100%.
      /// </summary>
      internal static string SaveToImageDialog_zoom1
      {
         get
         {
            return ResourceManager.GetString("SaveToImageDialog_zoom1", resourceCulture);
         }
      }

      /// <summary>
      ///   Looks up a localized string similar to Zoom to fit window.
      /// </summary>
      internal static string SaveToImageDialog_zoom2
      {
         get
         {
            return ResourceManager.GetString("SaveToImageDialog_zoom2", resourceCulture);
         }
      }

      /// <summary>
      ///   Looks up a localized string similar to Zoom 100%.
      /// </summary>
      internal static string TgPrintPreviewDialog_zoom1
      {
         get
         {
            return ResourceManager.GetString("TgPrintPreviewDialog_zoom1", resourceCulture);
         }
      }

      /// <summary>
      ///   Looks up a localized string similar to Zoom to fit window.
      /// </summary>
      internal static string TgPrintPreviewDialog_zoom2
      {
         get
         {
            return ResourceManager.GetString("TgPrintPreviewDialog_zoom2", resourceCulture);
         }
      }

      /// <summary>
      ///   Looks up a localized string similar to Save as image.
      /// </summary>
      internal static string SaveToImageDialog_Title
      {
         get
         {
            return ResourceManager.GetString("SaveToImageDialog_Title", resourceCulture);
         }
      }

      /// <summary>
      ///   Looks up a localized string similar to Save diagram image.
      /// </summary>
      internal static string SaveToImageDialog_TitleD
      {
         get
         {
            return ResourceManager.GetString("SaveToImageDialog_TitleD", resourceCulture);
         }
      }

      /// <summary>
      ///   Looks up a localized string similar to Scale.
      /// </summary>
      internal static string SaveToImageDialog_AScale
      {
         get
         {
            return ResourceManager.GetString("SaveToImageDialog_AScale", resourceCulture);
         }
      }

      /// <summary>
      ///   Looks up a localized string similar to Automatic scale.
      /// </summary>
      internal static string SaveToImageDialog_AutoScale
      {
         get
         {
            return ResourceManager.GetString("SaveToImageDialog_AutoScale", resourceCulture);
         }
      }
   }
}
