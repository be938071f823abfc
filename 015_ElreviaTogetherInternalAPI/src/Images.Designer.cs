using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace Elrevia.Together.InternalAPI
{
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[DebuggerNonUserCode]
	internal class Images
	{
		private static ResourceManager resourceMan;
		private static CultureInfo resourceCulture;

		internal Images()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					ResourceManager manager = new ResourceManager("Elrevia.Together.InternalAPI.Images", typeof(Images).Assembly);
					resourceMan = manager;
				}
				return resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get { return resourceCulture; }
			set { resourceCulture = value; }
		}

		internal static Bitmap Image1
		{
			get
			{
				object obj = ResourceManager.GetObject("Image1", resourceCulture);
				return (Bitmap) obj;
			}
		}

		internal static Bitmap manda
		{
			get
			{
				object obj = ResourceManager.GetObject("manda", resourceCulture);
				return (Bitmap) obj;
			}
		}
	}
}
