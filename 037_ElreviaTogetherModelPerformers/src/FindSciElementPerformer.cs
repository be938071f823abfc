using System;
using System.Collections;
using System.Collections.Generic;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.SCI;
using Elrevia.Together.InternalAPI.Util.Persistence;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.ModelPerformers.Basics;

namespace Elrevia.Together.ModelPerformers
{
  //performers which perform find element
  //possible result of find of sci element: code element, child wrapper, link wrapper, which is represented by model entity
  //method to find element by uin (e.g. node_class) and against the name (e.g. class_1)
  public class FindSciElementPerformer : BasicFindElementPerformer
  {
    #region Map from UML profiler element kind to model element type
    /// <summary>
    /// Keyed by UML profile name, each entry mapping a SciElementKind to the model metaclass name.
    /// Only "uml15" is filled, so any other profile finds no table.
    /// </summary>
    private static Hashtable ourProfile2KindData = new Hashtable();
    static FindSciElementPerformer()
    {
      Hashtable uml15table = new Hashtable();

      ourProfile2KindData["uml15"] = uml15table;

      uml15table.Add(SciElementKind.CLASS            , "Class");
      uml15table.Add(SciElementKind.UnitClass        , "Class");
      uml15table.Add(SciElementKind.INTERFACE        , "Interface");
      uml15table.Add(SciElementKind.PROTOINTERFACE   , "Interface");
      uml15table.Add(SciElementKind.METHOD           , "Operation");
      uml15table.Add(SciElementKind.CONSTRUCTOR      , "Operation");
      uml15table.Add(SciElementKind.FIELD            , "Attribute");
      uml15table.Add(SciElementKind.PROPERTY         , "Attribute");
      uml15table.Add(SciElementKind.ACCESSORFUNCTION , "Operation");
      uml15table.Add(SciElementKind.MODIFIERFUNCTION , "Operation");
      uml15table.Add(SciElementKind.PACKAGE          , "Package");
      uml15table.Add(SciElementKind.ENUMERATIONCONSTANT, "Attribute");
      //
      //wrappers
      uml15table.Add(SciElementKind.ENUM             , "Class");
      uml15table.Add(SciElementKind.STRUCT           , "Class");
      uml15table.Add(SciElementKind.CONSTANT         , "Attribute");
      uml15table.Add(SciElementKind.DELEGATE         , "Class");
      uml15table.Add(SciElementKind.ARRAY            , "Class");
      uml15table.Add(SciElementKind.TYPEDEF          , "Class");
      uml15table.Add(SciElementKind.INTERFACEENTRY   , "Class");
      uml15table.Add(SciElementKind.EVENT            , "Class");
      uml15table.Add(SciElementKind.OPERATOR         , "Operation");
    }
    #endregion

    #region Getting UNDescriptor
    /// <summary>
    /// Resolves a uin to a descriptor. A uin that parses as an association-class uin yields null
    /// here, and a uin with no host project, or one naming an unknown project, also yields null.
    /// </summary>
    protected override UniqueNameDescriptor FindElement(string uin)
    {
      //special handling for AssociationClassConnectorLinkPerformer
      String qualifiedName = UniqueNameUtil.extractAssociationClassUin(uin);
      if (qualifiedName != null) return null;

      // decompose uin into qualified name of element and its possible host project name (if specified)
      String host, fqn;
      String qualified_name = UniqueNameUtil.convertUin2Qualified(uin, out host, out fqn);

      //find model project in loaded sci model; search also project dependencies (used only)
      SciElement foundElement = null;
      SciElement foundParent = null;
      UniqueNameDescriptor result = null;
      SciProject foundProject = null;
      // Each loaded project is checked by name first, then its USED dependencies; the first match
      // wins. The inner break leaves only the dependency loop, so the outer check is needed to
      // stop.
      if (host != null)
      {
        //find model project
        foreach (SciProject proj in SciModelAccess.Model.Projects())
        {
          if (proj.Name == host)
          {
            foundProject = proj;
            break;
          }

          //search project dependencies (used only)
          foreach (SciProject sciProject in SciModelAccess.Model.GetDependencies(proj))
          {
            if (sciProject.Kind == SciProjectKind.USED &&
              sciProject.Name == host)
            {
              foundProject = sciProject;
              break;
            }
          }

          if (foundProject != null)
            break;
        }
      }

      if (foundProject == null)
        return null;

      //search for element
      if (!findInProject(foundProject, qualified_name, ref foundElement, ref foundParent))
      {
        foreach (SciProject sciProject in SciModelAccess.Model.GetDependencies(foundProject))
        {
          if (findInProject(sciProject, qualified_name, ref foundElement, ref foundParent))
            break;
        }
      }

      //return result (descriptor)
      result = makeDescriptorAdapter(foundElement, foundParent, fqn);

      return result;
    }

