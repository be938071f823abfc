/*
 * Static helpers that find a diagram's designer configuration from its reference collection, read
 * and write single options in it, and look up strings in an assembly's resources.
 */
using System.Text;
using System.Reflection;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.Diagram.Basics.Toolbar
{
	public class ConfigUtil
	{

		/// <summary>
		/// Returns null when the diagram has no configuration or the option is absent.
		/// </summary>
		public static object GetConfigOptionValue(ReferenceCollection refColl, string optionName)
		{
			object value = null;
			IDesignerConfig level = GetConfigLevel(refColl);
			if (level != null)
			{
				IDesignerConfigItem item = level.Items[optionName];
				if (item != null)
				{
					value = item.Value;
				}
			}
			return value;
		}

		/// <summary>
		/// Unlike the overload above, this one does not check level for null.
		/// </summary>
		public static object GetConfigOptionValue(IDesignerConfig level, string optionName)
		{
			object value = null;
			IDesignerConfigItem item = level.Items[optionName];
			if (item != null)
			{
				value = item.Value;
			}
			return value;
		}

		public static void SetConfigOptionValue(IDesignerConfig level, string optionName, object value)
		{
			IDesignerConfigItem item = level.Items[optionName];
			// An unknown option is not created, but Save still runs.
			if (item != null)
			{
				item.Value = value;
			}
			level.Save();
		}

		public static IDesignerConfig GetConfigLevel(ReferenceCollection refColl)
		{
			// The configuration is looked up by the uin of the collection's unique name.
			return TogetherConfigManagerAccess.Instance.GetConfigForDiagram(refColl.getUniqueName().getUin());
		}
		#region LocalizationProvider
		public static string GetLocalizedName(Assembly asm, string name)
		{
			return ResourcesAccess.ResManager.AssemblyResourceProvider(asm).GetString(name) ;
		}
		#endregion

	}
}
