/*
 * Wraps one SciElement as a class-browser tree node whose children and parents come from subclass
 * overrides of GetChildren and GetParents. The base sets text, tooltip and icon from the element
 * and loads children on demand. In Update it reconciles existing child nodes against a freshly
 * generated list, matching by element after resolving typedefs and template instantiations.
 * makeSciTreeNode builds nodes by reflection on the runtime type, so clones and children keep the
 * caller's subclass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Elrevia.SCI;
using System.Text.RegularExpressions;

namespace ClassBrowser.impl.view {

  /// represents one node in the ClassBrowser which represents a SciElement
  public abstract class SciTreeNode : CBTreeNode, IComparable
  {
    private delegate IEnumerable SciChildrenGetter(SciElement sciElement);
    private SciElement sciElement;
    /// <summary>
    /// Returned by getInheritances when the element is neither a class nor a typedef that resolves
    /// to one.
    /// </summary>
    protected static IEnumerable EMPTY_ENUMERABLE = Array.CreateInstance(typeof(Object), 0);


    //------------------------------------------------------------------

    protected SciTreeNode(SciElement sciElement)
    {
       this.sciElement = sciElement;
       
       // These virtual calls dispatch to subclass overrides before the subclass constructor body
       // runs, so overrides may rely only on the element set just above.
       this.Text       = getDisplayName();
       this.ToolTipText= getTooltip();
       // The icon key is the kind name; a null element, as for the wait node, gets no image key.
       this.SelectedImageKey = 
       this.ImageKey   = sciElement != null ? sciElement.Kind.ToString() : null;
    }

    //------------------------------------------------------------------

    public SciTreeNode clone()
    {
        // Builds a fresh node of the same runtime type around the same element; existing children
        // are not copied.
        return makeSciTreeNode(this.SciElement);
    }

    public override void FetchChildNodes()
    {
        // Base GetChildren returns null, so this works only on subclasses that override it.
        GetChildren().ForEach(delegate(SciTreeNode s) { this.Nodes.Add(s);  });
    }

    //------------------------------------------------------------------

    internal static bool equalsEnough(SciElement a, SciElement b)
    {
        // Typedefs are resolved through alias chains and template instantiations first, so a
        // typedef of Vec<int> matches a node for the template Vec.
        if(a.Kind == SciElementKind.TYPEDEF)
            a = resolveAliasToTemplate(a);

        if(b.Kind == SciElementKind.TYPEDEF)
            b = resolveAliasToTemplate(b);

        return a == b;
    }

    //------------------------------------------------------------------

    public override void Update()
    {
        // Only nodes already expanded have their children reconciled; text and tooltip below are
        // refreshed either way.
        if ( ! TVUtil.isUnexpanded(this) )
        {
            List<SciTreeNode> nodes = GetChildren();

            // bookkeeping data structures
            List<SciTreeNode> toDelete = new List<SciTreeNode>();
            List<SciTreeNode> toUpdate = new List<SciTreeNode>();

            // first all nodes are to be deleted
            foreach (SciTreeNode node in this.Nodes) toDelete.Add(node);

            // find out which nodes are equivalent to newly generated nodes
            List<SciTreeNode> toAdd = new List<SciTreeNode>();

            // Example: old children A and B, new children A' and C. A' matches A, so A is kept and
            // queued for update, while C has no match and is queued to add. toDelete shrinks from
            // [A, B] to [B]. Result: B is removed, a clone of C is added and A is updated
            // recursively.
            nodes.ForEach(delegate(SciTreeNode stn)
            {
                bool found = false;
                foreach (SciTreeNode nd in this.Nodes)
                {
                    if (equalsEnough(nd.SciElement, stn.SciElement))
                    {
                        toUpdate.Add(nd);
                        found = true;
                        break;
                    }
                }
                
                if ( ! found ) toAdd.Add(stn);
                // Find returns null when no old node matches, and Remove then leaves the list
                // unchanged.
                toDelete.Remove(toDelete.Find(delegate(SciTreeNode s) { return equalsEnough(s.SciElement, stn.SciElement); }));
            });

            // add only really added nodes
            toAdd.ForEach(delegate(SciTreeNode s) {
                // A clone of the generated node, marked expandable by TVUtil, is what goes into
                // the tree.
                SciTreeNode snode = s.clone();
                TVUtil.makeExpandable(snode);
                this.Nodes.Add(snode);
            });

            // delete all newly obsolete nodes
            toDelete.ForEach(delegate(SciTreeNode s) { this.Nodes.Remove(s); });

            // update all nodes that represent the same old node
            toUpdate.ForEach(delegate(SciTreeNode s) { s.Update(); });
        }

        this.Text        = getDisplayName();
        this.ToolTipText = getTooltip();

        // This tiny check was inserted, because this era of ClassBrowser might
        // have dangling references as parents. Normally tVUtil should perform
        // eager evaluation when the underlying project of a node is gone, but
        // the singleton ClassBrowser node, that is always the rootnode and one
        // classbrowser-instance per project makes this check necessary.
        if ( this.Parent != null && this.Parent.Nodes.Contains( this ) )
        {
          SciElement parentSciElement = ((SciTreeNode)this.Parent).SciElement;
          // The cast above assumes the parent is a SciTreeNode. The node removes itself when its
          // parent's element is not among the elements GetParents reports, with null entries
          // ignored.
          if ( Array.Find( GetParents(), delegate(SciTreeNode x){ return x != null && x.SciElement == parentSciElement; } ) == null )
             this.Parent.Nodes.Remove( this );
        }
    }

    //------------------------------------------------------------------

    protected virtual String getDisplayName()
    {
        String displayName = sciElement != null ? sciElement.Name : "...";

       // Each loop step prepends the next enclosing class, so Inner nested in Mid nested in Outer
       // shows "Outer.Mid.Inner", each part with its own template parameters.
       if ( this.sciElement is SciClass )
       {
          // calculate the name of the class plus its type parameters
          displayName = getNameWithTemplateParameters((SciClass)this.sciElement);

          // add for each containingclass a dot and his name to displayName
          for (SciClass containingClass = (SciClass)this.sciElement; containingClass.ContainingClass != null;
               containingClass = containingClass.ContainingClass)
              displayName = String.Format("{0}.{1}", getNameWithTemplateParameters(containingClass.ContainingClass), displayName);
       }
       else if ( this.sciElement is SciTypeDef )
       {
          // A typedef shows as alias(target), e.g. "IntList(List)"; if the target resolves to
          // null, only the alias name shows.
          SciElement selem = resolveAliasToTemplate(((SciTypeDef)sciElement).OriginalType.ReferencedElement);

          if (selem != null)
          	displayName = String.Format("{0}({1})", sciElement.Name, selem.Name);
       }

       return displayName;
    }
    //------------------------------------------------------------------

    protected virtual String getTooltip() 
    {
       String tooltip = null;

       if ( sciElement is SciClass )
       {
          // identical with getNameWithTemplateParameters except for cpp's multiple namespaces
          tooltip  = getQNameWithTemplateParameters((SciClass)this.sciElement);
       }
       
       return tooltip;
    }

    //------------------------------------------------------------------

    public static string getNameWithTemplateParameters(SciClass c)
    {
        return TVUtil.cppStripTemplateBraces(c.Name) + TVUtil.getTemplateParameters (c);
    }

    public static string getQNameWithTemplateParameters(SciClass c)
    {
    	string qn = c.QualifiedName;

    	// Everything from the first '<' on is cut and replaced by TVUtil's parameter text, so
    	// "A.Vec<int>" becomes "A.Vec" plus that text. Names without '<' are kept whole.
    	int pos = qn.IndexOf('<');

    	if (pos != -1)
    		qn = qn.Substring(0, pos);

    	return qn + TVUtil.getTemplateParameters(c);
    }

    //------------------------------------------------------------------

    /// <summary>
    /// the sciproject's root-namespace holds Typedefs, that are something like aliases
    /// these are being resolved in this routine.
    /// for inheritance-lookups we have to find the helper-"template instantiations" too,
    /// so we have two routines: "resolveAlias" and "resolveAliasToTemplate"
    /// </summary>
    //------------------------------------------------------------------

    internal static SciElement resolveAlias(SciElement sciElement)
    {
        // Follows typedef after typedef until a non-typedef is reached, then wraps it.
        // resolveTemplate differs by skipping this alias step.
        while (sciElement is SciTypeDef)
            sciElement = ((SciTypeDef)sciElement).OriginalType.ReferencedElement;

        return SciElementWrapper.wrap(sciElement);
    }

    internal static SciElement resolveAliasToTemplate(SciElement sciElement)
    {
      SciElement selem = resolveAlias(sciElement);

      // The alias result is then unwound through template instantiations down to the template
      // itself.
      while (selem is SciTemplateInstantiation)
        selem = ((SciTemplateInstantiation)selem).InstantiatedTemplate;

      return SciElementWrapper.wrap(selem);
    }

    //------------------------------------------------------------------
    // Routine used by Base-to-Derived - children to locate the right templateinstantiations

    protected SciElement resolveTemplate(SciElement sciElement)
    {
        while (sciElement is SciTemplateInstantiation)
            sciElement = ((SciTemplateInstantiation)sciElement).InstantiatedTemplate;

        return SciElementWrapper.wrap(sciElement);
    }

    //------------------------------------------------------------------

    protected IEnumerable getInheritances(SciElement sciElement)
    {
        if (sciElement is SciClass)
            return ((SciClass)sciElement).Inheritances;

        else if (sciElement is SciTypeDef)
        {
            SciElement res = resolveAliasToTemplate(((SciTypeDef)sciElement).OriginalType.ReferencedElement);

            if (res is SciClass)
                return ((SciClass)res).Inheritances;
        }

        return EMPTY_ENUMERABLE;
    }

    //------------------------------------------------------------------


    protected virtual List<SciTreeNode> GetChildren() { return null; }
    public virtual SciTreeNode[] GetParents()  { return null; }

    protected internal SciElement SciElement {
    	get {
    		return sciElement;
    	}
    }

    protected virtual SciTreeNode makeSciTreeNode(SciElement sciElement) {
      // Needs a public constructor taking exactly one SciElement on the runtime type; without one,
      // ci is null and the Invoke call throws.
      ConstructorInfo ci = GetType().GetConstructor( new Type[]{ typeof(SciElement)} );
      return ci.Invoke( new Object[]{ SciElementWrapper.wrap(sciElement) } ) as SciTreeNode;
    }

    //------------------------------------------------------------------
    // recognize global namespaces

    private String getBriefName(String text, out bool global)
    {
        String strippedName = text;
        global = false;

        // The prefix is 8 characters, so "globals Foo" yields "Foo" with global set to true.
        if (text.StartsWith("globals "))
        {
           strippedName = text.Substring(8);
           global = true;
        }

        return strippedName;
    }

    private readonly Regex re_globals = new Regex(@"^globals\s(?<gcn>.*)$", RegexOptions.Compiled | RegexOptions.CultureInvariant);

    private String getNamespace()
    {
        // Namespace nodes use their own qualified name. Other nodes are cast to SciClass and use
        // the containing namespace's qualified name, and a typedef falls back to the simple name
        // of its target class's namespace.
        String ns = TVUtil.isNamespace(this.SciElement) ? this.SciElement.QualifiedName
                         : ((SciClass)this.SciElement).ContainingNamespace != null
                         ? ((SciClass)this.SciElement).ContainingNamespace.QualifiedName : null;

        if (ns == null && TVUtil.isTypedef(this.SciElement))
        {
            SciElement selem = resolveAliasToTemplate(this.SciElement);

            if (TVUtil.isClass(selem))
                ns = ((SciClass)selem).ContainingNamespace.Name;
        }

        return ns;
    }

    //------------------------------------------------------------------
    // compares SciTreeNodes: within project, "globals" always follow

    public override int CompareTo(Object obj)
    {
        bool glob1, glob2;

        String name1 = getBriefName(this.Text, out glob1);
        String name2 = getBriefName(((SciTreeNode)obj).Text, out glob2);

        // When exactly one node is global, that one sorts after, so "globals X" against "Y" gives
        // 1.
        if (glob1 ^ glob2)
            return glob1 ? 1 : -1;

        // String.Compare places null before any string, so nodes without a namespace come first.
        int ndnameDiff = String.Compare(this.getNamespace(), ((SciTreeNode)obj).getNamespace());

        if (ndnameDiff != 0)
            return ndnameDiff;

        // Within one namespace, namespace nodes precede other kinds, and only then do brief names
        // decide.
        if ((this.SciElement.Kind == SciElementKind.NAMESPACE) ^ (((SciTreeNode)obj).SciElement.Kind == SciElementKind.NAMESPACE))
            return this.SciElement.Kind == SciElementKind.NAMESPACE ? -1 : 1;

        return String.Compare(name1, name2);
    }




    /// <summary>
    /// Every node reports itself expandable unless a subclass overrides this, as the separator node
    /// does.
    /// </summary>
    public override Boolean canExpand() { return true; }
} // class
}
