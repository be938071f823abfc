/*
 * Provides naming helpers for the source model. It builds a namespace declaration's dotted full
 * name, checks whether a proposed name or signature would clash inside a container, and derives
 * the next numbered name. It also extracts a node's doc comment text. The clash checks use a
 * comparator supplied by the caller, so the caller decides how names compare.
 */
using System;
using Elrevia.SCI;
using Elrevia.SCI.Impl;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Util;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl.Common.Tuples;

namespace Elrevia.SCI.Impl.Common
{
public class SourceUtil
{
  internal static readonly string UNDEFINED = "undefined";

  /// <summary>
  /// Walks outward while the containing scope is a namespace declaration, prepending each name: "B"
  /// declared inside "A" gives "A.B". A null declaration gives an empty string.
  /// </summary>
  internal static string NamespaceDeclarationFullName(SciNamespaceDeclaration decl)
  {
    string s = String.Empty;
    while (decl != null)
    {
      if (s.Length == 0)
        s = decl.Name;
      else
        s = decl.Name + '.' + s;
      decl = decl.ContainingScope as SciNamespaceDeclaration;
    }
    return s;
  }

  /// <summary>
  /// A name equal to the container's own name is rejected first; for a class part, the name of its
  /// class is used.
  /// </summary>
  public static bool IsSafeSignature(string name, string signature, SciContainer container, NameEqual name_comparator)
  {
    if (container is SciClassPart) // This is for intellisenses in class parts.
    {
      if (name_comparator(((SciClassPart) container).CorrespondingClass.Name, name))
        return false;
    }
    else
    {
      if (name_comparator(((SciElement) container).Name, name))
        return false;
    }

    return IsSafeSignatureIgnoreName(name, signature, container, name_comparator);
  }

  /// <summary>
  /// Functions are compared by signature, so an overload with the same name but another signature
  /// passes. Other elements are compared by name, and non-elements are ignored.
  /// </summary>
  internal static bool IsSafeSignatureIgnoreName(string name, string signature, SciContainer container, NameEqual name_comparator)
  {
    foreach (SciObject sciObject in container.Objects)
    {
      if (sciObject is SciFunction)
      {
        if (name_comparator(((SciMember) sciObject).Signature, signature))
          return false;
      }
      else if (sciObject is SciElement)
      {
        if (name_comparator(((SciElement) sciObject).Name, name))
          return false;
      }
    }

    return true;
  }

  /// <summary>
  /// Declared elements and inheritance texts are compared with plain Equals rather than the
  /// comparator. Forward class declarations are skipped.
  /// </summary>
  public static bool IsSafeClassName(string name, SciClass clazz, SciContainer container, NameEqual nameComparator)
  {
    foreach (SciElement elem in clazz.DeclaredElements)
    {
      if (elem.Kind != SciElementKind.seForwardClassDeclaration && elem.Name.Equals(name))
        return false;
    }
    foreach (SciInheritance inheritance in clazz.Inheritances)
    {
      if (inheritance.GetText().Equals(name))
        return false;
    }
    return IsSafeName(name, container, nameComparator);
  }

  /// <summary>
  /// Moves the check to the real scope: a namespace declaration becomes its namespace, a class part
  /// becomes its class, and a file becomes the project's default namespace. A file without a
  /// project checks only its own objects. A missing namespace or class gives false.
  /// </summary>
  public static bool IsSafeName(string name, SciContainer container, NameEqual nameComparator)
  {
    if (container is SciNamespaceDeclaration)
    {
      SciNamespaceDeclaration ns = (SciNamespaceDeclaration) container;
      SciNamespace nsp = ns.Namespace;
      if (nsp != null)
        container = nsp;
      else
        return false;
    }
    else if (container is SciFile)
    {
      SourceFile file = (SourceFile) container;
      if (file.project == null)
        return !IsContainerContainsName(name, container, nameComparator);

      container = (SciContainer) file.project.Find(file.project.DefaultNamespace);
    }
    else if (container is SciClassPart)
    {
      SciClassPart cp = (SciClassPart) container;
      SciClass cl = cp.CorrespondingClass;
      if (cl != null)
        container = cl;
      else
        return false;
    }

    if (nameComparator(((SciElement) container).Name, name))
      return false;

    if (IsContainerContainsName(name, container, nameComparator))
      return false;

    return true;
  }

  public static bool IsContainerContainsName(string name, SciContainer container, NameEqual nameComparator)
  {
    foreach (SciObject sciObject in container.Objects)
    {
      if (sciObject is SciElement)
      {
        if (nameComparator(((SciElement) sciObject).Name, name))
          return true;
      }
    }

    return false;
  }

  /// <summary>
  /// Increments the trailing digits, or appends 1: "item9" becomes "item10", "item" becomes "item1"
  /// and "a007" becomes "a8", losing the zeros. Null or empty input gives null. Int32.Parse throws
  /// when the digit run exceeds the int range.
  /// </summary>
  public static string NextAutomaticName(string prevName)
  {
    if (prevName == null || String.Empty.Equals(prevName))
      return null;

    int i = prevName.Length;
    while (--i >= 0 && Char.IsNumber(prevName, i))
      ;
    int start = i + 1;

    string prefix = prevName.Substring(0, start);
    int number = 0;
    if (start < prevName.Length)
    {
      number = Int32.Parse(prevName.Substring(start));
    }
    number++;
    return prefix + number;
  }
  
  /// <summary>
  /// Defaults to wrapping the text in a doc element.
  /// </summary>
  public static string GetDocComentText(INode n, IFileUpdater fu, Helper h)
  {
    return GetDocComentText(n,fu,h,true);
  }  

  /// <summary>
  /// The comment span runs from t1 up to t2 in the file text. Its inner text is extracted and
  /// optionally wrapped.
  /// </summary>
  public static string GetDocComentText(INode n, IFileUpdater fu, Helper h, bool wrapWithDocTag)
  {
    T<int, int> pos = h.Characteristics.GetComentPos(n, fu);
    string comment = fu.FileText.Substring(pos.t1, pos.t2 - pos.t1);
    string text = h.Characteristics.GetComentInnerText(comment);
    if (!wrapWithDocTag)    
      return text;

    return "<doc>" + text + "</doc>";
  }
}
}
