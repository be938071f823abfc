/*
 * Static helpers that map IDE selections and model entities to SCI projects and elements, and tell
 * whether a project targets Delphi Win32.
 */
using System;
using Elrevia.SCI;
using sht = Elrevia.Together.OpenAPI3.SCI;
using ssm = Elrevia.SCI.SciModelAccess;
using tm = Elrevia.Together.OpenAPI3.Model;
using P90 = Elrevia.Together.OpenAPI3.IDECore.Project;

#pragma warning disable 1591

namespace Elrevia.Together.QAui
{
	sealed class QAUtils
	{
		private QAUtils()
		{
		}

		/// <summary>
		/// Goes through every project in the IDE group, skipping those without an SCI project; the
		/// first Delphi project that is not Delphi .NET yields "DelphiWin32", otherwise null.
		/// </summary>
		public static string getPlatform(string project)
		{
			sht.SciHelper h = sht.SciHelperAccess.SciHelper;
			foreach (P90.IIdeProject p in P90.ProjectManagerAccess.Instance.IdeGroup.Projects)
			{
				SciProject sp = p.GetSciProject(true);
				if (sp == null) continue;
				if (sp.GetLanguageHelper() is SciDelphiHelper dh)
					if (!dh.IsDelphiDotNet(sp)) return "DelphiWin32";
			}
			return null;
		}

		/// <summary>
		/// Same test for one model entity; null at each missing step and for non-Delphi or Delphi
		/// .NET projects.
		/// </summary>
		public static string getPlatform(tm.Elements.Entity project)
		{
			if (project == null) return null;
			sht.SciHelper h = sht.SciHelperAccess.SciHelper;
			if (h == null) return null;
			SciProject sp = h.FindSciProject(project);
			if (sp == null) return null;
			if (sp.GetLanguageHelper() is SciDelphiHelper dh)
				return !dh.IsDelphiDotNet(sp) ? "DelphiWin32" : null;
			else
				return null;
		}

		// Gets the corresponding SciProject from Entity
		public static SciProject getSciProject(tm.Elements.Entity entity)
		{
			if (entity == null) return null;
			// Only entities of metaclass "Project" qualify; the first SCI project whose Name
			// equals the entity's "$name" property is returned.
			if (!"Project".Equals(entity.getUniqueName().getMetaclass())) return null;
			SciModel sm = ssm.Model;
			if (sm == null) return null;
			foreach (SciProject p in sm.Projects())
			{
				if (entity.getPropertyValue("$name").Equals(p.Name))
					return p;
			}
			return null;
		}

		public static SciProject getSciProjectFromSelection(System.Collections.IEnumerable selection)
		{
			if (selection == null) return null;
			// The first item of a known kind decides: an entity resolves through
			// FindParentByMetaclass with "Project", an SCI element to its project, a project to
			// itself; other items are skipped.
			foreach (Object o in selection)
			{
				if (o is tm.Elements.Entity)
				{
					tm.Elements.Entity e = (tm.Elements.Entity)o;
					return sht.SciHelperAccess.SciHelper.FindSciProject(tm.Utils.ModelSearchHelper.FindParentByMetaclass(e, "Project", true));
				}

				if (o is SciElement)
					return ((SciElement)o).Project;

				if (o is SciProject)
					return (SciProject)o;
			}
			return null;
		}

		public static SciElement getSciElement (object o)
		{
			if (o is SciElement)
				return (SciElement)o;
			// A project stands for its root namespace; a model element goes through its entity,
			// giving null when no entity is found.
			if (o is SciProject)
				return ((SciProject)o).RootNamespace;
			if (o is tm.Elements.Element)
			{
				tm.Elements.Entity ent = tm.Utils.ModelSearchHelper.GetEntity((tm.Elements.Element)o);
				if (ent != null) return sht.SciHelperAccess.SciHelper.FindSciElement(ent);
			}
			return null;
		}
	}
}
