/*
 * Keeps an ordered list of SciObject items inside a generic List and exposes it through lower-case
 * methods. elements hands out the inner list itself, so changes made through either show in both.
 * Lookups use the list's own equality, and contains answers false for null. The dump overloads
 * that take a title do nothing, while dump of a single object traces it through the diagnostic
 * tracer.
 */
namespace com.elrevia.refactoring.plugins.util.sci.collections
{
	
	using System;
	using SciObject = Elrevia.SCI.SciObject;
	
	/// <summary>
	/// This class represents list in term of CodePlugins API
	/// </summary>
	public class BaseList<T>
		where T: SciObject
	{
		protected internal System.Collections.Generic.List<T> myList = new System.Collections.Generic.List<T>();
		public virtual bool Empty
		{
			get
			{
				return myList.Count == 0;
			}
		}

		public System.Collections.ICollection elements()
		{
			return myList;
		}
		public void  add(T obj)
		{
			myList.Add(obj);
		}
		public T this[int index]
		{
			get
			{
				return myList[index];
			}
		}
		
		public virtual int size()
		{
			return myList.Count;
		}
		
		public virtual void  clear()
		{
			myList.Clear();
		}
		
		public virtual void  dump(System.String title)
		{
		}
		
		public virtual void  dump(System.String title, bool indent)
		{
		}
		
		protected internal virtual void  dump(System.Object o)
		{
			com.elrevia.refactoring.diagnostic.Diagnostic.trace(toString(o));
		}
		
		/// <summary>
		/// Formats null as "null", a SciObject as its diagnostic text plus " @" and its hash code,
		/// and anything else by ToString.
		/// </summary>
		protected internal virtual System.String toString(System.Object o)
		{
			if (o == null)
				return "null";
			else if (o is SciObject)
				return com.elrevia.refactoring.plugins.diagnostic.SciDiagnostic.toString((SciObject) o) + " @" + o.GetHashCode();
			return o.ToString();
		}
		
		public virtual bool contains(T obj)
		{
			return (obj != null) && myList.Contains(obj);
		}
		
		public virtual int indexOf(T obj)
		{
			return myList.IndexOf(obj);
		}
	}
}
