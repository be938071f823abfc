using System;
using System.Collections;
using System.Collections.Generic;

namespace com.elrevia.refactoring.plugins.util
{
	///*******************************/
	/// <summary> Contains support classes for collections, tokenizing and number formatting
	/// 
	/// </summary>
	public class SupportClass
	{
		///*******************************/
		/// <summary> A simple class to easily walk through a string
		/// 
		/// </summary>
		public class Tokenizer : System.Collections.IEnumerator
		{
			/// <summary>
			/// The default delimiters are space, tab, newline, carriage return and form feed; every
			/// NextToken(string) call replaces this field, so later calls keep the last delimiters
			/// used.
			/// </summary>
			private string delimiters = " \t\n\r\f";
			private long currentPos;
			private bool includeDelims;
			private char[] chars;

			/// <summary> Index property to obtain the number of token in the string.
			/// 
			/// </summary>
			public virtual int Count
			{
				get
				{
					// Counting works by consuming tokens until the end-of-input exception, then
					// restoring the position, so reading Count does not advance the enumeration.
					System.Int64 currPos = currentPos;
					System.Int32 count = 0;
					try
					{
						while (true)
						{
							// Each call walks the rest of the string, so Count costs a full scan
							// every time it is read.
							NextToken();
							count++;
						}
					}
					catch (System.ArgumentOutOfRangeException)
					{
						currentPos = currPos;
						return count;
					}
				}

			}

			/// <summary> Cached object, it only calls the NextToken() method</summary>
			///
			/// <returns> A string containing the next token
			/// </returns>
			public virtual System.Object Current
			{
				get
				{
					// Every read of Current consumes a token; reading it twice in one step yields
					// two different tokens.
					return NextToken();
				}

			}
			public Tokenizer(string source)
			{
				chars = source.ToCharArray();
			}
			public Tokenizer(string source, string delimiters) : this(source)
			{
				this.delimiters = delimiters;
			}
			public Tokenizer(string source, string delimiters, bool includeDelims) : this(source, delimiters)
			{
				this.includeDelims = includeDelims;
			}

			/// <summary> returns the next token based on the delimiters of the class.
			/// 
			/// </summary>
			/// <returns> A string containing the next token.
			/// </returns>
			public string NextToken()
			{
				return NextToken(delimiters);
			}

			/// <summary> Returns the next token using the specified delimiters.</summary>
			///
			/// <param name="delimiters">specified string of delimiters to use to tokenize the string
			/// </param>
			///
			/// <returns> A string containing the next token.
			/// </returns>
			public string NextToken(string delimiters)
			{
				// The given delimiters are stored, so they stay in effect for later parameterless
				// NextToken calls.
				this.delimiters = delimiters;

				//Verify if the string has ended
				if (currentPos == chars.Length)
				{
					throw (new System.ArgumentOutOfRangeException());
				}
					//Verify if the current char is a delimiter -and also if is returnable -
				else
				{
					// With includeDelims set, each delimiter comes back as its own one-character
					// token, e.g. "a,b" with "," gives "a", ",", "b".
					if ((System.Array.IndexOf(delimiters.ToCharArray(), chars[currentPos]) != - 1) && includeDelims)
					{
						return "" + chars[currentPos++];
					}
					//Recursive Call -> The current item is not a delimiter item
					else
					{
						// Without includeDelims, leading delimiters are skipped and the following
						// run of non-delimiters is returned.
						return nextToken(delimiters.ToCharArray());
					}
				}
			}

			/// <summary> returns the next token using the specified delimiter chars array
			/// </summary>
			///
			/// <param name="delimiters">char array containing the delimiter chars to tokenize the string
			/// </param>
			///
			/// <returns> A string containing the next token
			/// </returns>
			private string nextToken(char[] delimiters)
			{
				string tokenStr = "";
				long startPos = currentPos;

				//This while skip all the delimiter's occurrence
				while (System.Array.IndexOf(delimiters, chars[currentPos]) != - 1)
				{
					// If only delimiters remain, the position is rolled back before throwing, so
					// trailing delimiters count as no more tokens and the tokenizer is left as
					// before.
					if (++currentPos == chars.Length)
					{
						currentPos = startPos;
						throw (new System.ArgumentOutOfRangeException());
					}
				}

				//This while extract the token from the string
				while (System.Array.IndexOf(delimiters, chars[currentPos]) == - 1)
				{
					tokenStr += chars[currentPos];
					// Reaching the end ends the token without error; the end-of-input exception
					// only comes on the next call.
					if (++currentPos == chars.Length)
						break;
				}
				return tokenStr;
			}

			/// <summary> Determines if there are more elements in the string.
			/// 
			/// </summary>
			/// <returns> true or false, depending if there are more tokens
			/// </returns>
			public bool HasMoreTokens()
			{
				// The position is saved and restored in finally, so probing for a token never
				// consumes it whatever the outcome.
				long _currentPos = currentPos;
				try
				{
					// This probe uses and stores the current delimiters, the same ones the next
					// NextToken() will use.
					NextToken();
				}
				catch (System.ArgumentOutOfRangeException)
				{
					return false;
				}
				finally
				{
					currentPos = _currentPos;
				}
				return true;
			}

			/// <summary> Returns the same value as the hasMoreTokens method. It exists so that this
			/// class can implement the Enumeration interface.
			/// 
			/// </summary>
			/// <returns> true or false, depending if there are more tokens
			/// </returns>
			public bool MoveNext()
			{
				// MoveNext never advances; the token is taken only when Current is read, so every
				// loop must read Current once per step or it never ends.
				return HasMoreTokens();
			}

			/// <summary> Resets the enumeration.
			/// 
			/// </summary>
			public void Reset()
			{
			}
		}

		///*******************************/
		/// <summary> Support class used to handle ArrayList operations
		/// 
		/// </summary>
		public class CollectionsSupport
		{
			/// <summary> A support class method to copy a list values to another</summary>
			///
			/// <param name="SourceList">the list to copy the values from
			/// </param>
			/// <param name="TargetList">the list where values will be pasted
			/// </param>
			public static void  Copy(System.Collections.IList SourceList, System.Collections.IList TargetList)
            {
				// Target is written by index, so it must already hold at least as many elements as
				// the source or the indexer throws.
				for (int Iterator = 0; Iterator < SourceList.Count; Iterator++)
                {
					TargetList[Iterator] = SourceList[Iterator];
				}
			}