    /// <summary>
    /// Dependencies are added right after their owning project and are not de-duplicated, so a
    /// shared dependency can appear more than once.
    /// </summary>
    private List<SciProject> getAllSciProjects()
    {
      List<SciProject> result = new List<SciProject>();
      foreach(SciProject proj in SciModelAccess.Model.Projects()) {
        result.Add(proj);
        foreach(SciProject dproj in SciModelAccess.Model.GetDependencies(proj)) {
          result.Add(dproj);
        }
      }
      return result;
    }

    protected override UniqueNameDescriptor FindElementByFqn(string fqn,
            Element[] scopes)
    {
      // result descriptor
      UniqueNameDescriptor result = null;

      // scopes: if not specified, search all projects in the Sci model and their dependencies
      List<SciProject> projects = new List<SciProject>();
      // A null or empty scope list means every project and dependency. A "Model" scope adds them
      // all as well, and other scopes add only the project holding them.
      if (scopes == null || scopes.Length == 0)
        projects.AddRange(getAllSciProjects());
      // search in the specified scopes
      // scope types supported: a project (the whole project is examined
      // including its dependencies) or a namespace
      else
      {
        foreach (Element scope in scopes)
        {
          // scope is a model --> search all Sci projects in loaded Sci model
          if (scope.getUniqueName().getMetaclass() == "Model")
            projects.AddRange(getAllSciProjects());
          // not a model --> get Sci element. If it is a project, search the project,
          // otherwise search its containing project (plus dependencies if found project
          // is not used)
          else
          {
            SciProject sciProject = SciHelperAccess.SciHelper.GetSciProject(scope, true);
            if (sciProject != null)
              projects.Add(sciProject);
          }

        }
      }

      // search in all scoping projects
      projects.Find(sciProject =>
      {
        result = findInScope(sciProject, fqn);
        return result != null;
      }
      );

      return result;
    }

    /// <summary>
    /// Both element and parent must be present, and the parent must have a model entity; otherwise
    /// null is returned.
    /// </summary>
    private UniqueNameDescriptor makeDescriptorAdapter(SciElement orphan, SciElement orphansParent, string elementType)
    {
      UniqueNameDescriptor result = null;

      if (orphan != null && orphansParent != null)
      {
        //get parent node domain
        string parentUin = SciHelperAccess.SciHelper.getUin(orphansParent);

        //avoid sci-only scopes (e.g. interfaces for events)
        Entity parentEntity = (Entity)ModelAccess.getInstance().findElement(parentUin);
        if (parentEntity == null)
          return null;

        //orphan metaclass resolution
        String objMetaclass = getMetaclass(orphan);

        //create an appropriate descriptor
        if (objMetaclass == "Project" ) {
          // Projects and packages are checked by metaclass before the type tag, so they never
          // become link descriptors.
          result = SciUinDescriptorAdapter.CreateProjectUNDescriptor(orphan.Project);
        } else if (objMetaclass == "Package" ) {
          result = SciUinDescriptorAdapter.CreateNamespaceUNDescriptor((SciNamespace)orphan, parentUin);
        } else if (elementType == "l_conn") {
          //check 'AssociationClassConnector'
          if (Basics.SciUtils.IsAssociationClass(orphan)) {
            //Suggestion: all link ends should lead to the same association class
            //Here it should be taken from Multiplicity.Participant
            parentUin = SciHelperAccess.SciHelper.getUin(orphan);
            result = SciUinDescriptorAdapter.CreateLinkUNDescriptor("AssociationClassConnectorAspect", orphan.Name, orphan, orphan, parentUin);
          }
        } else if (elementType == "l_ast" && orphan is SciMember) {
          Entity assocTarget = null;
          Entity lastTarget = null;

          // Both targets must resolve, and the last target must map back to a code element, or no
          // descriptor is made.
          Basics.SciUtils.resolveAssociationLink((SciMember)orphan, ref assocTarget, ref lastTarget);

          if (assocTarget != null && lastTarget != null) {

            SciElement end = SciHelperAccess.SciHelper.FindSciElement(lastTarget);

            if (end != null) {
              String objUmlType = "Association Link";
              // An association end takes the aspect uin of its owning association class as parent
              // instead of the plain parent uin.
              if (Basics.SciUtils.IsAssociationEnd(orphan)) {
                objUmlType = "AssociationEnd";
                SciElement assoc = SciHelperAccess.SciHelper.FindSciElement(parentEntity);
                parentUin = ((SciHelperEx)SciHelperAccess.SciHelper).getAssociationClassLinkAspectUin(assoc);
              }
              result = SciUinDescriptorAdapter.CreateLinkUNDescriptor(objUmlType, null, orphan, end, parentUin);
            }
          }
        } else if (elementType == "l_gnt") {
          result = SciUinDescriptorAdapter.CreateLinkUNDescriptor("Generalization Link", orphan, parentUin);
        } else if (elementType == "l_impl") {
          result = SciUinDescriptorAdapter.CreateLinkUNDescriptor("Implementation Link", orphan, parentUin);
        } else {
          result = SciUinDescriptorAdapter.CreateNodeUNDescriptor(objMetaclass, orphan.Name, orphan, parentUin);
        }
        // the metaclass passed is used only for Children.
        // Links and Nodes descriptors create their own metaclasses
      }

      return result;
    }
    #endregion

