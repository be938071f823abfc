/*
 * Walks a code model level by level to gather its class-like elements. collectClasses wraps the
 * root's direct children, then keeps each level's elements whose kind is a class, struct, union,
 * record, interface, aspect or similar. It gathers their nested classes, namespaces and typedefs
 * into the next level and stops when a level yields no children. getClassesAndNamespaces picks
 * which child collection each element exposes. isFiltered is consulted at every step but returns
 * false for every object.
 */
namespace ClassBrowser.impl.view
{
  using System.Collections;
  using System.Collections.Generic;
  using Elrevia.SCI;

  public class Utils
  {
    public static List<SciClass> collectClasses(SciContainer root)
    {
      List<SciClass> ret = new List<SciClass>();

      foreach (SciElement e in Utils.getClassesAndNamespaces((SciElement)root))
      {
        SciClass sciClass = (SciClass) SciElementWrapper.wrap(e);
        if ((null != sciClass) && !Utils.isFiltered(sciClass))
        {
          ret.Add(sciClass);
        }
      }

      // classes accumulates across all levels, while nextLevel is replaced each pass; for example,
      // a root holding class A with nested class B adds A and queues B on the first pass, adds B
      // on the second, then finds no children and returns [A, B].
      List<SciClass> nextLevel = new List<SciClass>();
      List<SciClass> classes = new List<SciClass>();
      while (true)
      {
        ret.ForEach(delegate(SciClass q)
        {
          switch (q.Kind)
          {
            case SciElementKind.EK_TYPECLASS:
            case SciElementKind.EK_TYPESTRUCT:
            case SciElementKind.EK_TYPEUNION:
            case SciElementKind.EK_TYPECLASSUNIT:
            case SciElementKind.EK_TYPECLASSRECORD:
            case SciElementKind.EK_DELPHIPROPERTIESECTION:
            case SciElementKind.EK_TYPECLASSINTERFACE:
            case SciElementKind.EK_TYPEINTERFACE:
            case SciElementKind.EK_TYPEASPECT:
              if (!Utils.isFiltered(q))
              {
                classes.Add(q);
              }
              break;
          }
          
          foreach (SciElement matches in Utils.getClassesAndNamespaces(q))
          {
            if ((matches is SciClass) || (matches is SciNamespace) || (matches is SciTypeDef))
            {
              if (!isFiltered(matches))
              {
                nextLevel.Add((SciClass) SciElementWrapper.wrap(matches));
              }
            }
          }
        }
        );
        if (nextLevel.Count > 0)
        {
          ret = nextLevel;
          nextLevel = new List<SciClass>();
        }
        else
        {
          return classes;
        }
      }
    }

    public static bool isFiltered(SciObject o)
    {
      return false;
    }

    /// <summary>
    /// A wrapper is unwrapped first; classes yield their nested Classes, typedefs yield an empty
    /// sequence so the walk ends there, and anything else is read as a container's Objects.
    /// </summary>
    public static IEnumerable getClassesAndNamespaces(SciElement co)
    {
      SciElement e = co;

      if (co is SciElementWrapper)
      {
        e = ((SciElementWrapper) (co)).AsSciElement;
      }

      if (e is SciClass)
      {
        return ((SciClass) (e)).Classes;
      }

      if (e is SciTypeDef)
      {
        return SciElementWrapper.EMPTY_ENUMERABLE;
      }

      return ((SciContainer) (co)).Objects;
    }
  }
}
