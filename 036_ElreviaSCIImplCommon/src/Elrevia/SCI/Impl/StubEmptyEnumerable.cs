/*
 * Supplies shared empty sequences: a non-generic and a generic enumerable, each exposed through
 * one static Instance. Every GetEnumerator call hands back the same enumerator. Because that
 * enumerator keeps no position, sharing it never mixes up separate loops. MoveNext always reports
 * no element, so any foreach over Instance ends at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Elrevia.SCI.Impl
{
  public class StubEmptyEnumerable : IEnumerable
  {
    /// <summary>
    /// Behaves like an enumerator that has no elements: MoveNext is always false and Current always
    /// throws InvalidOperationException.
    /// </summary>
    private class EmptyEnumerator : IEnumerator
    {
      #region IEnumerator Members

      /// <summary>
      /// With no position to track, Reset has nothing to rewind.
      /// </summary>
      void IEnumerator.Reset()
      {
      }

      object IEnumerator.Current
      {
        get
        {
          throw new InvalidOperationException();
        }
      }

      bool IEnumerator.MoveNext()
      {
        return false;
      }

      #endregion
    }

    /// <summary>
    /// Without an access modifier this constructor is private, so the static Instance is the only
    /// way to obtain an object.
    /// </summary>
    StubEmptyEnumerable()
    {
    }

    private static StubEmptyEnumerable theInstance = new StubEmptyEnumerable();
    /// <summary>
    /// One enumerator serves every caller; this works only because it holds no state.
    /// </summary>
    private static IEnumerator emptyEnumerator = new EmptyEnumerator();

    public static IEnumerable Instance
    {
      get { return theInstance; }
    }

    #region IEnumerable Members
    IEnumerator IEnumerable.GetEnumerator()
    {
      return emptyEnumerator;
    }
    #endregion
  }

  /// <summary>
  /// Each closed type such as StubEmptyEnumerable&lt;string&gt; gets its own static instance and
  /// enumerator.
  /// </summary>
  public class StubEmptyEnumerable<T> : IEnumerable<T>
  {
    StubEmptyEnumerable()
    {
    }

    private static StubEmptyEnumerable<T> theInstance = new StubEmptyEnumerable<T>();
    /// <summary>
    /// The same object answers both the generic and the non-generic GetEnumerator.
    /// </summary>
    private static IEnumerator<T> emptyEnumerator = new EmptyEnumerator<T>();

    public static IEnumerable<T> Instance
    {
      get { return theInstance; }
    }

    #region IEnumerable<T> Members

    IEnumerator<T> IEnumerable<T>.GetEnumerator()
    {
      return emptyEnumerator;
    }

    #endregion

    #region IEnumerable Members

    IEnumerator IEnumerable.GetEnumerator()
    {
      return emptyEnumerator;
    }

    #endregion

    /// <summary>
    /// Declared with its own parameter T1 and instantiated with T; Dispose is empty because nothing
    /// is held.
    /// </summary>
    private class EmptyEnumerator<T1> : IEnumerator<T1>
    {
      #region IEnumerator Members

      void IEnumerator.Reset()
      {
      }

      T1 IEnumerator<T1>.Current
      {
        get
        {
          throw new InvalidOperationException();
        }
      }

      object IEnumerator.Current
      {
        get
        {
          throw new InvalidOperationException();
        }
      }

      bool IEnumerator.MoveNext()
      {
        return false;
      }
      
      #endregion
      #region IDisposable Members

      void IDisposable.Dispose()
      {
      }

      #endregion
    }
  }
}
