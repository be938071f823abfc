using System;
using System.Collections;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using IdeCoreAccess = Elrevia.Together.OpenAPI3.IDECore.IdeCoreAccess;

namespace Elrevia.Together.InternalAPI.Util {
	/// <summary>
	/// Static helpers that scope lookups to the containing project and tell design projects apart
	/// by their "$language" property.
	/// </summary>
	public class ProjectUtils {
    /// <summary>
    /// Detects if element is a member of design project.
    /// </summary>
    /// <param name="element">Element to be checked.</param>
    /// <returns>Tests if this design project sucessfully.</returns>
    public static bool IsDesignProject(Element element) {
      Entity entity = ModelSearchHelper.GetEntity(element);
      // The search climbs to the nearest enclosing "Project" entity; with no project found the
      // element counts as not being in a design project.
      Entity projEntity = ModelSearchHelper.FindParentByMetaclass(entity,"Project",true);
      
      string type = projEntity!=null? projEntity.getPropertyValue("$language"):null;

      return type == "design";
    }

    /// <summary>
    /// Gets project profile (used in design project).
    /// </summary>
    /// <param name="element">Entity that is part of project.</param>
    /// <returns>Profile name.</returns>
    public static string GetProfile(Element element) {
      Entity entity = ModelSearchHelper.GetEntity(element);
      Entity projEntity = ModelSearchHelper.FindParentByMetaclass(entity,"Project",true);
      
      // Throws if the element has no enclosing project, so callers should first check
      // IsDesignProject.
      return projEntity.getPropertyValue("$profile");
    }

    /// <summary>
    /// Detects if element can be linked against.
    /// </summary>
    /// <param name="element1">Source element.</param>
    /// <param name="element2">Target element that is checked.</param>
    /// <returns>Returns true checking linkage.</returns>
    public static bool CanBeLinked(Element element1, Element element2) {
      bool ret = false;
      bool isDesign1 = IsDesignProject(element1);
      bool isDesign2 = IsDesignProject(element2);
      
      // Two design elements link only within the same profile; a design element never links with a
      // non-design element, while two non-design elements always link.
      if (isDesign1 && isDesign2) {
        string profile1 = GetProfile(element1);
        string profile2 = GetProfile(element2);
        ret = profile2.Equals(profile1);
      } else {
        ret = !isDesign1 && !isDesign2;
      }

      return ret;
    }

    /// <summary>
    /// Finds entity by its qualified name.
    /// </summary>
    /// <param name="qname">Qualified name.</param>
    /// <param name="anchor">Anchor entity.</param>
    /// <returns>Return entity by qualified name string.</returns>
    public static Entity FindEntityByQName(string qname, Element anchor) {
      return FindEntityByQName(qname, anchor, false);
    }
    /// <summary>
    /// Finds entity by its qualified name.
    /// </summary>
    /// <param name="qname">Qualified name.</param>
    /// <param name="anchor">Anchor entity.</param>
    /// <param name="lookInAllProjects">Look for entity in all projects</param>
    /// <returns>Returns entity by qualified name string.</returns>
    public static Entity FindEntityByQName(string qname, Element anchor, bool lookInAllProjects) {
      Entity entity = ModelSearchHelper.GetEntity(anchor);
      Entity project = ModelSearchHelper.FindParentByMetaclass(entity,"Project",true);
      Entity ret = null;

      // With lookInAllProjects the whole model is searched after the anchor's own project, so a
      // hit in the own project is preferred.
      if (lookInAllProjects) {
        ret = ModelAccess.getInstance().findElement(qname,
          new Element[] {project, ModelAccess.getInstance()}) as Entity;
      } else { 
        ret = ModelAccess.getInstance().findElement(qname, new Element[] {project}) as Entity;
      }
      
      return ret;
    }