    /// <summary>
    /// A null project or a failed lookup yields null; otherwise the element's own node subdomain
    /// serves as the type tag.
    /// </summary>
    private UniqueNameDescriptor findInScope(SciProject sciProject, string fqn)
    {
      UniqueNameDescriptor result = null;

      if (sciProject != null)
      {
        SciElement foundOrphan = null;
        SciElement foundOrphansParent = null;

        //find sci element which represents first class
        if (findInProject(sciProject, fqn, ref foundOrphan, ref foundOrphansParent))
        {
          result = makeDescriptorAdapter(foundOrphan,
              foundOrphansParent,
              UniqueNameUtil.getNodeSubdomain(foundOrphan));
        }//if
      }


      return result;
    }

    #region model connection
    protected override void bindModelElement(Entity entity)
    {
      //links
      if (LinkHelper.IsLink(entity))
      {
        SciUtils.BindLinkWithModel(entity);
      }
      else
      {
        SciUtils.BindNodeWithModel(entity);
      }
    }


    #endregion

    #region Private methods

    /// <summary>
    /// Returns true only when both element and parent are found. An empty name maps to the root
    /// namespace, which is its own parent.
    /// </summary>
    private bool findInProject(SciProject project, string qualifiedName, ref SciElement result, ref SciElement parent)
    {
      // find element in the specified project
      if (qualifiedName.Length == 0)
      {
        // root namespace
        result = project.RootNamespace;
        parent = project.RootNamespace;
      }
      else if(qualifiedName.IndexOf(":") > 0)
      {
        //association class aspect
        String[] pair = qualifiedName.Split(":".ToCharArray());
        // Parent is set even when no matching inheritance is found, but the false return covers
        // that case.
        parent = project.FindClass(pair[0]);
        if (parent != null && parent is SciClass)
        {
          IEnumerator aspects = ((SciClass)parent).Inheritances.GetEnumerator();
          while (aspects.MoveNext()) {
            SciInheritance aspect = aspects.Current as SciInheritance;
            if (aspect != null &&
                aspect.ReferencedElement != null &&
                aspect.ReferencedElement.QualifiedName == pair[1])
            {
              result = aspect;
              break;
            }
          }
        }
      }
      else
      {
        // find element or root namespace
        result = project.FindElement(qualifiedName);
        if (result != null)
        {
          //qualified names should be returned corressponding to their model wrappers not sci parents
          if (result is SciClass)
          {
            parent = ((SciClass)result).ContainingClass;
            if (parent == null)
            {
              parent = ((SciClass)result).ContainingNamespace;
            }
          }
          else if (result is SciTypeDef)
          {
            SciScope scope = ((SciTypeDef)result).ContainingScope;
            // A typedef outside a namespace declaration gets no parent, so the lookup fails.
            if (scope is SciNamespaceDeclaration)
            {
              parent = ((SciNamespaceDeclaration)scope).Namespace;
            }
          }
          else if (result is SciMember)
          {
            parent = ((SciMember)result).ContainingClass;
          }
          else if (result is SciNamespace)
          {
            parent = ((SciNamespace)result).ParentNamespace();
          }
        }
      }
      return result != null && parent != null;
    }

    /// <summary>
    /// Association classes and inheritances are settled before the kind table, since those kinds
    /// have no entry in it. An unmapped kind yields null.
    /// </summary>
    private String getMetaclass(SciElement element)
    {
      if (Basics.SciUtils.IsAssociationClass(element))
      {
        return "AssociationClass";
      }
      else if (element.Kind == SciElementKind.INHERITANCE)
      {
        if (((SciInheritance)element).Implementation == false)
        { 
          return "Generalization Link";
        }
        else return "Implementation Link";
      }

      Hashtable hashKindToMetaclass =
        ourProfile2KindData[Basics.SciUtils.GetUmlProfile(element)] as Hashtable;
      if (hashKindToMetaclass == null)
        return null;
      return (string)hashKindToMetaclass[element.Kind];
    }

    #endregion


    private Entity createEntityTemplate(Entity container, SciElement wrappee)
    {
      Entity newEntity = container.getModel().createEntityTemplate();
      ((Element)newEntity).setObjectPropertyValue("SciElement", wrappee);

      return newEntity;
    }
  }
}
