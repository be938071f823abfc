using System;
using System.Collections.Generic;
using Elrevia.SCI;

namespace ClassBrowser.impl.view
{
    // Defines a node for the SCI-tree showing the given element + its namespaces + classes.
    internal class SciTreeNode_Container : SciTreeNode
    {

    public SciTreeNode_Container(SciElement sciElement) : base(sciElement) { }

    // adds all children
    protected override List<SciTreeNode> GetChildren()
    {
        List<SciTreeNode> xlist = new List<SciTreeNode>();

        foreach (SciElement selem in Utils.getClassesAndNamespaces(SciElement))
        {
              SciElement x = SciElementWrapper.wrap(selem);

              // Namespaces that TVUtil reports as very empty get no node.
              if (! ( ( x is SciNamespace) && TVUtil.isVeryEmpty((SciNamespace)x) ) )
              xlist.Add( makeSciTreeNode(x) );
        }

        return xlist;
    }


    // can return the parent, even if the corresponding element is hidden yet.
    public override SciTreeNode[] GetParents()
    {
        SciElement parent = null;

       if (this.SciElement is SciClass)
          parent = ((SciClass)this.SciElement).ContainingClass;

        if (parent == null)
          parent = ((SciClass)SciElement).ContainingNamespace;

        // A parent with an empty name counts as no parent, so top-level elements report a single
        // null parent.
        if (parent != null && parent.Name == String.Empty )
           parent = null;

        return new SciTreeNode[] { parent != null ? makeSciTreeNode(parent) : null};
    }

    protected override String getDisplayName()
    {
       if ( this.SciElement == null )   return "...";

       if ( this.SciElement != null )   return getNameWithTemplateParameters((SciClass)this.SciElement);

       return this.SciElement.Name;	
    }
    
    public override Int32 CompareTo(Object obj)
    {
       // Namespaces always sort before classes in the container view.
       Int32 typeValue1 = TVUtil.isNamespace(SciElement) ? 0 : 1;
       Int32 typeValue2 = TVUtil.isNamespace(((SciTreeNode)obj).SciElement) ? 0 : 1;

       if ( typeValue1 != typeValue2 )
           return typeValue1 - typeValue2;

       return base.CompareTo(obj);
    }
  }




  // The Base-to-Derived SciTreeNode
  internal class SciTreeNode_BaseToDerived : SciTreeNode
  {

    public SciTreeNode_BaseToDerived(SciElement sciElement) : base(sciElement) { }

    // Routine which is opposite of the Derived-to-Base node's routine
    protected override List<SciTreeNode> GetChildren()
    {

        List<SciTreeNode> children = new List<SciTreeNode>();

        //------------------------------
        // searches corresponding Class-Elements, that are derived
        //------------------------------

        Utils.collectClasses(SciElement.Project.RootNamespace).ForEach(delegate(SciClass c){
            // A class becomes a child if an inheritance resolves to this node, either through its
            // alias or through its template instantiation.
            foreach (SciInheritance inh in c.Inheritances)
            {
                SciElement element = SciTreeNode.resolveAliasToTemplate(((SciReference)inh).ReferencedElement);
                if ( element == SciElement ) children.Add(makeSciTreeNode(c));
                else if ( resolveTemplate(((SciReference)inh).ReferencedElement) == SciElement ) 
                    children.Add(makeSciTreeNode(c));
            }
        });

        return children;

    }

    //------------------------------------------------------------------

    // can return null because System.Object has parent Null
    public override SciTreeNode[] GetParents()
    {
        List<SciTreeNode> parents = new List<SciTreeNode>();

        // The leading null entry stands for the root level.
        parents.Add(null);

        SciClass se = (SciClass)this.SciElement;

        //------------------------------
        // gets all base_classes of this node.
        //------------------------------

        foreach (SciInheritance sciInh in se.Inheritances)
        {
            SciElement resolvedElement = SciTreeNode.resolveAlias(((SciReference)sciInh).ReferencedElement);

            //----------------------------------------
            // makes sure, that the base class is part of the project because the class
            // might be declared in one or more header files which are not added to the project.
            // the compiler takes care of those includes.
            //----------------------------------------

            if (resolvedElement != null && resolvedElement.Project == se.Project )
            {
                parents.Add(makeSciTreeNode(resolvedElement));
            }
        }

        return parents.ToArray();
    }
  }



  // Derived-to-Base class extends SciTreeNode
  internal class SciTreeNode_DerivedToBase : SciTreeNode
  {
    public SciTreeNode_DerivedToBase(SciElement sciElement):base(sciElement) {}
    
    //------------------------------------------------------------------
    
    // recalculate the children via recursion
    protected override List<SciTreeNode> GetChildren()
    {

        List<SciTreeNode> ichildren = new List<SciTreeNode>();

        //------------------------------
        // gets all children of this node.
        //------------------------------

        foreach (SciInheritance sciInh in getInheritances(SciElement))
        {
            // The children here are the base classes, limited to those in the same project.
            SciElement element = resolveTemplate(((SciReference)sciInh).ReferencedElement);

            if ( element != null && element.Project == SciElement.Project  )
            	ichildren.Add(makeSciTreeNode(element));
        }

        return ichildren;
    }
    //------------------------------------------------------------------

    // routine returns the parents of the Node to expand the tree towards the top (mainly used by TVPlusMinusHandler)
    public override SciTreeNode[] GetParents()
    {
      List<SciTreeNode> parents = new List<SciTreeNode>();

      // Typedefs get no null entry for the root level.
      if (  ! TVUtil.isTypedef(this.SciElement) )
      {
          parents.Add(null);

      }

      List<SciClass> klassen = Utils.collectClasses(this.SciElement.Project.RootNamespace);

      //------------------------------
      //tesen, ob die geholte SciElement-Struktur mit hineinzuzählen ist (also das jetzige Element beinhaltet)
      //------------------------------

      klassen.ForEach(delegate(SciClass c){
          foreach (SciInheritance inh in c.Inheritances)
              if (resolveTemplate(inh.ReferencedElement) == SciElement) parents.Add(makeSciTreeNode(c));
      });

      return parents.ToArray();
    }
  }



  // SciTreeNode-Class definition for treenodes where methods cannot be expanded. So all existing 
  // methods of SciTreeNode have to be overridden and redefined for this specific class and should only be called for other methods
  // in SciTreeNodes (not from TreeView, because the TreeView will crash).
  internal class SciTreeNode_Separator : SciTreeNode
  {
    public SciTreeNode_Separator(SciElement textProvider) : base(textProvider)
    {
      ExpandAll(); 

      // 100 is used as the image index for separators.
      ImageIndex = SelectedImageIndex = 100;
    }

    public override SciTreeNode[] GetParents() { return new SciTreeNode[0]; }
    
    protected override List<SciTreeNode> GetChildren() 
    {
        return new List<SciTreeNode>();
    }
    
    // Text of the separator-node plus Namespace of the project
    protected override String getDisplayName () 
    {
        return "— " + SciElement.QualifiedName + " —";
    }
    
    /// <summary>
    /// A separator never expands and has no parents or children.
    /// </summary>
    public override Boolean canExpand() { return false; }
  }



  // SciTreeNode-Class definition for wait message
  internal class SciTreeNode_Wait : SciTreeNode
  {
      /// <summary>
      /// A null element makes the node show "...".
      /// </summary>
      public SciTreeNode_Wait() : base(null) { }
  }
}