    /// <summary>
    /// Finds entity by its qualified name.
    /// </summary>
    /// <param name="qname">Qualified name.</param>
    /// <param name="anchor">Anchor entity.</param>
    /// <returns>Returns entity by qualified name string.</returns>
    public static Entity FindEntityByName(string qname, Element anchor) {
      return FindEntityByName(qname, anchor, false);
    }
    /// <summary>
    /// Finds entity by its qualified name.
    /// </summary>
    /// <param name="qname">Qualified name.</param>
    /// <param name="anchor">Anchor entity.</param>
    /// <param name="lookInAllProjects">Look for entity in all projects</param>
    /// <returns>Returns entity by qualified name string.</returns>
    public static Entity FindEntityByName(string name, Element anchor, bool lookInAllProjects) {
      // First the name is tried as fully qualified; if that fails it is retried relative to the
      // anchor's package, so "Order" inside package "shop.model" becomes "shop.model.Order".
      Entity ret = FindEntityByQName(name, anchor, lookInAllProjects);
     
      if (ret == null) {
        Entity entity = ModelSearchHelper.GetEntity(anchor);
        Entity pkg = ModelSearchHelper.FindParentByMetaclass(entity,"Package",true);
        string pname = pkg.getPropertyValue("$qualified_name");

        // An empty package qualified name means the default package, where the first lookup
        // already covered the plain name.
        if (pname.Length > 0) {
          pname = pname + "." + name;

          ret = FindEntityByQName(pname, anchor, lookInAllProjects);
        }
      }
      
      return ret;
    }
    /// <summary>
    /// Finds entity in some element context by qualified name.
    /// </summary>
    /// <param name="name">Qualified name of entity.</param>
    /// <param name="element">Element that is anchor which is used to look in scope of containing project.</param>
    /// <param name="types">Dictionary or column of registration types accepted by entity.</param>
    /// <returns>Returns entity that is found in element context.</returns>
    public static Entity FindEntityByQName(string name, Element element, Hashset types) {
      // Design projects are searched by walking the model tree; other projects go through the
      // source-code class lookup instead.
      Entity entity = ModelSearchHelper.GetEntity(element);
      Entity ret = null;
      
      if (name == null || name.Trim().Length == 0) return null;
      
      if (IsDesignProject(entity)) {
        string qname = entity.getPropertyValue("$name");
        if (qname == name) {
          // An empty type set accepts any registration class.
          if (types.Count == 0 || types.Contains(entity.getPropertyValue("$registrationClass"))) {
            ret = entity;
          }
        }
        if (ret == null) {
          // A depth-first search over the children runs before the qualified-path search, so a
          // nested element with a matching simple "$name" wins over the path match.
          EntityEnumeration enu = ((Container)entity).children();
          while (enu.hasMoreElements()) {
            Entity curr = enu.next();
            ret = FindEntityByQName(name, curr, types);
            if (ret != null) break;
          }
        }

        //If still not found, follow the qualified path from the project.
        if (ret == null) {
          // "a.b.C" gives the parts ["a","b","C"], matched one level at a time from the project
          // root.
          string[] parts = name.Split(".".ToCharArray());
          if (parts.Length > 0) {
            Entity project = ModelSearchHelper.FindParentByMetaclass(entity, "Project", true);
            ret = SearchFirstEntity(project, parts, 0, types);

            //If still not found, search in entire profile.	
            if (ret == null) {
              // As a last resort every other design project with the same profile is searched, in
              // model order, and the first match is returned.
              string profile = GetProfile(project);
              EntityEnumeration enu = ((Container)ModelAccess.getInstance()).childEntities();
              while (enu.hasMoreElements()) {
                Entity curr = enu.next();
                if(curr.getUniqueName().getMetaclass() != "Project") continue;
                if(project.Equals(curr)) continue;
                if(IsDesignProject(curr) && profile.Equals(GetProfile(curr))) {
                  ret = SearchFirstEntity(curr, parts, 0, types);
                  if (ret != null) break;
                }
              }
            }
          }
        }
      } else {
        ret = SciHelper.FindClassByFQName(name, entity);
      }
      
      return ret;
    }