			/// <summary> Fill the list with an object that is passed as a parameter</summary>
			///
			/// <param name="List">the list to be filled
			/// </param>
			/// <param name="Element">the element with which will be list filled
			/// </param>
			public static void  Fill(System.Collections.IList List, System.Object Element)
			{
				//Loop the list
				for (int Iterator = 0; Iterator < List.Count; Iterator++)
				{
					List[Iterator] = Element;
				}
			}

			/// <summary> returns the biggest element of a collection by comparing all the values
			/// with the INVERSE of the IComparable interface.
			/// See also IComparable.CompareTo method for details.
			/// </summary>
			///
			/// <param name="Collection">the collection to be used for comparing
			/// </param>
			///
			/// <returns> returns the biggest element of the specific collection.
			/// </returns>
			public static System.Object  Max(System.Collections.ICollection Collection, System.Collections.IComparer Comparator)
			{
				//Check if collection is readonly -reason to throw an exception-
				if (Collection is System.Collections.IList && ((System.Collections.IList) Collection).IsReadOnly)
				{
					throw new System.NotSupportedException();
				}

				//Using IComparable interface
				if (Comparator == null || Comparator is System.Collections.Comparer)
				{
					System.Collections.ArrayList collectionClone;
					//Catch misscasting exceptions if collecton[n] haven't IComparable interface implemented
					try
					{
						//Clonning elements to the new array
						collectionClone = (new System.Collections.ArrayList(Collection));
						//sorting the collection
						collectionClone.Sort();
					}
					catch (System.InvalidOperationException ex)
					{
						// A sort failure, e.g. elements without IComparable, is rethrown as
						// InvalidCastException to match the ported Java behaviour.
						throw (new System.InvalidCastException(ex.Message));
					}
					// An empty collection makes this index -1, so the indexer throws.
					return collectionClone[Collection.Count - 1];
				}
					//Using IComparer interface
				else
				{
					System.Collections.ArrayList collectionComparerClone;
					//Catch misscasting exceptions -using a reverse comparer method-
					try
					{
						//Clonning elements to the new array
						collectionComparerClone = (new System.Collections.ArrayList(Collection));
						//Sorting the collection
						collectionComparerClone.Sort(Comparator);
					}
					catch (System.InvalidOperationException ex)
					{
						throw (new System.InvalidCastException(ex.Message));
					}
					return collectionComparerClone[Collection.Count - 1];
				}
			}

			/// <summary> returns the lowest element of a collection by comparing all the values
			/// with the IComparable interface.
			/// See also IComparable.CompareTo method for details.
			/// </summary>
			///
			/// <param name="Collection">the collection to be used for comparing
			/// </param>
			/// <param name="Comparator">the comparator to be used for comparing
			/// </param>
			///
			/// <returns> returns the lowest element of the specific collection.
			/// </returns>
			public static System.Object  Min(System.Collections.ICollection Collection, System.Collections.IComparer Comparator)
			{
				//Check if collection is readonly -reason to throw an exception-
				if (Collection is System.Collections.IList && ((System.Collections.IList) Collection).IsReadOnly)
				{
					throw new System.NotSupportedException();
				}

				//Using IComparable interface
				if (Comparator == null || Comparator is System.Collections.Comparer)
				{
					System.Collections.ArrayList collectionClone;

					//Catch misscasting exceptions if collecton[n] haven't IComparable interface implemented
					try
					{
						//Clonning elements to the new array
						collectionClone = (new System.Collections.ArrayList(Collection));
						//sorting the collection
						collectionClone.Sort();
					}
					catch (System.InvalidOperationException ex)
					{
						throw (new System.InvalidCastException(ex.Message));
					}

					// After an ascending sort the smallest element is first; an empty collection
					// throws here.
					return collectionClone[0];
				}
					//Using IComparer interface
				else
				{
					//Clonning elements to the new array
					System.Collections.ArrayList collectionCompClone;

					//Catch misscasting exceptions
					try
					{
						//Clonning elements to the new array
						collectionCompClone = (new System.Collections.ArrayList(Collection));
						//sorting the collection
						collectionCompClone.Sort(Comparator);
					}
					catch (System.InvalidOperationException ex)
					{
						throw (new System.InvalidCastException(ex.Message));
					}
					return collectionCompClone[0];
				}
			}

			/// <summary> Sorts the elements of a list. The sort is either by a specified comparator
			/// or the IComparable intrface implemented by the instances of the list
			/// </summary>
			///
			/// <param name="list">the list to be sorted
			/// </param>
			/// <param name="Comparator">the comparator to determine the order of the list. A null value indicates that the IComparable interface should be used.
			/// </param>
			public static void  Sort(System.Collections.IList list, System.Collections.IComparer Comparator)
			{
				//Check if collection is readonly -reason to throw an exception-
				if (list.IsReadOnly)
				{
					throw new System.NotSupportedException();
				}

				if (Comparator == null || Comparator is System.Collections.Comparer)
				{
					try
					{
						System.Collections.ArrayList.Adapter(list).Sort();
					}
						//This catch is mainly for sintactic reasons
					catch (System.InvalidOperationException ex)
					{
						throw (new System.InvalidCastException(ex.Message));
					}
				}
				else
				{
					try
					{
						System.Collections.ArrayList.Adapter(list).Sort(Comparator);
					}
						//This catch is mainly for sintactic reasons
					catch (System.InvalidOperationException ex)
					{
						throw (new System.InvalidCastException(ex.Message));
					}
				}
			}

			/// <summary> Shuffles the elements of a list. The shuffle changes the original list, ordering
			/// the objects of the list randomly.
			/// </summary>
			///
			/// <param name="List">the list to be shuffled
			/// </param>
			public static void  Shuffle(System.Collections.IList List)
			{
				//This random is created in the base library,to ensure its random
				System.Random SystemRandom = new System.Random((Int32) DateTime.Now.Ticks);
				Shuffle(List, SystemRandom);
			}
			/// <summary> Shuffles the elements of a list. The shuffle changes the original list, ordering
			/// the list randomly.
			/// </summary>
			///
			/// <param name="List">the list to be shuffled
			/// </param>
			/// <param name="RandomList">a instance of the system.random to use within the method
			/// </param>
			public static void  Shuffle(System.Collections.IList List, System.Random RandomList)
			{
				int count = 0;
				System.Object Element = null;

				//This loop go the list and swap the current element with another randomly selected from the list
				for (int Iterator = 0; Iterator < List.Count; Iterator++)
                {
					// Each position swaps with any index in the whole list, not only later ones,
					// so the orders are not all equally likely.
					count = RandomList.Next(List.Count);
					Element = List[Iterator];
					List[Iterator] = List[count];
					List[count] = Element;
				}
			}
			/*********************************/
			/// <summary> A simple class to be used as a comparer of comparable elements
			/// 
			/// </summary>
			private class CompareCharValues : System.Collections.IComparer
			{
				public int Compare(System.Object x, System.Object y)
				{
					// Both arguments must be strings; other types throw InvalidCastException.
					return String.CompareOrdinal((System.String) x, (System.String) y);
				}
			}
		}

