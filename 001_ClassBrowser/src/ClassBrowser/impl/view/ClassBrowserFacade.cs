/*
 * Holds the class browser's current IDE project, view type, class tree and host, and passes
 * changes on to the tree. setCurrentProject and setViewType each store their value first and then
 * ask the tree to refresh, but only once setClassTree has supplied a tree. navigateTo also needs
 * that tree. The SCI project is looked up from the IDE project on every read.
 */
using System;
using Elrevia.SCI;
using Elrevia.Together.ClassBrowser;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.OpenAPI3.IDECore.Project;

#pragma warning disable 612, 618, 1591
namespace ClassBrowser.impl.view
{
public class ClassBrowserFacade
{

public enum EViewType
{
	DERIVED_TO_BASE , BASE_TO_DERIVED , CONTAINER
}

#region Variables

private IClassTree        myClassTree; 
private IIdeProject       myProject;
private EViewType         myViewType;
private IClassBrowserHostInterface myHost;

// suppress all ClassBrowser listening
private bool myListening = true;

#endregion

#region Constructors

internal ClassBrowserFacade()
{
    myViewType = ClassBrowserFacade.EViewType.CONTAINER;
}

#endregion

public void setCurrentProject(IIdeProject ideProject)
{
   IdeProject = ideProject;

   // The project is stored before this block, so it stays set even when parsing setup or the
   // refresh throws; the empty catch discards that exception.
   try {
     if ( (SciProject != null) && SciProject.Language.Equals("cpp") ) 
     {
        SciCppHelper cppHelper = SciProject.GetLanguageHelper() as SciCppHelper;
        if ( cppHelper != null )
        	cppHelper.EnableParsingForAllProjects(true);
     }
     if ( myClassTree != null )
         myClassTree.refreshClassView();
   }
   catch
   {}
  }

public void setViewType( ClassBrowserFacade.EViewType viewtype ) 
{
    ViewType = viewtype;
    if ( myClassTree != null )
    	myClassTree.refreshClassView();
}

public void navigateTo( SciObject objeckt ) {
    // No null check here, so setClassTree must have run before any navigation.
    myClassTree.navigateTo(objeckt);
}

#region Internal Methods

internal SciProject SciProject {
   get {
      return (myProject == null ? null : myProject.GetSciProject(true));
   }
}

internal IIdeProject IdeProject {
   get { return myProject;  }
   private  set  { myProject  = value;  }
}

internal ClassBrowserFacade.EViewType ViewType {
   get { return myViewType;  }
   private set { myViewType  = value; }
}

internal void setClassTree( IClassTree ct )
{
	myClassTree = ct;
}

internal bool Listening
{
    get	{ 
        // Reading this needs Host to be set. It is false whenever the host form is hidden, even if
        // the stored flag is true.
        return myListening && Host.isFormVisible();
    }
    set	{ 
        myListening = value;
    }
}
  
internal bool Listening2
{
    get	{ 
        return myListening;
    }
}

internal IClassBrowserHostInterface Host {
    get	{ return myHost; }
    set	{ myHost = value; }
}

#endregion

}
}
#pragma warning restore 612, 618
