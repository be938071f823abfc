using System;
using System.IO;
using System.Drawing;
using System.Collections.Generic;

namespace Elrevia.Together.InternalAPI.Util
{
	/// <summary>
	/// This class is used for optimized workwith icons. 
	/// Work flow is the following: Some part of plugin that uses icons on 
	/// a very often basis could get image object using this class. 
	/// Finaly deleting this object should be done by unregistring the 
	/// previously registered one. This procedure helps us to have 
	/// only one image object per icon file. Also this helps us to load image only once
	/// and to dipose it on (in fact this helps us  to unblock the icon file on)
	/// the disc.
	/// </summary>
	public class ImageCache
	{
		/// <summary>
		///  Original image data. This class is used for storing one image per file
		/// identified by string path.
		/// </summary>
		private class ImageData :ImageHolder
		{
			/// <summary>
			/// Creates image data.
			/// </summary>
			/// <param name="imagePath">Path to image. Apparently this cannot be null.</param>
			public ImageData(string imagePath)
			{
				myPath = imagePath;
				updateImage();
			}

			///<inheritdoc/>
			public Image Image
			{
				get
				{
					updateImage();
					return myImage;
				}
			}

			/// <summary>
			/// Original image object. This depends on the file timestamp.
			/// </summary>
			Image myImage;

			/// <summary>
			/// Last modification timestamp.
			/// </summary>
			public long TimeStamp
			{
				get
				{
					return myTimeStamp;
				}
			}
			/// <summary>
			/// Last modification timestamp.
			/// </summary>
			private long myTimeStamp;



			/// <summary>
			/// Returns the path to the image file.
			/// </summary>
			public string Path
			{
				get
				{
					return myPath;
				}
			}
			/// <summary>
			/// Path to original image.
			/// </summary>
			private string myPath;

			/// <summary>
			/// Reloads the image when the file has been modified.
			/// </summary>
			private void updateImage()
			{
				// When the file is missing or unreadable, the last image loaded stays in place.
				if (myPath != null && File.Exists(myPath))
				{
					long newTS = File.GetLastWriteTime(myPath).Ticks;
					if (myTimeStamp != newTS)
					{
						// A replaced image is dropped without Dispose. Holders that keep the old
						// Image see stale data.
						myImage = readImageAndCache();
						myTimeStamp = newTS;
					}
				}
			}
			/// <summary>
			/// Returns valid singleton image or null on Exception.
			/// </summary>
			private Image readImageAndCache()
			{
				Image origImage = null;
				try
				{
					using (Stream stream = File.OpenRead(myPath))
					{
						// The file is read into memory and closed before decoding, so the file
						// stays unlocked. The MemoryStream is not disposed because
						// Image.FromStream needs its stream for the life of the image.
						byte[] buffer = new byte[stream.Length];
						// One Read is assumed to fill the buffer.
						stream.Read(buffer, 0, buffer.Length);
						MemoryStream mstream = new MemoryStream(buffer, false);
						origImage = Image.FromStream(mstream);
					}
				}
				catch
				{
				}
				return origImage;
			}

			/// <summary>
			/// The number of registerd users to the image.
			/// </summary>
			/// <returns>The number of registerd users to the image.</returns>
			public int plusUser()
			{
				return ++myUserCount;
			}

			/// <summary>
			/// The number of registerd users to the image.
			/// </summary>
			/// <returns>The number of registerd users to the image.</returns>
			public int minusUser()
			{				
				return --myUserCount;
			}

			/// <summary>
			/// The number of registerd users to the image.
			/// </summary>
			public int UserCount
			{
				get
				{
					return myUserCount;
				}
			}

			/// <summary>
			/// The number of registerd users to the image.
			/// </summary>
			private int myUserCount;

			
		} //class ImageData

		/// <summary>
		/// The one and only image cache in the workspace
		/// </summary>
		public static ImageCache Instance
		{
			get
			{
				//not thread safe
				if (ourInstance == null)
				{
					ourInstance = new ImageCache();
				}
				return ourInstance;
			}
		}
		/// <summary>
		/// The cache of images.
		/// </summary>
		private  static Dictionary<string, ImageData> ourCache = new Dictionary<string, ImageData>( );

		/// <summary>
		/// Singleton instance of ImageCache
		/// </summary>
		private  static ImageCache ourInstance;

		/// <summary>
		/// Singleton.
		/// </summary>
		private ImageCache()
		{
		}
		/// <summary>
		/// This is the main interface functtions.Client can reqest image data from outside 
		/// the class.
		/// </summary>
		/// <param name="imagePath">Should not be null. 
		/// If the path is not found than , null is returned.</param>
		/// <returns> Image from the data. Null if path is not valid image path.</returns>
		public ImageHolder registerImageUser(string imagePath)
		{
			// An entry is created and cached on first use, so the count starts at 0 and becomes 1
			// here.
			ImageData imageData = ImageCache.Instance.getImageData( imagePath);
			if ( imageData != null)
			{
				imageData.plusUser();
			}
			return imageData;
		}
		/// <summary>
		/// Releases a previously registered image user. The image is removed from the cache
		/// when it has no more users.
		/// </summary>
		/// <param name="imagePath">Path of the image.</param>
		public void unregisterImageUser(string imagePath)
		{
			// Unregistering a path that was never registered loads the file and caches an entry
			// with 0 users that stays in the cache. The image is not disposed on removal.
			ImageData imageData = ImageCache.Instance.getImageData( imagePath);
			if ( imageData != null)
			{
				imageData.minusUser();
				if (imageData.UserCount == 0)
				{
					ourCache.Remove(imagePath);
				}
			}

		}
		/// <summary>
		/// Has side effects on ourCace.
		/// </summary>
		private ImageData getImageData(string imagePath)
		{
			ImageData imageData = null;
			if ( imagePath != null)
			{
				ourCache.TryGetValue(imagePath,  out imageData);
				if ( imageData == null)
				{
					imageData = new ImageData( imagePath);
					// Only images that load are cached, so failing paths are tried again on every
					// call.
					if ( imageData.Image != null)
					{
						ourCache.Add( imagePath, imageData);
					}
					else
					{
						imageData = null;
					}

				}
			}

			return imageData;
		}

	}
}
