/*
 * Static helpers for sequences: mapping, filtering, folding, searching, positional access, zipping
 * and reversing. The IList-returning Map, Map2, Filter, FilterNot and Fetch copy results at once
 * into a new ArrayList. The generic Map, Iterate, Revert, Zip and ToTyped are iterators: they do
 * no work until enumerated, and they repeat it on each enumeration. The equality searches call
 * Equals on each element, so those elements must be non-null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Elrevia.SCI.Impl.Common.Tuples;

namespace Elrevia.SCI.Impl.Common
{
  public class AlgUtil
  {
    /// <summary>
    /// TwoParam&lt;T&gt; and TwoParam type the accumulator but leave each element as object, which
    /// is the shape Fold needs over non-generic sequences.
    /// </summary>
    public delegate object To(object o);
    public delegate object To2(object o, object param);
    public delegate T2 To<T1, T2>(T1 o);
    public delegate bool ToBool<T>(T o);
    public delegate T3 TwoParam<T1, T2, T3> (T1 o1, T2 o2);
    public delegate object TwoParam(object o1, object o2);
    public delegate T TwoParam<T>(T o1, object o2);
    public static IList Map(IEnumerable e, To mapFunction)
    {
      ArrayList l = new ArrayList();
      foreach (object o in e)
        l.Add(mapFunction(o));
      return l;
    }
    /// <summary>
    /// Lazy, so mapFunction runs only as the result is enumerated.
    /// </summary>
    public static IEnumerable<T2> Map<T1, T2> (IEnumerable<T1> e, To<T1, T2> mapFunction)
    {
      foreach (T1 o in e)
        yield return mapFunction(o);
    }
    /// <summary>
    /// Same as Map, but passes the same param as the second argument on every call.
    /// </summary>
    public static IList Map2(IEnumerable e, To2 mapFunction, object param)
    {
      ArrayList l = new ArrayList();
      foreach (object o in e)
        l.Add(mapFunction(o, param));
      return l;
    }
    public static IList Filter(System.Collections.IEnumerable e, To<object, bool> f)
    {
      ArrayList l = new ArrayList();
      foreach (object o in e)
        if (f(o))
          l.Add(o);
      return l;
    }
    /// <summary>
    /// The foreach casts each element to T, so an element of another type throws
    /// InvalidCastException.
    /// </summary>
    public static IList FilterNot<T>(System.Collections.IEnumerable e, To<T, bool> f)
    {
      ArrayList l = new ArrayList();
      foreach (T o in e)
        if (!f(o))
          l.Add(o);
      return l;
    }
    /// <summary>
    /// Left fold: with init 0, an adding tp and the list 1,2,3, the result is ((0+1)+2)+3 = 6. An
    /// empty list returns init unchanged.
    /// </summary>
    public static object Fold(IEnumerable list, object init, TwoParam tp)
    {
      foreach (object o in list)
        init = tp(init, o);
      return init;
    }
    public static T Fold<T> (IEnumerable list, T init, TwoParam<T> tp)
    {
      foreach (object o in list)
        init = tp(init, o);
      return init;
    }
    public static T1 Fold<T1, T2> (IEnumerable<T2> list, T1 init, TwoParam<T1, T2, T1> tp)
    {
      foreach (T2 o in list)
        init = tp(init, o);
      return init;
    }

    /// <summary>
    /// The first element is the seed, so an empty sequence throws and a single element comes back
    /// without calling to. For 5,3,2 with subtraction: (5-3)-2 = 0.
    /// </summary>
    public static T FoldL<T> (IEnumerable<T> list, TwoParam<T, T, T> to)
    {
      var enumerator = list.GetEnumerator();
      if (!enumerator.MoveNext())
        throw new Exception("Enumeration should contain at least one member");

      T result = enumerator.Current;
      while (enumerator.MoveNext())
        result = to(result, enumerator.Current);

      return result;
    }

    /// <summary>
    /// Yields init, then to(init) and so on, stopping at the first null. A null init yields
    /// nothing.
    /// </summary>
    public static IEnumerable<T> Iterate<T> (T init, To<T, T> to) where T : class
    {
      for (T o = init; o != null; o = to(o))
        yield return o;
    }

    /// <summary>
    /// The first MoveNext buffers the whole input before yielding anything, so the input must be
    /// finite.
    /// </summary>
    public static IEnumerable<T> Revert<T> (IEnumerable<T> input)
    {
      var list = new List<T>();
      foreach (var item in input)
        list.Add(item);

      for (int i = list.Count - 1; i >= 0; --i)
        yield return list[i];
    }

    public static void FindSibling<T>(IEnumerable en, T anchor, out T pred, out T succ)
    {
      object pr, suc;
      FindSibling(en, anchor, out pr, out suc);
      pred = (T)pr;
      succ = (T)suc;
    }

    /// <summary>
    /// Only the first match counts. For a,b,c with anchor b: pred is a and succ is c. If the anchor
    /// is first, pred is null. If it is last or absent, succ is null, and if it is absent, pred is
    /// null too.
    /// </summary>
    public static void FindSibling(IEnumerable en, object anchor, out object pred, out object succ)
    {
      pred = null;
      succ = null;
      // A null sequence gives two nulls instead of throwing.
      if (en == null)
        return;
      object prev = null;
      IEnumerator enm = en.GetEnumerator();
      while (enm.MoveNext())
      {
        object o = enm.Current;
        if (o.Equals(anchor))
        {
          pred = prev;
          // After the match, the enumerator moves only once more, and break leaves succ null at
          // the end.
          if (enm.MoveNext())
          {
            succ = enm.Current;
            return;
          }
          else
            break;
        }
        prev = o;
      }
    }
    /// <summary>
    /// Returns the zero-based position of the first equal element, or -1.
    /// </summary>
    internal static int Find(System.Collections.IEnumerable e, object o)
    {
      int n = 0;
      foreach (object i in e)
      {
        if (i.Equals(o))
          return n;
        n++;
      }
      return -1;
    }
    /// <summary>
    /// Returns null when nothing matches, which is the same result as a matching null element.
    /// </summary>
    public static object Find(IEnumerable e, ToBool<object> pred)
    {
      foreach (object o in e)
        if (pred(o))
          return o;
      return null;
    }

    public delegate T Create<T> ();
    public delegate T InvokeDlg<T> ();
      
    public static T FindOrNull<T>(IEnumerable<T> e, ToBool<T> pred) where T : class
    {
      return Find<T>(e, pred, () => null);
    }
    public static T Find<T>(IEnumerable<T> e, ToBool<T> pred)
    {
      // Throws an Exception with the text "Not found" when no element matches.
      return Find<T>(e, pred, () => { throw new Exception("Not found"); } );
    }
    /// <summary>
    /// def runs only when no element matches.
    /// </summary>
    public static T Find<T>(IEnumerable<T> e, ToBool<T> pred, Create<T> def)
    {
      foreach (T o in e)
        if (pred(o))
          return o;
      return def();
    }
    /// <summary>
    /// Built on FindOrNull, so a matching null element counts as absent.
    /// </summary>
    public static bool Contains<T>(IEnumerable<T> e, ToBool<T> pred) where T : class
    {
      return FindOrNull(e, pred) != null;
    }
    /// <summary>
    /// Zero-based, because the check compares n before it is decremented. For n=2 over a,b,c, the
    /// checks are 2, 1, 0, giving c. A negative n or one past the end gives null.
    /// </summary>
    public static object Nth(IEnumerable e, int n)
    {
      foreach (object o in e)
        if (n-- == 0)
          return o;
      return null;
    }

    public static T Nth<T> (IEnumerable<T> e, int n) where T : class
    {
      foreach (T o in e)
        if (n-- == 0)
          return o;
      return null;
    }
    /// <summary>
    /// Walks the whole sequence and returns null when it is empty.
    /// </summary>
    public static T Last<T> (IEnumerable<T> e) where T : class
    {
      T r = null;
      foreach (T o in e)
        r = o;
      return r;
    }
    public static object Last (IEnumerable e)
    {
      object r = null;
      foreach (object o in e)
        r = o;
      return r;
    }
    public static int Count (IEnumerable e)
    {
      int n = 0;
      foreach (object o in e)
        n++;
      return n;
    }
    public static IList Fetch(IEnumerable list)
    {
      ArrayList c = new ArrayList();
      foreach (object o in list)
        c.Add(o);
      return c;
    }

    /// <summary>
    /// Stops at the shorter input, so 3 and 5 elements give 3 pairs. Both enumerators advance each
    /// round.
    /// </summary>
    public static IEnumerable<T<T1, T2>> Zip<T1, T2>(IEnumerable<T1> a, IEnumerable<T2> b)
    {
      var ea = a.GetEnumerator();
      var eb = b.GetEnumerator();
      bool ma = ea.MoveNext();
      bool mb = eb.MoveNext();
      while (ma && mb)
      {
        yield return Elrevia.SCI.Impl.Common.Tuples.T.Make(ea.Current, eb.Current);
        ma = ea.MoveNext();
        mb = eb.MoveNext();
      }
    }

    /// <summary>
    /// Casts lazily, so a wrong element type throws during enumeration.
    /// </summary>
    public static IEnumerable<T> ToTyped<T> (IEnumerable e)
    {
      foreach (T o in e)
        yield return o;
    }

    public static T Invoke<T>(InvokeDlg<T> p)
    {
      return p();
    }
  }
}