    // search for entity containing specified types by following the full qualified path from parent entity
    private static Entity SearchFirstEntity(Entity parent, string[] nameParts, int i, Hashset types) {
      Entity ret = null;
      Entity[] children = FindChildElements(parent, nameParts[i]);
      foreach(Entity child in children) {
        if(child == null) break;
        // The type filter applies only at the last path segment; intermediate segments match by
        // name alone.
        if (i == nameParts.Length - 1) {
          if(types.Count == 0 || types.Contains(child.getPropertyValue("$registrationClass"))) {
            ret = child;
            break;
          }
        }
        
        if (i < nameParts.Length - 1) {
          ret = SearchFirstEntity(child, nameParts, i + 1, types);
          if (ret != null) { break; }
        }
      }
      return ret;
    }

    /// <summary>
    /// Finds child elemenents that have name.
    /// </summary>
    public static Entity[] FindChildElements(Entity parent, string name) {
      ArrayList lst = new ArrayList();

      EntityEnumeration enu = ((Container)parent).children();

      while (enu.hasMoreElements()) {
        Entity child = enu.next();
        string currName = null;

        // Operation names given with a parenthesis are compared against the last segment of the
        // operation's qualified name, which carries the signature, since "$name" alone cannot tell
        // overloads apart.
        if (child.getMetaInfo().TheMetaType == "mt:design:Operation" 
          && name.IndexOf("(") > -1) {
          string opFullName = child.getPropertyValue("$qualified_name");
          if (opFullName != null) {
            int index = opFullName.LastIndexOf(".");
            if (index > -1 && index < opFullName.Length - 1) {
              currName = opFullName.Substring(index + 1, opFullName.Length - index -1);
            }
          }
        } else {
          currName = child.getPropertyValue("$name");
        }

        if (name == currName) {
          lst.Add(child);
        }
      }

      return (Entity[])lst.ToArray(typeof(Entity));
    }


    /// <summary>
    /// Finds first child element matching specified name.
    /// </summary>
    /// <param name="parent">Parent entity.</param>
    /// <param name="name">Name to be matched.</param>
    /// <param name="types">Types of matching elements.</param>
    /// <returns>Returns child entity.</returns>
    public static Entity FindChildElement(Entity parent, string name, Hashset types) {
      Entity ret = null;

      EntityEnumeration enu = ((Container)parent).children();

      while (ret == null&& enu.hasMoreElements()) {
        Entity child = enu.next();
        if (name == child.getPropertyValue("$name")) {
          // Packages always match regardless of the type filter, so path walks can pass through
          // them.
          if (child.getUniqueName().getMetaclass() == "Package" 
            || types.Count == 0 || types.Contains(child.getPropertyValue("$registrationClass"))) {
            ret = child;
          }
        }
      }

      return ret;
    }

    /// <summary>
    /// Finds first child element matching specified name.
    /// </summary>
    /// <param name="parent">Parent entity.</param>
    /// <param name="name">Name to be matched.</param>
    /// <returns>Returns child entity.</returns>
    public static Entity FindChildElement(Entity parent, string name) {
      Entity ret = null;

      EntityEnumeration enu = ((Container)parent).children();


      while (ret == null && enu.hasMoreElements()) {
        Entity child = enu.next();
        if (name == child.getPropertyValue("$name")) {
          ret = child;
        }
      }

      return ret;
    }

