/*
 * Resolves a home directory from the SAPIENT_HOME variable or the running assembly's location, and
 * loads types by name through Type.GetType.
 */
using System;
using System.IO;
using System.Reflection;

namespace com.elrevia.sapient.util
{
	public class PluginLoader
	{
		public static string BootPath
		{
			get
			{
				string sapientHome = System.Environment.GetEnvironmentVariable("SAPIENT_HOME");
				if (sapientHome != null && !sapientHome.Equals(""))
				{
					return sapientHome;
				}
				else
				{
					sapientHome = Assembly.GetExecutingAssembly().Location;
					if (sapientHome == null)
					{
						return ".";
					}
					else
					{
						// Without the variable, the path climbs three directories above the folder
						// holding the assembly; a location with no separator is returned whole.
						int dispacherPos = sapientHome.LastIndexOf(Path.DirectorySeparatorChar);					
						if (dispacherPos >= 0)
							return sapientHome.Substring(0, dispacherPos) + @"\..\..\..";
						else
							return sapientHome;
					}
				}
			}
		}

		private PluginLoader[] imports;

		public PluginLoader[] Imports
		{
			set
			{
				this.imports = value;
			}
		}
	
		public PluginLoader(Uri url, PluginLoader[] imports) : base()
		{
			this.imports = imports;
		}

		protected internal Type loadClass(string className, bool resolve)
		{ 
			// resolve is ignored; a name not found without assembly qualification gives null.
			return System.Type.GetType(className);
		}

		public Type loadClass(string className)
		{ 
			return loadClass(className, true);
		}
	}
}
