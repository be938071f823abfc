namespace Elrevia.SCI.Impl.MSIL
{
	using System;
	using Elrevia.SCI;
	using System.Collections;

	/// <summary>
	/// Summary description for ClsLibrarian.
	/// </summary>
	internal class ClsLibrarian
	{
		internal static ClsLibrarian Instance
		{
			get 
			{
				// A new librarian is created on every access; it holds no state, so nothing is
				// shared between calls.
				return new ClsLibrarian();
			}
		}

		internal SciClass FindClassInAllLibs(ClrQn qn, SciProject excludingThisLib, string fn)
		{
			string assemblyName = "";
			// The short assembly name is the text before the first comma of the full name; with no
			// comma it stays empty and no library counts as a name match.
			int commaPos = fn.IndexOf(',');
			if (commaPos > 0) 
			{ 
				assemblyName = fn.Substring(0, commaPos).Trim(); 
			}

			Hashtable visitedProjects = new Hashtable();
			// The starting project is marked as visited, but it stays in the table and is searched
			// again in the final pass.
			visitedProjects.Add(excludingThisLib, excludingThisLib);

			// dont go to the same project twice. 
			// Look through the dependencies of the projects that depend on this one
			foreach (SciProject inverseDependant in SciModelAccess.Model.GetDependants(excludingThisLib)) 
			{
				foreach (SciProject dependency in SciModelAccess.Model.GetDependencies(inverseDependant)) 
				{
					if (! visitedProjects.ContainsKey(dependency)) 
					{
						// if the assembly name matches, optimize lookup by checking it first
						if (dependency.Name.Equals(assemblyName))
						{
							// A matching library is removed before the lookup and added back just
							// after, so it is checked once here and once more in the final pass.
							visitedProjects.Remove(dependency);
							SciClass result = dependency.FindClass(qn.BaseType.SciQn);
							if (result != null)
								return result;
						}
						visitedProjects.Add(dependency, dependency);
					}
				}
			}

			// then the last resort: check everything.
			foreach (SciProject project in visitedProjects.Keys)
			{
				SciClass result = project.FindClass(qn.BaseType.SciQn);
				if (result != null)
					return result;	
			}
			return null;	// no lib contains this qn.
		}
		
	}
}