    /// <summary>
    /// Parses comma separated list of qualified names.
    /// </summary>
    /// <param name="fqNameString">Qualified names separated by comma.</param>
    /// <param name="resolved">Collection of resolved elements.</param>
    /// <param name="unresolved">Collection of unresolved elements.</param>
    /// <param name="anchor">Anchor entity.</param>
    public static void ParseElementsFqnString(string fqNameString, out ICollection resolved,
      out ICollection unresolved, Entity anchor) {
      resolved = new ArrayList();
      unresolved = new ArrayList();
      
      if (fqNameString == null) return;

      // Each comma-separated entry is trimmed; entries that do not resolve are kept by their
      // trimmed text so callers can report them.
      string[] strs = fqNameString.Split(",".ToCharArray());

      foreach (string str in strs) {
        string currName = str.Trim();
        Entity ent = FindEntityByQName(currName, anchor);
        if (ent != null) {
          ((ArrayList)resolved).Add(ent);
        } else {
          ((ArrayList)unresolved).Add(currName);
        }
      }
    }
    /// <summary>
    /// Parses comma separated list of qualified names.
    /// </summary>
    /// <param name="fqNameString">Qualified names separated by comma.</param>
    /// <param name="resolved">Collection of resolved elements.</param>
    /// <param name="unresolved">Collection of unresolved elements.</param>
    /// <param name="anchor">Anchor entity.</param>
    public static void ParseElementsFqnString(string fqNameString, out ICollection resolved,
      out ICollection unresolved, Entity anchor, Hashset types) {
      resolved = new ArrayList();
      unresolved = new ArrayList();
      
      if (fqNameString == null) return;

      string[] strs = fqNameString.Split(",".ToCharArray());

      foreach (string str in strs) {
        string currName = str.Trim();
        Entity ent = FindEntityByQName(currName, anchor, types);
        if (ent != null) {
          ((ArrayList)resolved).Add(ent);
        } else {
          ((ArrayList)unresolved).Add(currName);
        }
      }
    }

    /// <summary>
    /// Converts path projectfolder\folder to folder.
    /// </summary>
    /// <param name="path">Path that is absolute string.</param>
    /// <param name="entity">Entity that will be used as anchor to get project folder.</param>
    /// <returns>Returns relative path.</returns>
    public static string GetRelativePath(string path, Entity entity) {
      Entity project = ModelSearchHelper.FindParentByMetaclass(entity, "Project", true);
      IIdeProject prj = IdeCoreAccess.ProjectManager.SupportedGroup.GetProject(project.getPropertyValue("$name"));
      
      // The prefix test ignores case, as Windows paths do; a path outside the project folder
      // throws InvalidFolderException.
      if (!path.ToLower().StartsWith(prj.Folder.ToLower())) 
        throw new InvalidFolderException("Namespace folder should be a child folder of project folder");
      
      // Leading separators of either kind are stripped so the result never starts with a slash.
      return path.Substring(prj.Folder.Length).TrimStart(new char[] {System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar});
    }
    /// <summary>
    /// Converts project relative path to absolute path.
    /// </summary>
    /// <param name="path">Project relative path folder.</param>
    /// <param name="entity">Entity that will be used as anchor to get project folder.</param>
    /// <returns>Return absolute path.</returns>
    public static string GetAbsolutePath(string path, Entity entity) {
      Entity project = ModelSearchHelper.FindParentByMetaclass(entity, "Project", true);
      IIdeProject prj = IdeCoreAccess.ProjectManager.SupportedGroup.GetProject(project.getPropertyValue("$name"));
      
      return prj.Folder + System.IO.Path.DirectorySeparatorChar + path;
    }

    /// <summary>
    /// Returns a project relative path of the RC returned by the
    /// $file property.
    /// </summary>
    /// <param name="rc">The ReferenceCollection</param>
    /// <returns>a project relative path</returns>
    public static string GetRelativeDiagramName(ReferenceCollection rc) {
      string absPath = rc.getPropertyValue("$file");
      string returnPath = absPath;

      Entity project;
      string projectFolder = null;

      project = ModelSearchHelper.FindParentByMetaclass(rc, "Project");
      if (project != null) {
        IIdeProject p = IdeCoreAccess.ProjectManager.SupportedGroup.GetProject(project.getPropertyValue("$name"));
        if (p != null) {
          projectFolder = p.Folder;
        }
      }

      // When the diagram has no resolvable project, paths are made relative to the project group
      // folder.
      if (projectFolder == null) {
        projectFolder = IdeCoreAccess.ProjectManager.ProjectGroupPath;
      }

      // This prefix test is case-sensitive and leaves the leading separator in place; a path
      // outside the folder is returned unchanged.
      if (projectFolder != null && absPath.StartsWith(projectFolder)) {
        returnPath = absPath.Substring(projectFolder.Length);
      }

      return returnPath;
    }
  }
}
