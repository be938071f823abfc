/*
 * Keeps one shared, reference-counted image per file path in a static dictionary behind a lazily
 * created singleton. registerImageUser looks up or loads an entry and raises its user count, and
 * unregisterImageUser lowers the count and drops the path from the dictionary at zero. An entry is
 * cached only when its file decodes to an image, so a missing or unreadable path gives null and is
 * tried again on the next call.
 */
using System.Drawing;
using System.IO;

namespace Elrevia.Together.DrawingSurface.Util
{
	public class ImageCache
	{
		private class ImageData : ImageHolder
		{
			private Image myImage;
			private long myTimeStamp;
			private string myPath;
			private int myUserCount;

			public ImageData(string imagePath)
			{
				myPath = imagePath;
				updateImage();
			}

			public Image Image
			{
				get
				{
					updateImage();
					return myImage;
				}
			}

			public long TimeStamp
			{
				get { return myTimeStamp; }
			}

			public string Path
			{
				get { return myPath; }
			}

			/// <summary>
			/// Reloads only when the file exists and its write-time ticks differ from the stored
			/// ones. myTimeStamp starts at 0, so the constructor's call loads the file. If the file
			/// vanishes, the last image is kept. A failed decode stores null with the new time, so
			/// it is not retried until the file changes again.
			/// </summary>
			private void updateImage()
			{
				if(myPath != null && File.Exists(myPath))
				{
					long time = File.GetLastWriteTime(myPath).Ticks;
					if(myTimeStamp != time)
					{
						myImage = readImageAndCache();
						myTimeStamp = time;
					}
				}
			}

			private Image readImageAndCache()
			{
				Image res = null;
				try
				{
					// The file is copied into memory so its handle closes when using ends. The
					// memory stream stays open because an Image made by FromStream keeps reading
					// from its stream. Any exception gives null.
					using (Stream imageFile = File.OpenRead(myPath))
					{
						byte[] buf = new byte[imageFile.Length];
						imageFile.Read(buf, 0, buf.Length);

						MemoryStream imageStream = new MemoryStream(buf, false);
						res = Image.FromStream(imageStream);
					}
				}
				catch
				{
				}
				return res;
			}

			public int plusUser()
			{
				return ++myUserCount;
			}

			public int minusUser()
			{
				return --myUserCount;
			}

			public int UserCount
			{
				get { return myUserCount; }
			}
		}

		private static ImageCache ourInstance;
		public static ImageCache Instance { get { if (ourInstance == null) { ourInstance = new ImageCache(); } return ourInstance; } }
		private static System.Collections.Generic.Dictionary<string,ImageData> ourCache = new System.Collections.Generic.Dictionary<string,ImageData>();

		private ImageCache()
		{
		}

		public ImageHolder registerImageUser(string imagePath)
		{
			ImageData res = getImageData(imagePath);
			if(res != null)
			{
				res.plusUser();
			}
			return res;
		}

		public void unregisterImageUser(string imagePath)
		{
			ImageData image = getImageData(imagePath);
			if (image != null)
			{
				image.minusUser();
				if(image.UserCount == 0)
				{
					ourCache.Remove(imagePath);
				}
			}
		}

		private ImageData getImageData(string imagePath)
		{
			ImageData res = null;
			if(imagePath != null)
			{
				ourCache.TryGetValue(imagePath, out res);
				if(res == null)
				{
					res = new ImageData(imagePath);
					if (res.Image != null)
					{
						ourCache.Add(imagePath, res);
					}
					else
					{
						res = null;
					}
				}
			}
			return res;
		}
	}
}
