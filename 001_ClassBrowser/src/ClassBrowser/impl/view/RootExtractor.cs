/*
 * Builds the top-level tree nodes for one project and view type. The container view lists the root
 * namespace's child namespaces, skipping those TVUtil reports as very empty, followed by its
 * global classes. Both hierarchy views list one node per class collected from the root namespace
 * and differ only in the node kind the factory makes. Roots is recomputed on every read.
 */
using System.Collections.Generic;
using Elrevia.SCI;

namespace ClassBrowser.impl.view {
    /// To extract the roots depending on the given project and view-settings
internal class RootExtractor {


SciProject project;
ClassBrowserFacade.EViewType viewType;



  //------------------------------------------------------------------

 public RootExtractor(SciProject project, ClassBrowserFacade.EViewType viewType) 
 {
     this.project = project;
     this.viewType = viewType;
 }

     //------------------------------------------------------------------
     /// the roots may depend on the viewtype
     //------------------------------------------------------------------

 public List<SciTreeNode>     Roots
     {
         get
         {
             // Each read builds a new list and new nodes, so two reads never share node objects.
             List<SciTreeNode> roots = new List<SciTreeNode>();

             // A view type outside the three cases leaves the list empty.
             switch (viewType)
             {
                 //------------------------------
                 // Container -> scan the namespaces
                 //------------------------------

                 case ClassBrowserFacade.EViewType.CONTAINER:
                     collectRoots_Container(roots);
                     break;
                 
                 
                 //----------------------------------------
                 // in the following rooted-views just scan for classes
                 // create nodes of them and add them to the roots list
                 //----------------------------------------
                 
                 case ClassBrowserFacade.EViewType.DERIVED_TO_BASE:
                      collectRoots_DerivedToBase(roots);
                      break;
                      
                 case ClassBrowserFacade.EViewType.BASE_TO_DERIVED:
                      collectRoots_BaseToDerived (roots); 
                      break;
             }
             
            return roots;
         }
     }



void collectRoots_Container(List<SciTreeNode> roots)
{
     
     // Namespaces go in before classes, so a project with namespace N and global class C yields
     // [N, C].
     foreach (SciNamespace ns in project.RootNamespace.Namespaces)
     {
        	if (!TVUtil.isVeryEmpty(ns))
        	    roots.Add(SciTreeNodeFactory.newSciTreeNode(ClassBrowserFacade.EViewType.CONTAINER, ns));
     }
     
     //------------------------------
     // hole alle Klassen, die im globalen Bereich liegen
     //------------------------------

     foreach (SciClass c in project.RootNamespace.Classes)
     {
          // Global classes are added without any emptiness filter.
          roots.Add(SciTreeNodeFactory.newSciTreeNode(ClassBrowserFacade.EViewType.CONTAINER, c));
     }
}

void collectRoots_BaseToDerived(List<SciTreeNode> roots)
{
   Utils.collectClasses(project.RootNamespace).ForEach(delegate(SciClass @class){
        roots.Add(SciTreeNodeFactory.newSciTreeNode(ClassBrowserFacade.EViewType.BASE_TO_DERIVED, @class));
   });
}

void collectRoots_DerivedToBase(List<SciTreeNode> roots)
{
   // Same walk as the base-to-derived case. Only the view type handed to the factory differs, and
   // it decides the node subclass and so how children and parents are found.
   Utils.collectClasses(project.RootNamespace).ForEach(delegate(SciClass @class){
       roots.Add (SciTreeNodeFactory.newSciTreeNode(ClassBrowserFacade.EViewType.DERIVED_TO_BASE, @class));
   });
}

} // class
}