		///*******************************/
		/// <summary>Supporting class used to implement the HashSet collections functionality on the
		/// original ArrayList
		/// </summary>
		[Serializable]
		public class HashSetSupport:System.Collections.ArrayList, SetSupport
		{
			/*******************************/
			/// <summary> Default constructor. Creates a void stack
			/// 
			/// </summary>
			public HashSetSupport() : base()
			{
			}

			/*******************************/
			/// <summary> Creates a stack populated with the specified elements</summary>
			///
			/// <param name="c">the collection to be inserted in the stack
			/// </param>
			public HashSetSupport(System.Collections.ICollection c) : this()
			{
				// Elements go through the set Add, so duplicates in the source collection are
				// dropped.
				AddAll(c);
			}

			/*******************************/
			/// <summary> Creates a stack with the specified initial size</summary>
			///
			/// <param name="capacity">The initial size
			/// </param>
			public HashSetSupport(int capacity):base(capacity)
			{
			}

			/*******************************/
			/// <summary> Adds the specified element to the set if it doesnt exists, else
			/// does nothing. This method is used instead of the Add method when
			/// it's called the function as <code>boolean Stack.add(Object)</code>.
			/// 
			/// </summary>
			/// <param name="obj">The object to insert
			/// </param>
			/// <returns> true if the element was added to the list, false otherwise
			/// </returns>
			public virtual bool Add(System.Object obj)
			{
				bool result;

				//The element was inserted?
				if ((result = Contains(obj)) == false)
				{
					//Inserts the element using the original add method
					base.Add(obj);
				}

				return !result;
			}

			/*******************************/
			/// <summary> Add an element to the set with the JAVA behaviour</summary>
			///
			/// <param name="c">The collection to insert
			/// </param>
			/// <returns> true if the element was added to the list, false otherwise
			/// </returns>
			public bool AddAll(System.Collections.ICollection c)
			{
				//Used instead of c.GetEnumerator() -find a better way-
				System.Collections.IEnumerator cEnum = new System.Collections.ArrayList(c).GetEnumerator();
				bool result = false;

				//Inserts each element of the specified collection
				while (cEnum.MoveNext())
				{
					if (this.Add(cEnum.Current))
						result = true;
				}

				return result;
			}

			/*******************************/
			/// <summary> Clone the set</summary>
			///
			/// <returns> A clone of the set
			/// </returns>
			public override System.Object Clone()
			{
				// A new set with the same elements, so the clone has storage of its own.
				return new HashSetSupport(this);

			}
		}

		/// <summary> Class used to implement .NET hashset operations</summary>
		public class HashSetSupport<T> : List<T>, SetSupport
		{
			/// <summary> Add the specified element if it is not allready in the list</summary>
			///
			/// <param name="obj">the object to inset
			/// </param>
			///
			/// <returns> true if the element was added to the list, false otherwise
			/// </returns>
			public new bool Add(System.Object obj)
			{
				// The cast throws InvalidCastException when obj is not a T.
				T element = (T) obj;
				bool result;
				//The element was inserted?
				if ((result = Contains(element)) == false)
				{
					//Inserts the element using the original add method
					base.Add(element);
				}

				return !result;
			}

			/*******************************/
			/// <summary> Add an entire collection to thelist</summary>
			///
			/// <param name="c">the collection to add
			/// </param>
			///
			/// <returns> true if the list was changed, false otherwise
			/// </returns>
			public bool AddAll(System.Collections.ICollection c)
			{
				//Used instead of c.GetEnumerator() -find a better way-
				System.Collections.IEnumerator cEnum = new System.Collections.ArrayList(c).GetEnumerator();
				bool result = false;

				//Inserts each element of the specified collection
				while (cEnum.MoveNext())
				{
					if (this.Add(cEnum.Current))
						result = true;
				}

				return result;
			}
		}

		///*******************************/
		/// <summary> Class used to provide the TreeSetSupport indirectly to the program</summary>
		///
		/// <seealso cref="TreeSetSupport">
		/// </seealso>
		[Serializable]
		public class TreeSetSupport:System.Collections.ArrayList, SortedSetSupport
		{
			/// <summary>
			/// Without a comparer argument elements are ordered and compared by Comparer.Default,
			/// so they must implement IComparable.
			/// </summary>
			private System.Collections.IComparer comparator = System.Collections.Comparer.Default;

			/// <summary> Gets the comparator asociated with this set</summary>
			///
			/// <returns> A IComparer with this threeset comparing method
			/// </returns>
			public System.Collections.IComparer Comparator
			{
				get
				{
					return comparator;
				}

			}

			/*******************************/
			/// <summary> Default constructor. Creates a void set
			/// 
			/// </summary>
			public TreeSetSupport() : base()
			{
			}

			/*******************************/
			/// <summary> Creates a stack populated with the specified elements</summary>
			///
			/// <param name="c">the collection to be inserted in the stack
			/// </param>
			public TreeSetSupport(System.Collections.ICollection c)
            {
				AddAll(c);
			}

            /*******************************/
            /// <summary> Creates a stack populated with the specified elements</summary>
            ///
            /// <param name="c">the comparer to be inserted in the stack
            /// </param>
            public TreeSetSupport(System.Collections.IComparer c)
            {
				// This constructor does not run base() with a collection; the set starts empty
				// with the given ordering.
				comparator = c;
			}

