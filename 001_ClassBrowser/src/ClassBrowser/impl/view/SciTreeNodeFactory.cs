/*
 * Maps a view type to the matching SciTreeNode subclass after wrapping the element. The two
 * hierarchy views return null for namespaces, and any other view type throws ArgumentException.
 */
using System;
using Elrevia.SCI;

namespace ClassBrowser.impl.view  {
   
/// to fabricate the needed suclasses of SciTreeNode on demand
public class SciTreeNodeFactory
{

public static SciTreeNode  newSciTreeNode(ClassBrowserFacade.EViewType viewType, SciElement sciElement)
{
	sciElement = (SciElementWrapper.wrap(sciElement));

   switch(viewType)
   {
      case ClassBrowserFacade.EViewType.CONTAINER:
             return new  SciTreeNode_Container(sciElement);
      
      case ClassBrowserFacade.EViewType.BASE_TO_DERIVED:
             // Callers receive null for a namespace here, so they must check the result before
             // using it.
             if (sciElement.Kind == SciElementKind.NAMESPACE) return null;
             return new  SciTreeNode_BaseToDerived(sciElement);
      
      case ClassBrowserFacade.EViewType.DERIVED_TO_BASE:
             if (sciElement.Kind == SciElementKind.NAMESPACE) return null;
             return new  SciTreeNode_DerivedToBase(sciElement);

      default: 
            throw new ArgumentException("wrong viewtype");
   }
}
} // class
}
