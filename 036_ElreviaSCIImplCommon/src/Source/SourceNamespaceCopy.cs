/*
 * Holds a namespace captured by a copy or cut and, on paste, rebuilds it under a target namespace.
 * PasteTo clones the tree through Copy, which maps each copied source class to its clone; nested
 * classes are then added to that map, and references inside each clone that point at a copied
 * class are redirected to that class's clone. After a cut, the first paste deletes the original
 * and keeps the clone as the new source. As a namespace element the class is an inert placeholder,
 * with most members returning null, false or empty stubs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Elrevia.SCI;
using Elrevia.SCI.Impl.Common.Tuples;

namespace Elrevia.SCI.Impl.Common.Source
{
  public class SourceNamespaceCopy : SciNamespace
  {
    /// <summary>
    /// The namespace the next paste copies; after a cut it becomes the pasted clone.
    /// </summary>
    private SciNamespace referencedNamespace;
    /// <summary>
    /// Cleared on the first paste of a cut, so a later paste copies instead of deleting again.
    /// </summary>
    private bool isCut;
    private UserData userData;

    internal SourceNamespaceCopy(SciNamespace referencedNamespace, bool isCut)
    {
      this.referencedNamespace = referencedNamespace;
      this.isCut = isCut;
    }

    /// <summary>
    /// Returns the namespace created inside ns; the map, keyed by original class, lets references
    /// between copied classes be kept inside the copy.
    /// </summary>
    internal SciNamespace PasteTo(SciNamespace ns)
    {
      var map = new Dictionary<SciClass, SciClass>();
      var newCloned = Copy(referencedNamespace, ns, map);
      
      // Iterates a snapshot because AddInnerClassToMap adds entries to map, and changing a
      // Dictionary while enumerating it throws InvalidOperationException.
      foreach (var p in new List<KeyValuePair<SciClass, SciClass>>(map)) 
      {
        AddInnerClassToMap(p.Key, p.Value, map);
      }
      
      foreach (var item in map)
      {
        var oldClassReferences = new Collector();
        ((SciElement)item.Key).VisitReferences(oldClassReferences.Visit);
        var newClassReference = new Collector();
        ((SciElement)item.Value).VisitReferences(newClassReference.Visit);
        // References are paired by visit order, so the copy must list them in the same order as
        // the original. Example: if copied class A refers to copied class B, the reference in A's
        // clone is set to B's clone; references to unmapped classes stay as copied.
        foreach (var refs in AlgUtil.Zip(oldClassReferences.res, newClassReference.res))
        {
          var referencedElement = refs.t1.ReferencedElement as SciClass;
          if (referencedElement != null && map.TryGetValue(referencedElement, out var res))
            refs.t2.ReferencedElement = res;
        }
      }
      
      if (isCut)
      {
        isCut = false;
        referencedNamespace.Delete();
        referencedNamespace = newCloned;
      }

      return newCloned;
    }

 
    /// <summary>
    /// Pairs nested classes by position, depth first; map.Add throws ArgumentException if a class
    /// is already a key.
    /// </summary>
    private static void AddInnerClassToMap(SciClass original, SciClass copy, Dictionary<SciClass, SciClass> map)
    {
      foreach (var t in AlgUtil.Zip(AlgUtil.ToTyped<SciClass>(original.Classes), AlgUtil.ToTyped<SciClass>(copy.Classes)))
      {
        map.Add(t.t1, t.t2);
        AddInnerClassToMap(t.t1, t.t2, map);
      }
    }
    
    /// <summary>
    /// Only SourceClass instances are copied and mapped; other classes are skipped, and
    /// sub-namespaces recurse into the new namespace with the same map.
    /// </summary>
    private static SciNamespace Copy(SciNamespace ns, SciNamespace to, Dictionary<SciClass, SciClass> map)
    {
      SciNamespace newNS = to.Project.GetFactory().NewNamesapce();
      newNS.Name = ns.Name;
      // Classes and the origin name are added to the object Paste returns, not the factory's
      // instance.
      newNS = (SciNamespace)to.Paste(newNS, null, true);
      newNS.UserData["namespace_origin_qn"] = (object) ns.QualifiedName;
      foreach (SciClass source1 in ns.Classes)
      {
        var source = source1 as SourceClass;
        if (source != null)
        {
          var newClass = (SciClass) newNS.Paste(((SciObject) source).Copy(), null, false);
          map.Add(source, newClass);
        }
      }
      foreach (SciNamespace source2 in ns.Namespaces)
        Copy(source2, newNS, map);
      return newNS;
    }

 
    IEnumerable SciNamespace.Namespaces => null;

    IEnumerable SciNamespace.NamespaceDeclarations => null;

    IEnumerable SciNamespace.Classes => null;

    SciNamespace SciNamespace.ParentNamespace() => null;

    SciElementKind SciElement.Kind => SciElementKind.ekNamespaceRef;

    SciElement SciElement.MoveTo(SciContainer targetContainer, SciObject anchor, bool before) => null;

    SciTagList SciElement.TagList => new SourceTagListStub();

    SciProperties SciElement.SciProperties => new SourcePropertiesEmpty();

    long SciElement.TimeStamp => 0;

    string SciElement.Name
    {
      get => null;
      set
      {
      }
    }

    bool SciElement.Deleted => false;

    string SciElement.DeclarationText => null;

    bool SciElement.CanMoveTo(SciContainer targetContainer, SciObject anchor, bool before) => false;

    string SciElement.QualifiedName => null;

    bool SciElement.CanSetName(string name) => true;

    void SciElement.VisitReferences(SciReferenceVisitor visitor, bool inDelarationsOnly)
    {
    }

    void SciElement.VisitReferences(SciReferenceVisitor visitor, SciElement referencedElement)
    {
    }

    void SciElement.VisitReferences(SciReferenceVisitor visitor)
    {
    }

    bool SciElement.IsPersistent => false;

    bool SciObject.ReadOnly => false;

    SciTextPositions SciObject.Positions => new SciTextPositions();

    SciObject SciObject.Copy() => null;

    SciScope SciObject.ContainingScope => null;

    SciFile SciObject.ContainingFile => null;

    bool SciObject.CanReplace(SciObject newObj) => false;

    SciObject SciObject.Replace(SciObject newObj) => null;

    SciObject SciObject.Cut() => null;

    bool SciObject.CanDelete() => true;

    void SciObject.Delete()
    {
    }

    bool SciObject.CanCut() => false;

    /// <summary>
    /// Created lazily so user data can be stored on this otherwise empty element.
    /// </summary>
    SciUserData SciObject.UserData
    {
      get
      {
        if (this.userData == null)
          this.userData = new UserData();
        return this.userData;
      }
    }

    SciProject SciObject.Project => null;

    string SciObject.GetText() => null;

    string SciObject.Language => this.referencedNamespace.Language;

    bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before) => true;

    SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before) => null;

    IEnumerable SciContainer.Objects => null;

    private SciObject AsSciObject => this;

    private SciElement AsSciElement => this;

    private SciNamespace AsSciNamespace => this;

    private SciContainer AsSciContainer => this;
    
    /// <summary>
    /// Keeps references in visit order so the original's and the clone's lists can be paired by
    /// index.
    /// </summary>
    private class Collector
    {
      public readonly List<SciReference> res = new List<SciReference>();

      public void Visit(SciReference r) => res.Add(r);
      
    }
  }
}