			/*******************************/
			/// <summary> Adds the specified element to the set if it doesnt exists, else
			/// does nothing. This method is used instead of the Add method when
			/// it's called the function as <code>boolean Stack.add(Object)</code>.
			/// 
			/// </summary>
			/// <param name="obj">The object to insert
			/// </param>
			/// <returns> true if the element was added to the list, false otherwise
			/// </returns>
			public new bool Add(System.Object obj)
			{
				bool result;

				//The element was inserted?
				if ((result = Contains(obj)) == false)
				{
					//Inserts the element using the original add method
					base.Add(obj);
					//Sort the set
					Sort(comparator);
				}

				return !result;
			}

			/*******************************/
			/// <summary> Add an element to the set with the JAVA behaviour</summary>
			///
			/// <param name="c">The collection to insert
			/// </param>
			/// <returns> true if the element was added to the list, false otherwise
			/// </returns>
			public System.Boolean AddAll(System.Collections.ICollection c)
			{
				//Used instead of c.GetEnumerator() -find a better way-
				System.Collections.IEnumerator cEnum = new System.Collections.ArrayList(c).GetEnumerator();
				bool result = false;

				//Inserts each element of the specified collection
				while (cEnum.MoveNext())
				{
					if (this.Add(cEnum.Current))
						result = true;
				}
				//Sorting the set
				Sort(comparator);
				return result;
			}

			/*******************************/
			/// <summary> Determines if the specified element is inside the set</summary>
			///
			/// <param name="item">The object to test if it's in the set.
			/// </param>
			/// <returns> true if it's in the set, false otherwise
			/// </returns>
			public override bool Contains(System.Object item)
			{
				System.Collections.IEnumerator e = GetEnumerator();

				//Cecks if the object is inside the set
				while (e.MoveNext())
				{
					// A linear scan using the comparator, so two different objects comparing as
					// equal count as the same element.
					if (comparator.Compare(e.Current, item) == 0)
					{
						return true;
					}
				}

				//Object wasn't in the set
				return false;
			}

			/*******************************/
			/// <summary> Returns a view of the portion of this List whose elements are strictly less than limit.
			/// 
			/// </summary>
			/// <param name="limit">The limit to determine the items included in the subset
			/// </param>
			/// <returns> The specified portion of the list
			/// </returns>		
			public SortedSetSupport HeadSet(System.Object limit)
			{
				SortedSetSupport result = new TreeSetSupport();
				int index;

				//adds all the elements to the subset object -with less value than the limit-
				for (index = 0; index < this.Count; index++)
				{
					// Relies on the sorted-order invariant: the first element at or above the
					// limit ends the head set.
					if (comparator.Compare(this[index], limit) >= 0)
						break;

					// The result is a new set holding copies of the references, not a live view of
					// this set.
					result.Add(this[index]);
				}

				return result;
			}

			/*******************************/
			/// <summary> Returns a view of the portion of the set between fromElement, inclusive, and toElement, exclusive.</summary>
			///
			/// <param name="lowerLimit">The lower limit to determine the elements contained in the subset
			/// </param>
			/// <param name="upperLimit">The upper limit to determine the elements contained in the subset
			/// </param>
			/// <returns> The subset of elements between the limits
			/// </returns>
			public SortedSetSupport SubSet(System.Object lowerLimit, System.Object upperLimit)
			{
				SortedSetSupport result = new TreeSetSupport();
				int index = 0;

				//adds all the elements to the subset object
				for (; index < this.Count && comparator.Compare(this[index], lowerLimit) < 0; index++)
				{
				}
				for (; index < this.Count; index++)
				{
					if (comparator.Compare(this[index], upperLimit) >= 0)
						break;

					result.Add(this[index]);
				}

				return result;
			}

			/*******************************/
			/// <summary> Returns a view of the portion of the set whose elements are greater than or equal to limit.</summary>
			///
			/// <param name="limit">The limit to determine the items included in the subset
			/// </param>
			/// <returns> The specified portion of the set
			/// </returns>				
			public SortedSetSupport TailSet(System.Object limit)
			{
				SortedSetSupport result = new TreeSetSupport();
				int index = 0;

				//iterates the stack adding the objects to the subset object
				for (; index < this.Count && comparator.Compare(this[index], limit) < 0; index++)
				{
				}
				for (; index < this.Count; index++)
				{
					result.Add(this[index]);
				}

				return result;
			}
		}

		/*******************************/
		/// <summary> Support class used to handle Stack operations</summary>
		public class StackSupport
		{
			/*******************************/
			/// <summary> Removes the element at the top of the stack and returns it as the value of the function.</summary>
			///
			/// <param name="stack">the stack to take the pop value from
			/// </param>
			///
			/// <returns> The object at the top of the stack
			/// </returns>
			public static System.Object Pop(System.Collections.ArrayList stack)
			{
				// An empty list gives index -1 and the indexer throws ArgumentOutOfRangeException.
				System.Object result = stack[stack.Count - 1];
				stack.RemoveAt(stack.Count - 1);
				return result;
			}

		}

		/// <summary> Format class for the number textbox</summary>
		/// <summary> The Text Number Box used to mimic the JAVA funcionality</summary>
		[Serializable]
		public class TextNumberFormat
		{
			private System.Globalization.NumberFormatInfo numberFormat;
			private bool groupingActivated;
			private string separator;
			private int maxIntDigits;
			private int minIntDigits;
			private int maxFractionDigits;
			private int minFractionDigits;
			private int numberFormatType;

			#region General Constructors
			/*******************************/

			/// <summary> Default constructor, It creates an instance of this class using
			/// a culture independent number format</summary>
			///
			public TextNumberFormat()
			{
				//Creates a culture independent number format
				numberFormat = new System.Globalization.NumberFormatInfo();
				numberFormatType = (int) formatTypes.General;

				//Sets grouping integers digits to enable -1-
				groupingActivated = true;

				//Assignes the group separator to a local variable
				separator = GetSeparator((int) formatTypes.General);

				//Sets all constraints to the max values
				maxIntDigits = 127;
				minIntDigits = 1;
				maxFractionDigits = 3;
				minFractionDigits = 0;
			}
			#region Hiden -but Used- constructors (except for the default implementation)

			/*******************************/
			/// <summary> This is a general constructor, with the specific type to be used, and the desired digits count.</summary>
			///
			/// <param name="theType">The general type of formating to be used Number or Currency
			/// </param>
			/// <param name="digits">The amount of decimal digits required -retained for compatibility purposes-
			/// </param>
			private TextNumberFormat(formatTypes theType, int digits)
			{
				//Gets the number format of the local computer
				numberFormat = System.Globalization.NumberFormatInfo.CurrentInfo;
				numberFormatType = (int) theType;

				//Sets grouping integers digits to enable -1-
				groupingActivated = true;

				//Assignes the group separator to a local variable
				separator = GetSeparator((int) theType);

				//Sets all constraints to the max values
				maxIntDigits = 127;
				minIntDigits = 1;
				maxFractionDigits = 3;
				minFractionDigits = 0;
			}

