/*
 * Looks up text from a named resource set in an assembly, trying the current UI culture first and
 * then the resource manager's default lookup. When no text is found, a key such as "title" comes
 * back as "!title!". If the constructor's catch runs, the manager stays null and every lookup
 * returns that marker form.
 */
using System;
using System.Resources;
using System.Reflection;
namespace com.elrevia.sapient.util
{
	
	public class PropertyLoader
	{
		private System.Resources.ResourceManager resourceManager;
		
		public PropertyLoader(System.Reflection.Assembly assembly, System.String bundleName)
		{
			try
			{
				resourceManager = new System.Resources.ResourceManager(bundleName, assembly);
			}
			catch (System.Resources.MissingManifestResourceException mire)
			{
				System.Console.Error.WriteLine(mire.ToString());
			}
		}
		
		/// <summary>
		/// Uses the assembly of the container's runtime type, so a null container throws before any
		/// resource manager exists.
		/// </summary>
		public PropertyLoader(System.Object container, System.String bundleName):this(container.GetType().Assembly, bundleName)
		{
		}
		
		public System.String getString(System.String key)
		{
			if (resourceManager != null)
			{
				try
				{
					System.String s = resourceManager.GetString(key, System.Globalization.CultureInfo.CurrentUICulture);
					if (s == null)
						s = resourceManager.GetString(key);
					if (s != null)
						return s;
				}
				catch (System.Resources.MissingManifestResourceException mire)
				{
					System.Console.Error.WriteLine(mire.ToString());
				}
			}
			// A char plus a string concatenates as text, so key "title" gives "!title!".
			return '!' + key + '!';
		}
		
		public System.String getString(System.String key, System.String argument)
		{
			if (resourceManager != null)
			{
				try
				{
					System.String s = resourceManager.GetString(key, System.Globalization.CultureInfo.CurrentUICulture);
					if (s == null)
						s = resourceManager.GetString(key);
					// The resource text is a format pattern whose {0} takes the argument, e.g.
					// "Open {0}" with "x" gives "Open x"; a missing key returns the marker without
					// the argument.
					if (s != null)
						return System.String.Format(s, new System.Object[] { argument });
				}
				catch (System.Resources.MissingManifestResourceException mire)
				{
					System.Console.Error.WriteLine(mire.ToString());
				}
			}
			return '!' + key + '!';
		}
	}
}
