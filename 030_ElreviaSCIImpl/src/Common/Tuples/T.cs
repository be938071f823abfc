/*
 * Immutable holders for two or three values, with a static T class whose Make methods build them
 * with inferred type arguments and whose Unpack splits a two-value holder into out parameters.
 */
namespace Elrevia.SCI.Impl.Common.Tuples
{
  public class T<T1, T2, T3>
  {
    public readonly T1 first;
    /// <summary>
    /// The middle constructor argument is stored here, not in second: Make(a, b, c) gives first =
    /// a, list = b, second = c.
    /// </summary>
    public readonly T2 list;
    public readonly T3 second;

    public T(T1 first, T2 list,T3 second)
    {
      this.first = first;
      this.second = second;
      this.list = list;
    }
  }
  public class T<T1, T2>
  {
    public readonly T1 t1;
    public readonly T2 t2;

    public T(T1 t1, T2 t2)
    {
      this.t1 = t1;
      this.t2 = t2;
    }
}
  public static class T
  {
    static public T<T1, T2> Make<T1, T2>(T1 t1, T2 t2)
    {
      return new T<T1, T2>(t1, t2);
    }
    static public T<T1, T2,T3> Make<T1, T2,T3>(T1 t1, T2 t2,T3 t3)
    {
      return new T<T1, T2, T3>(t1, t2, t3);
    }

    static public void Unpack<T1,T2>(T<T1, T2> input, out T1 t1, out T2 t2)
    {
      t1 = input.t1;
      t2 = input.t2;
    }
  }
}