			/*******************************/
			/// <summary> This is a general constructor, with the specific type and culture to be used,
			/// and the desired digits count.</summary>
			///
			/// <param name="theType">The general type of formating to be used Number or Currency
			/// </param>
			/// <param name="digits">The amount of decimal digits required
			/// </param>
			/// <param name="cultureNumberFormat">The culture to extract the numberformat -retained for compatibility purposes-
			/// </param>
			private TextNumberFormat(formatTypes theType, System.Globalization.CultureInfo cultureNumberFormat, int digits)
			{
				//Gets the number format of the specified culture
				numberFormat = cultureNumberFormat.NumberFormat;
				numberFormatType = (int) theType;

				//Sets grouping integers digits to enable -1-
				groupingActivated = true;

				//Assignes the group separator to a local variable
				separator = GetSeparator((int) theType);

				//Sets all constraints to the max values
				maxIntDigits = 127;
				minIntDigits = 1;
				maxFractionDigits = 3;
				minFractionDigits = 0;
			}
			#endregion
			#endregion

			#region Constraints Setters
			public void setMaximumIntegerDigits(int newValue)
			{
				// Keeps min <= max: lowering the maximum below the minimum drags the minimum down,
				// and zero or negative sets both to 0.
				maxIntDigits = newValue;
				if (newValue <= 0)
				{
					maxIntDigits = 0;
					minIntDigits = 0;
				}
				else
					if (maxIntDigits < minIntDigits)
				{
					minIntDigits = maxIntDigits;
				}
			}

			public void setMinimumIntegerDigits(int newValue)
			{
				// Raising the minimum above the maximum lifts the maximum with it; zero or
				// negative clamps the minimum to 0.
				minIntDigits = newValue;
				if (newValue <= 0)
				{
					minIntDigits = 0;
				}
				else
					if (maxIntDigits < minIntDigits)
				{
					maxIntDigits = minIntDigits;
				}
			}

			public void setMaximumFractionDigits(int newValue)
			{
				// Same pairing rule as the integer limits, applied to fraction digits.
				maxFractionDigits = newValue;
				if (newValue <= 0)
				{
					maxFractionDigits = 0;
					minFractionDigits = 0;
				}
				else
					if (maxFractionDigits < minFractionDigits)
				{
					minFractionDigits = maxFractionDigits;
				}
			}

			public void setMinimumFractionDigits(int newValue)
			{
				minFractionDigits = newValue;
				if (newValue <= 0)
				{
					minFractionDigits = 0;
				}
				else
					if (maxFractionDigits < minFractionDigits)
				{
					maxFractionDigits = minFractionDigits;
				}
			}
			#endregion
			#region Static Instances constructors
			/*******************************/
			/// <summary> Returns a general formatter instance for the local language</summary>
			///
			/// <returns> an instance of TextNumberFormat to format a numeric text box
			/// also it creates a TextNumberFormat info ex: numeric box as General Text Format
			/// </returns>
			public static TextNumberFormat getTextNumberInstance()
			{
				TextNumberFormat temporalInstance = new TextNumberFormat(formatTypes.Number, 3);

				return temporalInstance;
			}

			/*******************************/
			/// <summary> Returns a currency formatter instance for the local language</summary>
			///
			/// <returns> an instance of TextNumberFormat to format a numeric text box
			/// also it creates a TextNumberFormat info ex: numeric box as Currency Text Format
			/// </returns>
			public static TextNumberFormat getTextNumberCurrencyInstance()
			{
				TextNumberFormat temporalInstance = new TextNumberFormat(formatTypes.Currency, 3);
				// Currency defaults to exactly two fraction digits.
				return temporalInstance.setToCurrencyNumberFormatDefaults(temporalInstance);
			}

			/*******************************/
			/// <summary> Returns a percent formatter instance for the local language</summary>
			///
			/// <returns> an instance of TextNumberFormat to format a numeric text box
			/// also it creates a TextNumberFormat info ex: numeric box as Percent Text Format
			/// </returns>
			public static TextNumberFormat getTextNumberPercentInstance()
			{
				TextNumberFormat temporalInstance = new TextNumberFormat(formatTypes.Percent, 3);
				// Percent defaults to no fraction digits.
				return temporalInstance.setToPercentNumberFormatDefaults(temporalInstance);
			}

			/*******************************/
			/// <summary> Returns a general formatter instance for the specified language
			/// </summary>
			/// <param name="culture">The culture to be used to retrive the number information for the text box
			/// </param>
			/// <returns> an instance of TextNumberFormat to format a numeric text box
			/// also it creates a TextNumberFormat info ex: numeric box as general Text Format for the specified culture
			/// </returns>
			public static TextNumberFormat getTextNumberInstance(System.Globalization.CultureInfo culture)
			{
				TextNumberFormat temporalInstance = new TextNumberFormat(formatTypes.Number, culture, 3);
				return temporalInstance;
			}

			/*******************************/
			/// <summary> Returns a currency formatter instance for the specified language
			/// </summary>
			/// <param name="culture">The culture to be used to retrive the number information for the text box
			/// </param>
			/// <returns> an instance of TextNumberFormat to format a numeric text box
			/// also it creates a TextNumberFormat info ex: numeric box as Currency Text Format for the specified culture
			/// </returns>
			public static TextNumberFormat getTextNumberCurrencyInstance(System.Globalization.CultureInfo culture)
			{
				TextNumberFormat temporalInstance = new TextNumberFormat(formatTypes.Currency, culture, 3);
				return temporalInstance.setToCurrencyNumberFormatDefaults(temporalInstance);
			}

