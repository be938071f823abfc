using System;
using System.Collections;
using System.Text;

namespace Elrevia.Together.InternalAPI.Util
{
	/// <summary>
	/// This class implements Set object
	/// </summary>
	public class Hashset :  ICollection
	{
		/// <summary>
		/// Load factor 1.0 is the largest that Hashtable accepts.
		/// </summary>
		public Hashset() : this( 10, 1.0f){}
		public Hashset( int capacity) : this( capacity, 1.0f){}
		
		
		
		public Hashset( int capacity,float loadFactor)
		{
			myData = new Hashtable( capacity, loadFactor);
		}

		/// <summary>
		/// A null collection gives an empty set.
		/// </summary>
		public Hashset( ICollection collection) : this( collection == null ? 10 : collection.Count)
		{							
			if ( collection != null)
			{
				IEnumerator enumerator = collection.GetEnumerator();
				while ( enumerator.MoveNext())
				{
					Add( enumerator.Current);
				}
			}
		}


		//------ ICollection members  ------	
		public bool IsSynchronized
		{
			get{ return myData.IsSynchronized;}
		}

		public int Count
		{
			get{ return myData.Count;}
		}

		public void CopyTo(Array array, int index)
		{
			myData.Keys.CopyTo( array, index);
		}

		public object SyncRoot
		{
			get{ return myData.SyncRoot;}
		}

		//------  IEnmerable members -------

		public IEnumerator GetEnumerator()
		{
			return myData.Keys.GetEnumerator();
		}


		/// <summary>
		/// Adds object to the set
		/// </summary>
		/// <param name="obj">object to add in the set</param>
		public void Add( object obj)
		{
			if ( obj == null)
				return;

			// The element is both key and value; adding a duplicate replaces it and leaves Count
			// unchanged.
			myData[ obj] = obj;
		}

		public void AddRange( ICollection collection)
		{
			if ( collection != null)
			{
				IEnumerator enumerator = collection.GetEnumerator();
				while ( enumerator.MoveNext())
				{
					Add( enumerator.Current);
				}
			}
		}
	
		/// <summary>
		/// Removes object from the set
		/// </summary>
		/// <param name="obj">object to remove</param>
		public void Remove( object obj)
		{
			if ( obj == null)
				return;

			myData.Remove( obj);
		}

		/// <summary>
		/// Removes all objects from the set
		/// </summary>
		public void Clear()
		{
			myData.Clear();
		}
	
		public void RemoveRange(ICollection collection)
		{
			if ( collection != null)
			{
				IEnumerator enumerator = collection.GetEnumerator();
				while ( enumerator.MoveNext())
				{
					Remove( enumerator.Current);
				}
			}
		}			
	
		/// <summary>
		/// Returns true if an element exists in the set. False - otherwise 
		/// </summary>
		/// <param name="obj">This is an objet we want to check to exists in the set</param>
		/// <returns>bool</returns>
		public bool Contains( object obj)
		{			
			if ( obj == null)
				return false;
			
			return myData.ContainsKey( obj);
		}
		
		/// <summary>
		/// Finds all elements that exist in both sets
		/// </summary>
		/// <param name="set1">The 1-st set</param>
		/// <param name="set2">The 2-nd set</param>
		/// <returns>Returns the new composed set</returns>
		public static Hashset Intersect( Hashset set1, Hashset set2)
		{
			// The second loop adds only elements that are already in the set, so the result equals
			// the first loop's result.
			Hashset ret = new Hashset();
			IEnumerator enumerator = set1.GetEnumerator();
			while( enumerator.MoveNext())
			{
				if( set2.Contains( enumerator.Current))
					ret.Add( enumerator.Current);
			}

			enumerator = set2.GetEnumerator();
			while ( enumerator.MoveNext())
			{
				if ( set1.Contains( enumerator.Current))
					ret.Add( enumerator.Current);
			}

			return ret;
		}


		/// <summary>
		/// Returns clone of the set
		/// </summary>
		public Hashset Clone()
		{
			// Shallow copy: the new set holds the same element objects.
			return new Hashset( this);
		}

		/// <summary>
		/// Throws when the set holds elements that cannot be cast to type.
		/// </summary>
		public Array ToArray( Type type)
		{
			Array array = Array.CreateInstance( type, myData.Keys.Count);
			myData.Keys.CopyTo( array, 0);
			return array;
		}

		/// <summary>
		/// Substructs elemnts in the 2-nd set from the 1-st set
		/// </summary>
		/// <param name="set1">The 1-st set</param>
		/// <param name="set2">The 2-nd set</param>
		/// <returns>Returns the new composed set </returns>
		public static Hashset Subtract( Hashset set1, Hashset set2)
		{
			Hashset ret = new Hashset( set1);
		
			ret.RemoveRange( set2);
		
			return ret;
		}


		public static Hashset Add( Hashset set1, Hashset set2)
		{
			Hashset ret = new Hashset( set1);
		
			ret.AddRange( set2);
		
			return ret;
		}


		/// <summary>
		/// Outputsa strig representatios of all elements in the set
		/// </summary>
		public override string ToString()
		{
			StringBuilder retVal = new StringBuilder();

			int cnt = myData.Count;
			retVal.Append( "[count = " + cnt + " {" );

			int i = 0;
		
			IEnumerator enumerator = myData.Keys.GetEnumerator();
			while ( enumerator.MoveNext())
			{
				retVal.Append( enumerator.Current.ToString());
				// Commas only go between elements; there is no trailing comma.
				if ( ++ i < cnt)
				{
					retVal.Append(",");					
				}
			}
			retVal.Append("}");

			return retVal.ToString();
		}

		private Hashtable myData;
	}
}
