/*
 * Holds SciObject items with no duplicates in a hash-based set from SupportClass; the language
 * helpers use it to remember classes already visited during inheritance walks. elements returns
 * the inner set itself rather than a copy. Two BaseSets are equal when their contents are equal,
 * and the hash code comes from the inner set.
 */
namespace com.elrevia.refactoring.plugins.util.sci.collections
{
	
	using System;
	using SciObject = Elrevia.SCI.SciObject;
	
	/// <summary>
	/// This class represents true Set with no duplicate elements
	/// </summary>
	public class BaseSet
	{
		protected internal SupportClass.SetSupport mySet = new SupportClass.HashSetSupport();
		internal static BaseSet EMPTY = new BaseSet();
		public bool Empty
		{
			get
			{
				return mySet.Count == 0;
			}
		}

		public bool add(SciObject o)
		{
			return mySet.Add(o);
		}
		
		public void  addAll(System.Collections.ICollection c)
		{
			mySet.AddAll(c);
		}
		
		public System.Collections.ICollection elements()
		{
			return mySet;
		}
		
		public bool contains(System.Object o)
		{
			return mySet.Contains(o);
		}
		
		public int size()
		{
			return mySet.Count;
		}
		
		public void  clear()
		{
			mySet.Clear();
		}
		
		public void  dump(System.String title)
		{
		}
		
		public void  dump(System.String title, bool indent)
		{
		}
		
		protected internal void  dump(System.Object o)
		{
			com.elrevia.refactoring.diagnostic.Diagnostic.trace(toString(o));
		}

		/// <summary>
		/// Compares contents through SupportClass.EqualsSupport; an object that is not a BaseSet is
		/// never equal.
		/// </summary>
		public override bool Equals(System.Object o)
		{
			if (this == o)
				return true;
			else if (o is BaseSet)
				return SupportClass.EqualsSupport.Equals(mySet, ((BaseSet) o).mySet);
			else
				return false;
		}

		public override int GetHashCode()
		{
			return mySet.GetHashCode();
		}
		
		/// <summary>
		/// Same format as in BaseList: "null", a SciObject's diagnostic text plus " @" and its hash
		/// code, or ToString.
		/// </summary>
		protected internal System.String toString(System.Object o)
		{
			if (o == null)
				return "null";
			else if (o is SciObject)
				return com.elrevia.refactoring.plugins.diagnostic.SciDiagnostic.toString((SciObject) o) + " @" + o.GetHashCode();
			return o.ToString();
		}
	}
}