			/*******************************/
			/// <summary> Returns a percent formatter instance for the specified language
			/// </summary>
			/// <param name="culture">The culture to be used to retrive the number information for the text box
			/// </param>
			/// <returns> an instance of TextNumberFormat to format a numeric text box
			/// also it creates a TextNumberFormat info ex: numeric box as Percent Text Format for the specified culture
			/// </returns>
			public static TextNumberFormat getTextNumberPercentInstance(System.Globalization.CultureInfo culture)
			{
				TextNumberFormat temporalInstance = new TextNumberFormat(formatTypes.Percent, culture, 3);
				return temporalInstance.setToPercentNumberFormatDefaults(temporalInstance);
			}
			#endregion
			#region Access and Utility Methods
			/*******************************/
			/// <summary> Returns a copy of the current instance of  TextNumberFormat Class </summary>
			/// <returns> a instance of TextNumberFormat class </returns>
			public System.Object Clone()
			{
				// The NumberFormatInfo is shared: no member of this class writes into it.
				return this.MemberwiseClone();
			}

			/*******************************/
			/// <summary> Verifies the equality of two instances
			/// </summary>
			/// <param name="obj">an instance of TextNumberFormat Class to compare with this instance  </param>
			/// <returns> a boolean value saying if both instances are equal </returns>
			public override bool Equals(System.Object obj)
			{
				if (obj == null || GetType() != obj.GetType())
				{
					return false;
				}
				TextNumberFormat format = (TextNumberFormat) obj;
				// numberFormat is compared by reference, so two formatters with equal but separate
				// NumberFormatInfo objects are not equal.
				return numberFormat == format.numberFormat && numberFormatType == format.numberFormatType && groupingActivated == format.groupingActivated && separator == format.separator && maxIntDigits == format.maxIntDigits && minIntDigits == format.minIntDigits && maxFractionDigits == format.maxFractionDigits && minFractionDigits == format.minFractionDigits;
			}

			/*******************************/
			/// <summary> Gets the hash code to the current instance of  TextNumberFormat Class </summary>
			/// <returns> This instance hashcode </returns>
			public override int GetHashCode()
			{
				return numberFormat.GetHashCode() ^ numberFormatType ^ groupingActivated.GetHashCode() ^ separator.GetHashCode() ^ maxIntDigits ^ minIntDigits ^ maxFractionDigits ^ minFractionDigits;
			}

			/*******************************/
			/// <summary> Method to set the currency formatting default values </summary>
			/// <param name="format">an instance of TextNumberFormat class with preconfigurated params</param>
			/// <returns>the instance of TextNumberFormat class with currency default values implemented </returns>
			private TextNumberFormat setToCurrencyNumberFormatDefaults(TextNumberFormat format)
			{
				format.maxFractionDigits = 2;
				format.minFractionDigits = 2;
				return format;
			}

			/*******************************/
			/// <summary> Method to set the percent formatting default values </summary>
			/// <param name="format">an instance of TextNumberFormat class with preconfigurated params</param>
			/// <returns>the instance of TextNumberFormat class with percent default values implemented </returns>
			private TextNumberFormat setToPercentNumberFormatDefaults(TextNumberFormat format)
			{
				//Percent values are shown without fraction digits
				format.maxFractionDigits = 0;
				format.minFractionDigits = 0;

				return format;
			}

			/*******************************/
			/// <summary> Determines how many decimals were  in the number
			/// </summary>
			/// <param name="number">a numeric value to extract the number of fracctional digits
			/// </param>
			/// <returns> The number of fractional digits in the specified number
			/// </returns>
			private int GetNumberOfDigits(double number)
			{
				int digitsAfterDecimal = 0;
				double localNumberToProcess = System.Math.Abs(number);

				// Binary doubles may never reach a whole value when multiplied by 10, so the count
				// is clamped to maxFractionDigits below; e.g. 1.25 counts 2.
				while ((localNumberToProcess % 1) > 0)
				{
					localNumberToProcess = localNumberToProcess * 10;
					digitsAfterDecimal++;
				}

				// The result is clamped into [min, max] fraction digits, e.g. 1.25 with limits
				// 0..3 gives 2, and 5.0 with minimum 2 gives 2.
				if (digitsAfterDecimal >= minFractionDigits)
				{
					if (digitsAfterDecimal >= maxFractionDigits)
					{
						return maxFractionDigits;
					}
					return digitsAfterDecimal;
				}
				return minFractionDigits;
			}

			/*******************************/
			/// <summary> Formats a numbertext box with a  number</summary>
			/// <param name="number">a double value to be formated  </param>
			/// <returns> a string with the format to be used </returns>
			public string FormatDouble(double number)
			{
				if (groupingActivated == true)
				{
					// The standard format string is the type letter plus the digit count, e.g.
					// "n2", formatted with this instance's number format.
					return SetIntDigits(number.ToString(GetCurrentFormatString() + GetNumberOfDigits(number), numberFormat));
				}
				// With grouping off the separators are removed here, although SetIntDigits also
				// strips and regroups on its own.
				return SetIntDigits(number.ToString(GetCurrentFormatString() + GetNumberOfDigits(number), numberFormat).Replace(separator, ""));
			}

			/*******************************/
			/// <summary> Formats a numbertext box with a  number</summary>
			/// <param name="number">a long value to be formated  </param>
			/// <returns> a string with the format to be used </returns>
			public string FormatLong(long number)
			{
				if (groupingActivated == true)
				{
					// Longs have no fractional part, so the minimum fraction digits fixes the
					// decimals, e.g. "n0".
					return SetIntDigits(number.ToString(GetCurrentFormatString() + minFractionDigits, numberFormat));
				}
				return SetIntDigits(number.ToString(GetCurrentFormatString() + minFractionDigits, numberFormat).Replace(separator, ""));
			}

			/*******************************/
			/// <summary> This method mimics the Java setMaximumIntegerDigits method</summary>
			/// <param name="number">The number to extract the digits and place them usin the grouping policy -(0,000)-</param>
			/// <returns> a formated string </returns>
			private string SetIntDigits(string number)
			{
				string result = "";
				string fractionPart = "";
				int lastIndex = 0;

				// Uses the number decimal separator even for currency and percent strings, whose
				// separators may differ in some cultures.
				lastIndex = number.IndexOf(numberFormat.NumberDecimalSeparator);
				// A separator at index 0 is treated as absent, so the whole string goes to the
				// integer part.
				if (lastIndex > 0)
				{
					fractionPart = number.Substring(lastIndex);
					result = number.Substring(0, lastIndex).Replace(numberFormat.NumberGroupSeparator, "");
				}
				else
				{
					result = number.Replace(numberFormat.NumberGroupSeparator, "");
				}

				// Pads to the minimum integer digits, e.g. "5" with minimum 3 becomes "005".
				result = result.PadLeft(MinIntDigits,'0');

				// Extra leading digits are cut from the left, e.g. "12345" with maximum 3 becomes
				// "345".
				if ((lastIndex = (result.Length - MaxIntDigits)) > 0)
				{
					result = result.Remove(0, lastIndex);
				}

				if (groupingActivated == true)
				{
					lastIndex = result.Length;
					// Separators are inserted every three digits from the right, e.g. "1234567"
					// becomes "1,234,567" with a comma separator.
					for (; lastIndex > 3; lastIndex = lastIndex - 3)
					{
						result = result.Insert(lastIndex - 3, numberFormat.NumberGroupSeparator);
					}
				}
				result = result + fractionPart;
				// An empty result, e.g. maximum integer digits 0 and no fraction, is shown as "0".
				if (result.Length == 0)
				{
					return "0";
				}
				else
				{
					return result;
				}
			}

