/*
 * Gives static access to the pattern module's embedded images, localized strings, metaclass
 * display names and pattern license check. Strings come from the caller's resource provider, and
 * the formatted overloads fill the looked-up text with String.Format. Metaclass names are cached
 * in a static table after the first lookup, and the license list is fetched once and reused.
 */
#region System Usings

using System;
using System.Collections;
using System.IO;
using System.Reflection;

#endregion

#region Elrevia Usings

using Elrevia.Together.DesignPatterns.MetaInfo;
using Elrevia.Together.InternalAPI.License;
using Elrevia.Together.OpenAPI3.Resources;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;

#endregion

#region MS Visual Studio Usings

using Image = System.Drawing.Image;

#endregion

namespace Elrevia.Together.DesignPatterns
{
	internal class DPResources
	{
		internal static Image GetImage(string key)
		{
			Assembly me = Assembly.GetAssembly(typeof(DPResources));
			string[] all = me.GetManifestResourceNames();
			foreach (string name in all)
			{
				// Matches by suffix, so key "open.png" finds a resource named
				// "Some.Namespace.open.png"; the first match in manifest order wins.
				if(name.EndsWith("." + key))
				{
					Stream st = me.GetManifestResourceStream(name);
					if(st != null)
					{
						// The stream is left open; Image.FromStream requires the stream to stay
						// open for the lifetime of the returned image.
						return Image.FromStream(st);
					}
				}
			}
			// No match yields a blank 16 by 16 bitmap instead of null.
			return new System.Drawing.Bitmap(16, 16);
		}

        internal static string getMetaclassDisplayName(string meta)
        {
            // A cached name is returned at once, including a fallback, so each unknown metaclass
            // is looked up and traced at most once.
            if (metaNames.ContainsKey(meta)) 
            {
                return metaNames[meta] as string;
            }
            string res = ResManager.GetStringResource("MetaclassName", meta);
            if (res != null && res.Length > 0)
            {
                metaNames[meta] = res;
                return res;
            }

            // With no resource text, the metaclass identifier itself is used as its display name
            // and cached.
            res = meta;
            if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING) 
            {
                string v = MetaInfoConstants.MetaclassValues[meta] as string;
                if (v != null) 
                {
                    Tracer.Trace(Tracer.WARNING, "Not found display name for metaclass: RegistrationClass." + v + "=" + meta);
                }
                else 
                {
                    Tracer.Trace(Tracer.WARNING, "Not found display name for metaclass: " + meta);
                }
            }

            metaNames[meta] = res;
            return res;
        }

        internal static string getPropertyDisplayName(string meta, string prop)
        {
            return prop;   
        }

        private static IResProvider provider = ResManager.CallerResourceProvider();

		private DPResources() 
		{
		}

        private const string ERROR_KEY = "Error loading resource";

        private static string test = "";

		private static string getResource(string key)
		{
			string val = provider.GetString(key);
			// A lookup that returns this marker is reported with the key appended, for example
			// "Error loading resource:$foo", so the failing key is visible.
			if (ERROR_KEY.Equals(val)) 
			{
                return val + ":" + key;
			}
			return test + val;
		}

        internal static string GetString(string key)
        {
            return getResource(key);
        }

		internal static string GetString(string key, string p)
		{
			return test + String.Format(getResource(key), p);
		}

		internal static string GetString(string key, string p1, string p2)
		{
			return test + String.Format(getResource(key), p1, p2);
		}

		internal static string GetString(string key, string p1, string p2, string p3)
		{
			return test + String.Format(getResource(key), p1, p2, p3);
		}

        internal static string GetString(string key, string p1, string p2, string p3, string p4)
        {
            return test + String.Format(getResource(key), p1, p2, p3, p4);
        }

        internal static string GetString(string key, params object[] args)
        {
            return test + String.Format(getResource(key), args);
        }

        private static Hashtable metaNames = new Hashtable();

        private static bool isLicenseInited = false;

        private static string license;

        /// <summary>
        /// Loads the licensed pattern list on the first call only, so a null list stays null and
        /// denies every pattern for the rest of the process. A value of "*" grants all patterns;
        /// otherwise upid followed by ";" must occur in the list, so "A;B;" admits "B".
        /// </summary>
        internal static bool CheckLicense(String upid) 
        {
            if (!isLicenseInited) 
            {
                license = LicenseManagerAccess.LicenseManager.GetPatternList();
                isLicenseInited = true;
            }
            if (license == null) 
            {
                return false;
            }
            if (license.Equals("*")) 
            {
                return true;
            }
            return license.IndexOf(upid + ";") >= 0;
        }
	}
}
