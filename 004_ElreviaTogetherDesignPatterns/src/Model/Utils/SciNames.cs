using System;
using System.Text.RegularExpressions;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SCI;

namespace Elrevia.Together.DesignPatterns.Model.Utils
{
	/// <summary>
	/// Checks of names typed into pattern parameters against the source model of the entity's
	/// project. Each check gives null when the name can't be used, else the class it names or
	/// the name itself.
	/// </summary>
	public static class SciNames
	{
		private static readonly Regex ourIdentifier = new Regex(@"^[A-Za-z_]\w*$");
		private static readonly Regex ourTypeName = new Regex(@"^[A-Za-z_][\w.]*(\s*<[\w.,<>\s\[\]]*>)?(\s*\[[,\s]*\])*\s*[*&^]?$");

		/// <summary>
		/// The source project of the entity; throws when the entity has no source element.
		/// </summary>
		public static SciProject GetSciProject(Entity entity)
		{
			SciProject project = TryGetSciProject(entity);
			if (project == null)
			{
				throw new ApplicationException("The element has no source project.");
			}
			return project;
		}

		public static SciProject TryGetSciProject(Entity entity)
		{
			SciHelper helper = SciHelperAccess.SciHelper;
			SciElement element = (entity == null || helper == null) ? null : helper.FindSciElement(entity);
			return element == null ? null : element.Project;
		}

		/// <summary>
		/// The class of that name in the entity's project, else the name when it can name a class.
		/// </summary>
		public static object CheckClassName(Entity entity, string name)
		{
			if (String.IsNullOrEmpty(name))
			{
				return null;
			}
			name = name.Trim();
			SciProject project = TryGetSciProject(entity);
			SciClass found = project == null ? null : project.FindClass(name);
			if (found != null)
			{
				return found;
			}
			return ourTypeName.IsMatch(name) && name.IndexOf('[') < 0 ? name : null;
		}

		/// <summary>
		/// The name when it can name a field, parameter or member.
		/// </summary>
		public static object CheckFieldName(Entity entity, string name)
		{
			return name != null && ourIdentifier.IsMatch(name.Trim()) ? name.Trim() : null;
		}

		/// <summary>
		/// The class the type names in the entity's project, else the type when it can be written.
		/// </summary>
		public static object CheckFieldType(Entity entity, string type)
		{
			if (String.IsNullOrEmpty(type))
			{
				return null;
			}
			type = type.Trim();
			SciProject project = TryGetSciProject(entity);
			SciClass found = project == null ? null : project.FindClass(type);
			if (found != null)
			{
				return found;
			}
			return ourTypeName.IsMatch(type) ? type : null;
		}

		/// <summary>
		/// The parameter list when each parameter has a usable name and type.
		/// </summary>
		public static object CheckParametersList(Entity entity, string parameters)
		{
			string language = entity == null ? null : entity.getPropertyValue("$language");
			foreach (string[] parameter in ParametersUtil.getParametersList(parameters, language))
			{
				if (parameter == null || parameter.Length < 2 || CheckFieldName(entity, parameter[1]) == null
					|| (!String.IsNullOrEmpty(parameter[0]) && CheckFieldType(entity, parameter[0]) == null))
				{
					return null;
				}
			}
			return parameters ?? "";
		}

		/// <summary>
		/// The qualified name of the class the local type name stands for in the project, else the
		/// type as it is.
		/// </summary>
		public static string LookupTypeByLocalName(string type, SciProject project)
		{
			if (String.IsNullOrEmpty(type) || project == null)
			{
				return type;
			}
			SciClass found = project.FindClass(type.Trim());
			return found == null ? type : found.QualifiedName;
		}
	}
}