			/*******************************/
			/// <summary> Gets all the cultures available in the system </summary>
			/// <returns> an array with all the cultures available in the system </returns>
			public static System.Globalization.CultureInfo[] GetAvailableCultures()
			{
				return System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.AllCultures);
			}

			/*******************************/
			/// <summary> This method selects the format string </summary>
			/// <returns>the current format as string</returns> 
			private string GetCurrentFormatString()
			{
				string format = "n";
				switch (numberFormatType)
				{
					case (int) formatTypes.Currency:
						//Defines new string format
						format = "c";
						break;

					case (int) formatTypes.General:
						//Defines new string format
						format = "n";
						break;

					case (int) formatTypes.Number:
						//Defines new string format
						format = "n";
						break;

					case (int) formatTypes.Percent:
						//Defines new string format
						format = "p";
						break;
				}

				return format;
			}

			/*******************************/
			/// <summary> Returns a simple string with the separator to be used </summary>
			/// <param name="numberFormatType">A numeric sign to represent the range of separators available </param>
			/// <returns> a string with the group-text separator </returns>
			private string GetSeparator(int numberFormatType)
			{
				// The space is returned only for a type not listed below.
				string result = " ";
				switch (numberFormatType)
				{
					case (int) formatTypes.Currency:
						result = numberFormat.CurrencyGroupSeparator;
						break;

					case (int) formatTypes.General:
						result = numberFormat.NumberGroupSeparator;
						break;

					case (int) formatTypes.Number:
						result = numberFormat.NumberGroupSeparator;
						break;

					case (int) formatTypes.Percent:
						result = numberFormat.PercentGroupSeparator;
						break;
				}

				return result;
			}
			#endregion
			#region Properties Methods
			/*******************************/
			/// <summary> Determines if the textbox will use grouping -true- or no grouping -false- </summary>
			public bool GroupingUsed
			{
				get
				{
					return groupingActivated;
				}

				set
				{
					this.groupingActivated = value;
				}

			}

			/*******************************/
			/// <summary> Gets or sets the minimum integer digis in the textbox </summary>
			public int MinIntDigits
			{
				get
				{
					return this.minIntDigits;
				}
				set
				{
					// This setter, like the others below, bypasses the min/max pairing kept by the
					// set... methods.
					this.minIntDigits = value;
				}

			}

			/*******************************/
			/// <summary> Gets the maximum integer digis in the textbox </summary>
			public int MaxIntDigits
			{
				get
				{
					return this.maxIntDigits;
				}
				set
				{
					this.maxIntDigits = value;
				}
			}

			/*******************************/
			/// <summary> Gets the minimum fraction digis in the textbox </summary>
			public int MinFractionDigits
			{
				get
				{
					return this.minFractionDigits;
				}
				set
				{
					this.minFractionDigits = value;
				}
			}

			/*******************************/
			/// <summary> Gets the maximum fraction digis in the textbox </summary>
			public int MaxFractionDigits
			{
				get
				{
					return this.maxFractionDigits;
				}
				set
				{
					this.maxFractionDigits = value;
				}
			}
			#endregion

			/*******************************/
			/// <summary> Enumeration with all the available formating types for this class </summary>
			private enum formatTypes
			{
				General,
				Number,
				Currency,
				Percent
			}
		}

		///*******************************/
		/// <summary> Supporting class used to compare two collections</summary>
		public class EqualsSupport
		{
			/// <summary> Test the equality of two collections
			/// </summary>
			///
			/// <param name="source">the first collection
			/// </param>
			/// <param name="target">the second collection
			/// </param>
			///
			/// <returns> true if are equal the two collections
			/// </returns>
			public static bool Equals(System.Collections.ICollection source, System.Collections.ICollection target)
			{
				bool isEqual = true;
				System.Collections.ArrayList sourceInterfaces = new System.Collections.ArrayList(source.GetType().GetInterfaces());
				System.Collections.ArrayList targetInterfaces = new System.Collections.ArrayList(target.GetType().GetInterfaces());

				// The type is looked up by name without a namespace, so it may not resolve; both
				// checks then compare against the same value.
				if (sourceInterfaces.Contains(Type.GetType("SupportClass+SetSupport")) && !targetInterfaces.Contains(Type.GetType("SupportClass+SetSupport")))
				{
					isEqual = false;
				}
				else if (targetInterfaces.Contains(Type.GetType("SupportClass+SetSupport")) && !sourceInterfaces.Contains(Type.GetType("SupportClass+SetSupport")))
				{
					isEqual = false;
				}

				if (isEqual)
				{
					System.Collections.IEnumerator sourceElements = ReverseStack(source);
					System.Collections.IEnumerator targetElements = ReverseStack(target);

					// A size mismatch marks the collections unequal, but the loop below still runs
					// over the shorter length.
					if (source.Count != target.Count)
					{
						isEqual = false;
					}
					// Short-circuit: when the source ends first, the target is not advanced
					// further.
					while (sourceElements.MoveNext() && targetElements.MoveNext())
					{
						// Elements are compared in order with Equals, so a null source element
						// throws NullReferenceException.
						if (!sourceElements.Current.Equals(targetElements.Current))
						{
							isEqual = false;
						}
					}
				}

				return isEqual;
			}

			/// <summary> Test the equality of this collection with the specified object
			/// </summary>
			///
			/// <param name="source">the first collection
			/// </param>
			/// <param name="target">the second collection
			/// </param>
			///
			/// <returns> true if are equal the two collections
			/// </returns>
			public static bool Equals(System.Collections.ICollection source, System.Object target)
			{
				//Quick check for a null condition
				if (!(target is System.Collections.ICollection))
				{
					return false;
				}
				return Equals(source, (System.Collections.ICollection) target);
			}

