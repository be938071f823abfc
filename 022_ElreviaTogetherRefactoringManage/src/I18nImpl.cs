using System;
using System.Reflection;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.Refactoring.Manager
{
	/// <summary>Lookup language resources in assemblies</summary>
	public class I18nImpl : com.elrevia.refactoring.service.I18n
	{
		internal static void init()
		{
			I18nImpl ins = new I18nImpl();
			
			com.elrevia.refactoring.service.I18n.setInstance(ins);
		}

		/// <summary>Retrieve string resource from specific embedded assembly</summary>
		protected string loadString(Assembly assembly, String key)
		{
			// Looks up the key in the resources of the given assembly rather than this one.
			IResProvider manager = Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.AssemblyResourceProvider(assembly);
			return manager.GetString(key);
		}

		/// <summary>Retrieve formatted string resource from specific embedded assembly</summary>
		protected string loadString(Assembly assembly, String key, params object[] args)
		{
			// If formatting fails, for example on too few args or a bad placeholder, the
			// unformatted text is returned instead of throwing.
			String format = this.loadString(assembly, key);
			try
			{
				return String.Format(format, args);
			}
			catch
			{
				return format;
			}
		}

		/// <summary>
		/// Retrieve character resource from specific embedded assembly
		/// </summary>
		protected char loadChar(Assembly assembly, String key, char defaultChar)
		{
			String chstr = this.loadString(assembly, key);
			// A missing or empty string gives the default; otherwise only the first character is
			// used, so "abc" gives 'a'.
			if(chstr == null || chstr.Length == 0)
				return defaultChar;
			else
				return chstr[0];
		}

		/// <summary>
		/// Retrieve string resource from calling assembly
		/// </summary>
		public override string loadString(String key)
		{
			// GetCallingAssembly is the assembly that called this public overload, so each
			// caller's own resources are searched; calls through another helper method would
			// resolve to that helper's assembly.
			return this.loadString(
				Assembly.GetCallingAssembly(), 
				key);
		}

		/// <summary>
		/// Retrieve formatted string resource from calling assembly
		/// </summary>
		public override string loadString(String key, params object[] args)
		{
			return this.loadString(
				Assembly.GetCallingAssembly(), 
				key, 
				args);
		}

		/// <summary>
		/// Retrieve formatted string resource from calling assembly
		/// </summary>
		public override string loadString(String key, object arg)
		{
			return this.loadString(
				Assembly.GetCallingAssembly(), 
				key, 
				new object[] { arg });
		}

		/// <summary>
		/// Retrieve formatted string resource from calling assembly
		/// </summary>
		public override string loadString(String key, object arg1, object arg2)
		{
			return this.loadString(
				Assembly.GetCallingAssembly(), 
				key, 
				new object[] { arg1, arg2 });
		}

		/// <summary>
		/// Retrieve formatted string resource from calling assembly
		/// </summary>
		public override string loadString(String key, object arg1, object arg2, object arg3)
		{
			return this.loadString(
				Assembly.GetCallingAssembly(), 
				key, 
				new object[] { arg1, arg2, arg3 });
		}

		/// <summary>
		/// Retrieve character resource from calling assembly
		/// </summary>
		public override char loadChar(String key, char defaultChar)
		{
			return this.loadChar(
				Assembly.GetCallingAssembly(), 
				key, 
				defaultChar);
		}

		/// <summary>
		/// Retrieve character resource from calling assembly
		/// </summary>
		public override char loadChar(String key)
		{
			return this.loadChar(
				Assembly.GetCallingAssembly(), 
				key, 
				'\0');
		}
	}
}