			/// <summary> Test the equality of this dictionary enumerator with the specified object
			/// </summary>
			///
			/// <param name="source">the first dictionary enumerator
			/// </param>
			/// <param name="target">the second dictionary enumerator
			/// </param>
			///
			/// <returns> true if are equal the two dictionary enumerators
			/// </returns>
			public static bool Equals(System.Collections.IDictionaryEnumerator source, System.Object target)
			{
				//Quick check for a null condition
				if (!(target is System.Collections.IDictionaryEnumerator))
				{
					return false;
				}
				return Equals(source, (System.Collections.IDictionaryEnumerator) target);
			}

			/// <summary> Test the equality of a dictionary with the specified object</summary>
			///
			/// <param name="source">the instance to be tested with the dictionary
			/// </param>
			/// <param name="target">the dictionary to be tested
			/// </param>
			///
			/// <returns> true if the object is equal to this dictionary
			/// </returns>
			public static bool Equals(System.Collections.IDictionary source, System.Object target)
			{
				//Quick check for a null condition
				if (!(target is System.Collections.IDictionary))
				{
					return false;
				}
				return Equals(source, (System.Collections.IDictionary) target);
			}

			/*******************************/
			/// <summary> Check if both elements of two dictionary enumerators are equals</summary>
			///
			/// <param name="source">the source dictionary enumerator to check
			/// </param>
			/// <param name="target">the target dictionary enumerator to check
			/// </param>
			///
			/// <returns> true if both dictionary enumerators are equals
			/// </returns>
			public static System.Boolean Equals(System.Collections.IDictionaryEnumerator source, System.Collections.IDictionaryEnumerator target)
			{
				while (source.MoveNext())
				{
					// Returns false at the first differing key/value pair, and when either
					// enumerator runs out first.
					if (!target.MoveNext() || !(source.Key.Equals(target.Key) && source.Value.Equals(target.Value)))
					{
						return false;
					}
				}
				return !target.MoveNext();
			}

			/// <summary> Method used to compare stacks with ArrayLists, in other words
			/// to compare sequential collenctions with no duplicates
			/// </summary>
			///
			/// <param name="collection">the collection to return a reversed object enumeration
			/// </param>
			///
			/// <returns> an enumerator over the collection, reversed for stacks
			/// </returns>
			public static System.Collections.IEnumerator ReverseStack(System.Collections.ICollection collection)
			{
				// Only an exact System.Collections.Stack is reversed, so it is compared bottom to
				// top; subclasses are not.
				if (collection.GetType() == typeof (System.Collections.Stack))
				{
					System.Collections.ArrayList tempAux = new ArrayList(collection);
					tempAux.Reverse();
					return tempAux.GetEnumerator();
				}
				else
				{
					return collection.GetEnumerator();
				}
			}

			/*******************************/

			/// <summary> Compare two dictionaries</summary>
			///
			/// <param name="source">the source dictionary to check
			/// </param>
			/// <param name="target">the target dictionary to check
			/// </param>
			///
			/// <returns> true if both dictionaries are equals
			/// </returns>
			public static bool Equals(System.Collections.IDictionary source, System.Collections.IDictionary target)
			{
				// Target entries are copied so matched keys can be removed without changing the
				// caller's dictionary; a key matches when its values are equal too.
				System.Collections.Hashtable tempHashtable = new System.Collections.Hashtable(target);

				if (source.Count == tempHashtable.Count)
				{
					System.Collections.IEnumerator tempEnumerator = source.Keys.GetEnumerator();
					while (tempEnumerator.MoveNext())
					{
						if (tempHashtable.Contains(tempEnumerator.Current) && System.Object.Equals(source[tempEnumerator.Current], tempHashtable[tempEnumerator.Current]))
						{
							tempHashtable.Remove(tempEnumerator.Current);
						}
						else
						{
							return false;
						}
					}
				}
				else
				{
					return false;
				}

				// With equal counts and every source key found, the copy is now empty, so this is
				// true in that case.
				if (tempHashtable.Count == 0)
				{
					return true;
				}
				return false;
			}
		}

		/*******************************/
		/// <summary> Basic set support interface.
		/// </summary>
		/// <seealso cref="SetSupport">
		/// </seealso>
		public interface SetSupport : System.Collections.IList
		{
			/*******************************/
			/// <summary> Add the specified element if it is not alread in the set</summary>
			///
			/// <param name="obj">the object to insert
			/// </param>
			/// <returns> true if the element was added to the set, false otherwise
			/// </returns>
			bool Add(System.Object obj);
            /*******************************/
			/// <summary> Add all the specified elements to the set
			/// </summary>
			/// <param name="c">the collection with specified elements to add
			/// </param>
			/// <returns> true if the set was changed
			/// </returns>
			bool AddAll(System.Collections.ICollection c);
		}

		///*******************************/
		/// <summary> Interface used for the implementation of the TreeSet alternative
		/// functionality on arrayLists
		/// </summary>
		public interface SortedSetSupport:SetSupport
		{
			/*******************************/
			/// <summary> Returns a view of the portion of this List whose elements are strictly less than limit.
			/// 
			/// </summary>
			/// <param name="limit">The limit to determine the items included in the subset
			/// </param>
			/// <returns> The specified portion of the list
			/// </returns>
			SortedSetSupport HeadSet(System.Object limit);
            /*******************************/
			/// <summary> Returns a view of the portion of the set between fromElement, inclusive, and toElement, exclusive.</summary>
			///
			/// <param name="lowerLimit">The lower limit to determine the elements contained in the subset
			/// </param>
			/// <param name="upperLimit">The upper limit to determine the elements contained in the subset
			/// </param>
			/// <returns> The subset of elements between the limits
			/// </returns>
			SortedSetSupport SubSet(System.Object lowerLimit, System.Object upperLimit);

			/*******************************/
			/// <summary> Returns a view of the portion of the set whose elements are greater than or equal to limit.</summary>
			///
			/// <param name="limit">The limit to determine the items included in the subset
			/// </param>
			/// <returns> The specified portion of the set
			/// </returns>	
			SortedSetSupport TailSet(System.Object limit);
		}
	}
}
