/*
 * Formats objects, lists, arrays, maps and path shapes as text, and walks points along a line
 * segment or around a rectangle's border. CollectionUtil's print methods pass each item to an
 * ObjectPrinter. The printer's print wraps the item in its prefix and postfix through cover. Each
 * printer class keeps one lazily created instance, and UtilManagerImpl creates its services on
 * first use. CollectionUtil also offers null-tolerant list helpers, shared empty collections and
 * two iterators. PlaneSegmentStepper and RectangleStepper are positioned by their reset methods.
 * In the custom iterators and both steppers, reading Current is what advances the position, so
 * read it once per MoveNext.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using com.tormera.modules.nlayout;
using com.tormera.modules.nlayout.adjustment;
using com.tormera.modules.nlayout.geometry;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.impl.nlayout.graph;
using com.tormera.modules.impl.nlayout.util;

namespace com.tormera.modules.impl.nlayout.util
{
	/// <summary>
	/// Prefix defaults to one space and Postfix to an empty string, so cover(5) yields " 5"; each
	/// subclass decides what it hands to cover.
	/// </summary>
	public abstract class ObjectPrinter
	{
		/// <summary>
		/// The Printer properties return shared instances, so changing Prefix or Postfix on one
		/// alters the output for every caller of that instance.
		/// </summary>
		virtual public System.String Postfix
		{
			get
			{
				return myPostfix;
			}
			
			set
			{
				myPostfix = value;
			}
			
		}
		virtual public System.String Prefix
		{
			get
			{
				return myPrefix;
			}
			
			set
			{
				myPrefix = value;
			}
			
		}
        protected internal System.String myPostfix = "";
        protected internal System.String myPrefix = " ";
		
		public abstract System.String print(System.Object obj);
		
		/// <summary>
		/// A null argument contributes nothing between prefix and postfix, because C# string
		/// concatenation treats null as empty.
		/// </summary>
		protected internal virtual System.String cover(System.Object toBeCovered)
		{
			return myPrefix + toBeCovered + myPostfix;
		}
		
		public class DefaultPrinter : ObjectPrinter
		{
			/// <summary>
			/// Built on first access and returned unchanged afterwards; the other printer classes
			/// follow the same pattern.
			/// </summary>
			public static ObjectPrinter Printer
			{
			    get
			    {
			        if (ourPrinter == null)
			        {
			            ourPrinter = new DefaultPrinter();
			        }
			        return ourPrinter;
			    }
			}
			private static ObjectPrinter ourPrinter;
			
			public override System.String print(System.Object obj)
			{
				return cover(obj);
			}
		}
		
		public class IdedElementPrinter : ObjectPrinter
		{
			public static ObjectPrinter Printer
			{
			    get
			    {
			        if (ourPrinter == null)
			        {
			            ourPrinter = new IdedElementPrinter();
			        }
			        return ourPrinter;
			    }
			}
			private static ObjectPrinter ourPrinter;
			
			/// <summary>
			/// Null prints as " null", graph elements and descriptors print their Id, and anything
			/// else prints its own string form.
			/// </summary>
			public override System.String print(System.Object obj)
			{
				if (obj == null)
				{
					return cover("null");
				}
				if (obj is GraphElement)
				{
					return cover(((GraphElement) obj).Id);
				}
				if (obj is GraphElementDescriptor)
				{
					return cover(((GraphElementDescriptor) obj).Id);
				}
				return cover(obj);
			}
		}
		
		public class ListOfIdedElementsPrinter : ObjectPrinter
		{
			public static ObjectPrinter Printer
			{
				get
				{
					if (ourPrinter == null)
						ourPrinter = new ListOfIdedElementsPrinter();
					return ourPrinter;
				}
				
			}
			private static ObjectPrinter ourPrinter;
			
			public override System.String print(System.Object obj)
			{
				// The argument is cast to IList, so a non-list throws InvalidCastException, while
				// null reaches printList and yields "null"; elements get IdedElementPrinter's
				// covering, e.g. " a b", and this printer's own prefix and postfix are not
				// applied.
				return CollectionUtil.printList((System.Collections.IList) obj, IdedElementPrinter.Printer);
			}
		}
		
		public class NewLinePrinter : ObjectPrinter
		{
			public static ObjectPrinter Printer
			{
				get
				{
					if (ourPrinter == null)
					{
						ourPrinter = new NewLinePrinter();
						// The postfix is set once when the instance is created, so print(5) gives
						// " 5\n" and printList with this printer puts one item per line.
						ourPrinter.Postfix = "\n";
					}
					return ourPrinter;
				}
				
			}
			private static ObjectPrinter ourPrinter;
			
			public override System.String print(System.Object obj)
			{
				return cover(obj);
			}
		}
	}
}

namespace com.tormera.modules.impl.nlayout
{
	
	
	/// <summary>
	/// Builds text in myBuffer, which print reads and then empties, so each call starts from an
	/// empty buffer.
	/// </summary>
	public class ShapePrinter : ObjectPrinter
	{
		public static ObjectPrinter Printer
		{
		    get
		    {
		        if (ourPrinter == null)
		        {
		            
		            ourPrinter = new ShapePrinter();
		        }
		        return ourPrinter;
		    }
		}
        private static ObjectPrinter ourPrinter;
		
		private StringBuilder myBuffer = new StringBuilder();
		
		public override System.String print(System.Object obj)
		{
			// Null returns "null" directly; this printer never calls cover, so Prefix and Postfix
			// have no effect here.
			if (obj == null)
			{
				return "null";
			}
			if (obj is Vertex)
			{
				printVertex((Vertex) obj);
			}
			else if (obj is Shape)
			{
				// A Shape is printed segment by segment. Any other non-null object leaves the
				// buffer empty, so an empty string is returned.
				printShape((Shape) obj);
			}
			System.String _str = myBuffer.ToString();
			myBuffer.Length = 0;
			return _str;
		}
		
		private void  printVertex(Vertex vertex)
		{
			myBuffer.Append("\n vertex with id ");
			myBuffer.Append(vertex.Id);
			myBuffer.Append(" has the following shape:");
			// The shape printed is the Area of the vertex's descriptor, after a header naming the
			// vertex Id.
			printShape(vertex.getDescriptor().Area);
		}
		
		private void  printShape(Shape shape)
		{
			// A null shape writes "null\n" instead of segment lines.
			if (shape == null)
			{
				myBuffer.Append("null\n");
				return ;
			}
			// Each segment becomes one line: the padded type name, " : ", then its coordinates,
			// each followed by two spaces.
			PathIterator _iterator = shape.getPathIterator(null);
			double[] _coords = new double[6];
			myBuffer.Append("\n");
			// Marker for coordinate slots the iterator leaves unwritten; the int converts exactly
			// to double in the comparison, so the inner loop stops at the first unwritten slot,
			// and a line to (3,4) prints "line     : 3  4  ".
			int NO_COORDINATE = System.Int32.MinValue;
			while (!_iterator.Done)
			{
				// Refilled before every segment so coordinates left by a longer earlier segment,
				// such as a cubic using all six slots, are not printed after a shorter one.
				fill(_coords, NO_COORDINATE);
				int _type = _iterator.currentSegment(_coords);
				myBuffer.Append(getTypeName(_type));
				myBuffer.Append(" : ");
				for (int _i = 0; _i < _coords.Length; _i++)
				{
					double _double = _coords[_i];
					if (_double == NO_COORDINATE)
					{
						break;
					}
					myBuffer.Append(_double);
					myBuffer.Append("  ");
				}
				myBuffer.Append("\n");
                // Advancing only after the line is written keeps the segment type and coordinates
                // in step; without next() the loop never ends.
                _iterator.next();
			}
		}
		
		private void  fill(double[] array, double value)
		{
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = value;
			}
		}
		
		private System.String getTypeName(int type)
		{
			// Names are padded to eight characters so the coordinate columns line up; an
			// unrecognized code gives "unknown".
			switch (type)
			{
				
				case PathIteratorConstants.SEG_CLOSE: 
					return "close   ";
				
				case PathIteratorConstants.SEG_CUBICTO: 
					return "bezeir^3";
				
				case PathIteratorConstants.SEG_LINETO: 
					return "line    ";
				
				case PathIteratorConstants.SEG_MOVETO: 
					return "move to ";
				
				case PathIteratorConstants.SEG_QUADTO: 
					return "bezeir^2";
				
				default: 
					return "unknown";
				
			}
		}
	}

}

namespace com.tormera.modules.impl.nlayout
{
	
	
    /// <summary>
    /// Each accessor creates its implementation on the first call and keeps it for this manager's
    /// lifetime, so repeated calls return the same object.
    /// </summary>
    public class UtilManagerImpl : UtilManager
    {
        public virtual LayoutUtil LayoutUtil
        {
            get
            {
                if (myLayoutUtil == null)
                {
                    myLayoutUtil = new LayoutUtilImpl();
                }
                return myLayoutUtil;
            }
        }

        public virtual GraphUtil GraphUtil
        {
            get
            {
                if (myGraphUtil == null)
                {
                    myGraphUtil = new GraphUtilImpl();
                    
                }
                return myGraphUtil;
            }
        }

        public virtual TopologyManager TopolotyManager
        {
            get
            {
                if (myTopologyManager == null)
                {
                    myTopologyManager = new TopologyManagerImpl();
                }
                return myTopologyManager;
            }
        }

        public virtual Sorter Sorter
        {
            get
            {
                if (mySorter == null)
                {
                    mySorter = new SorterImpl();
                }
                return mySorter;
            }


        }

        public virtual PropertyManager DefaultPropertyManager
        {
            get
            {
                return DEFAULT_PROPERTY_MANAGER;
            }

        }
		
        /// <summary>
        /// Static, so every UtilManagerImpl hands out this same instance.
        /// </summary>
        private static readonly PropertyManager DEFAULT_PROPERTY_MANAGER = new NullPropertyManager();
		private LayoutUtil myLayoutUtil;
		private GraphUtil myGraphUtil;
		private TopologyManager myTopologyManager;
		private com.tormera.modules.nlayout.geometry.Sorter mySorter;
		
		/// <summary>
		/// getValue always returns the caller's default and setValue discards its input, so nothing
		/// set here is ever read back.
		/// </summary>
		public class NullPropertyManager:PropertyManager
		{
			public virtual System.String getValue(System.String propertyName, System.String defaultValue)
			{
				return defaultValue;
			}
			
			public virtual void  setValue(System.String propertyName, System.String propertyValue)
			{
			}
		}
	}
}

namespace com.tormera.modules.impl.nlayout.util
{
	
	
	/// <summary>
	/// The print methods return "null" for null input and "empty" for an empty collection, so
	/// output distinguishes both cases from an empty string.
	/// </summary>
	public abstract class CollectionUtil
	{
        /// <summary>
        /// Shared by every caller; Add, Insert, AddRange and InsertRange are overridden to do
        /// nothing, so those calls leave it empty.
        /// </summary>
        public static readonly System.Collections.ArrayList EMPTY_LIST = new EmptyArrayList();
		
		public static readonly System.Collections.IEnumerator EMPTY_ITERATOR = new EmptyArrayIterator();
		
		public static readonly System.Collections.IEnumerator EMPTY_ENUMERATION = new EmptyArrayEnumeration();
		
		private const System.String NULL = "null";
		private const System.String EMPTY = "empty";
		
		private static System.String ourMapEntryOpenSymbol = "(";
		private static System.String ourMapEntrySeparator = ": ";
		private static System.String ourMapEntryCloseSymbol = ") ";
		
		[Serializable()]
		internal class EmptyArrayList : System.Collections.ArrayList
		{
			public override int Add(System.Object o)
			{
                // Returns -1 instead of an index because nothing is stored.
                return -1;
			}
			
			public override void  Insert(int index, System.Object element)
			{
			}
			
			public override void  AddRange(System.Collections.ICollection c)
			{
			}
			
			public override void  InsertRange(int index, System.Collections.ICollection c)
			{
			}
		}
		
		/// <summary>
		/// MoveNext is always false and Current always null, so a loop over it runs zero times.
		/// </summary>
		internal class EmptyArrayIterator : System.Collections.IEnumerator
		{
			public virtual System.Object Current
			{
				get
				{
					return null;
				}
			}

			public virtual bool MoveNext()
			{
				return false;
			}
			
			public virtual void  remove()
			{
			}

			public virtual void Reset()
			{
			}
		}
		
		internal class EmptyArrayEnumeration : System.Collections.IEnumerator
		{
			private System.Object current;

			public virtual bool MoveNext()
			{
				// hasMoreElements is always false, so current never leaves null.
				bool chResult = hasMoreElements();
				if (chResult)
					current = nextElement();
				return chResult;
			}
			public virtual void Reset()
			{
				current = null;
			}
			public virtual System.Object Current
			{
				get
				{
					return current;
				}
			}
			

			public virtual bool hasMoreElements()
			{
				return false;
			}
			
			public virtual System.Object nextElement()
			{
				return null;
			}
		}
		
		public static System.Collections.IEnumerator getNonNullIterator(System.Collections.IList list)
		{
			// Null yields the shared empty iterator so callers can loop without a null check;
			// getBackIterator and getPartialIterator return null instead.
			if (list == null)
			{
				return EMPTY_ITERATOR;
			}
			return list.GetEnumerator();
		}
		
		/// <summary> Returns <code>ListIterator</code> which traverses <code>array</code> backward
		/// </summary>
		/// <param name="array">the <code>ArrayList</code> to iterate
		/// </param>
		/// <returns> the <code>ListIterator</code> <code>array</code>
		/// </returns>
		public static System.Collections.IEnumerator getBackIterator(System.Collections.IList array)
		{
			// Null input returns null rather than an empty iterator.
			if (array == null)
			{
				return null;
			}
			return new BackwardIterator(array);
		}
		
		public static System.Collections.IEnumerator getPartialIterator(System.Collections.IList array, int startIndex, int endIndex)
		{
			if (array == null)
			{
				return null;
			}
			
			int _arrayLength = array.Count;
			// Both indices below range, both at or above Count, or an empty list give an empty
			// iterator. Otherwise each index is clamped into 0..Count-1, so Count 5 with start -3
			// and end 10 walks indices 0 through 4.
			if ((startIndex < 0 && endIndex < 0) || (startIndex >= _arrayLength && endIndex >= _arrayLength) || _arrayLength == 0)
			{
				// empty iterator
				return EMPTY_ITERATOR;
			}
			
			int sIndex = System.Math.Min(System.Math.Max(0, startIndex), _arrayLength - 1);
			int eIndex = System.Math.Min(System.Math.Max(0, endIndex), _arrayLength - 1);
			
			return new PartialIterator(array, sIndex, eIndex);
		}
		
		public static void  appendToList(System.Collections.IList list, System.Collections.IEnumerator iterator)
		{
			// Drains the iterator into the list in order, leaving the iterator at its end; a null
			// argument makes the call do nothing.
			if (iterator == null || list == null)
			{
				return ;
			}
			while (iterator.MoveNext())
			{
				list.Add(iterator.Current);
			}
		}
		
		public static void  appendRetrievedDataToList(System.Collections.IList list, System.Collections.IList datas, DataRetriever dataRetriever)
		{
			// Reads from list and appends retrieveData's result for each element to datas, so
			// datas grows by list.Count; any null argument makes it do nothing.
			if (list == null || datas == null || dataRetriever == null)
			{
				return ;
			}
			for (int i = 0; i < list.Count; i++)
			{
				datas.Add(dataRetriever.retrieveData(list[i]));
			}
		}
		
		public static System.Object removeFromEnd(System.Collections.IList list, System.Object obj)
		{
			if (list == null || obj == null)
			{
				return null;
			}
			// Searching from the last index removes only the last element equal to obj, so [a, b,
			// a] loses index 2; the list's own element is returned, and null is returned for null
			// input or no match.
			for (int i = list.Count - 1; i > - 1; i--)
			{
				System.Object _next = list[i];
				if (obj.Equals(_next))
				{
					System.Object _add = list[i];
					list.RemoveAt(i);
					return _add;
				}
			}
			return null;
		}
		
		public static void  fillArray(double[] array, double value)
		{
			if (array == null)
			{
				return ;
			}
			for (int i = 0; i < array.Length; i++)
				array[i] = value;
		}
		
		public static bool listIsEmpty(System.Collections.IList array)
		{
			return array == null || array.Count == 0;
		}
		
		public static bool mapIsEmpty(System.Collections.IDictionary map)
		{
			return map == null || map.Count == 0;
		}
		
		/// <summary>
		/// A null printer falls back to the default one; items are concatenated with only the
		/// printer's prefix and postfix between them, and an exhausted iterator gives "" rather
		/// than "empty".
		/// </summary>
		public static System.String printIterator(System.Collections.IEnumerator iterator, ObjectPrinter printer)
		{
			if (iterator == null)
			{
				return NULL;
			}
			
			if (printer == null)
			{
				printer = ObjectPrinter.DefaultPrinter.Printer;
			}
			
			StringBuilder _buffer = new StringBuilder();
			while (iterator.MoveNext())
			{
				System.Object _next = iterator.Current;
				_buffer.Append(printer.print(_next));
			}
			
			return _buffer.ToString();
		}
		
		public static System.String printList(System.Collections.IList list, ObjectPrinter printer)
		{
			if (list == null)
			{
				return NULL;
			}
			if (list.Count == 0)
			{
				return CollectionUtil.EMPTY;
			}
			
			// With the default printer, [1, 2] prints as " 1 2".
			return printIterator(list.GetEnumerator(), printer);
		}
		
		/// <summary>
		/// The separator follows every element including the last, so [1, 2] with ", " gives "1, 2,
		/// ".
		/// </summary>
		public static System.String printArray(double[] array, System.String separator)
		{
			if (array == null)
			{
				return NULL;
			}
			if (array.Length == 0)
			{
				return CollectionUtil.EMPTY;
			}
			
			StringBuilder _buffer = new StringBuilder();
			for (int i = 0; i < array.Length; i++)
			{
				double _next = array[i];
				
				_buffer.Append(_next);
				_buffer.Append(separator);
			}
			
			return _buffer.ToString();
		}
		
		public static System.String printArray(int[] array, System.String separator)
		{
			if (array == null)
			{
				return NULL;
			}
			if (array.Length == 0)
			{
				return CollectionUtil.EMPTY;
			}
			
			StringBuilder _buffer = new StringBuilder();
			for (int i = 0; i < array.Length; i++)
			{
				int _next = array[i];
				
				_buffer.Append(_next);
				_buffer.Append(separator);
			}
			
			return _buffer.ToString();
		}
		
		/// <summary>
		/// Same layout as the numeric versions using each element's string form; a null element
		/// adds nothing before its separator.
		/// </summary>
		public static System.String printArray(System.Object[] array, System.String separator)
		{
			if (array == null)
			{
				return NULL;
			}
			if (array.Length == 0)
			{
				return CollectionUtil.EMPTY;
			}
			
			StringBuilder _buffer = new StringBuilder();
			for (int i = 0; i < array.Length; i++)
			{
				System.Object _next = array[i];
				_buffer.Append(_next);
				_buffer.Append(separator);
			}
			
			return _buffer.ToString();
		}

        public static System.String printArray(bool[] array, System.String separator)
        {
            if (array == null)
            {
                return NULL;
            }
            if (array.Length == 0)
            {
                return CollectionUtil.EMPTY;
            }

            StringBuilder _buffer = new StringBuilder();
            for (int i = 0; i < array.Length; i++)
            {
                bool _next = array[i];
                _buffer.Append(_next);
                _buffer.Append(separator);
            }

            return _buffer.ToString();
        }

		/// <summary>
		/// No separator is written here; only the printer's prefix and postfix set items apart.
		/// </summary>
		public static System.String printArray(System.Object[] array, ObjectPrinter printer)
		{
			if (array == null)
			{
				return NULL;
			}
			if (array.Length == 0)
			{
				return CollectionUtil.EMPTY;
			}
			
			if (printer == null)
			{
				printer = ObjectPrinter.DefaultPrinter.Printer;
			}
			
			StringBuilder _buffer = new StringBuilder();
			for (int i = 0; i < array.Length; i++)
			{
				System.Object _next = array[i];
				_buffer.Append(printer.print(_next));
			}
			
			return _buffer.ToString();
		}
		
		public static System.String printMap(System.Collections.IDictionary map, ObjectPrinter keyPrinter, ObjectPrinter objPrinter)
		{
			if (map == null)
			{
				return NULL;
			}
			if (map.Count == 0)
			{
				return CollectionUtil.EMPTY;
			}
			
			if (keyPrinter == null)
			{
				keyPrinter = ObjectPrinter.DefaultPrinter.Printer;
			}
			
			if (objPrinter == null)
			{
				objPrinter = ObjectPrinter.DefaultPrinter.Printer;
			}
			
			StringBuilder _buffer = new StringBuilder();
			// Entries come in the order of map.Keys, each written as open symbol, key, separator,
			// value and close symbol in their string forms, then one newline ends the text: a map
			// {a: 1} gives "(a: 1) \n".
			System.Collections.IEnumerator _iterator = map.Keys.GetEnumerator();
			while (_iterator.MoveNext())
			{
				System.Object _key = _iterator.Current;
				System.Object _obj = map[_key];
				_buffer.Append(ourMapEntryOpenSymbol);
				_buffer.Append(_key);
				_buffer.Append(ourMapEntrySeparator);
				_buffer.Append(_obj);
				_buffer.Append(ourMapEntryCloseSymbol);
			}
			
			_buffer.Append("\n");
			
			return _buffer.ToString();
		}
		
		/// <summary>
		/// These symbols are static, so a change applies to every later printMap call; a null
		/// argument keeps the current symbol.
		/// </summary>
		public static void  setMapEntryPrintingAttributes(System.String open, System.String separator, System.String close)
		{
			if (open != null)
			{
				ourMapEntryOpenSymbol = open;
			}
			if (separator != null)
			{
				ourMapEntrySeparator = separator;
			}
			if (close != null)
			{
				ourMapEntryCloseSymbol = close;
			}
		}
		
        public static System.Collections.IList getNonNullList(System.Collections.IList array)
        {
            if (array != null)
            {
                return array;
            }
            // Null input yields the shared EMPTY_LIST.
            return EMPTY_LIST;
        }

		public static System.Collections.IList getShallowCopy(System.Collections.IList list)
		{
			if (list == null)
				return null;
			
			// The copy is a new ArrayList holding the same references in the same order, so adding
			// or removing items leaves the original list unchanged while its elements stay shared;
			// null input returns null.
			System.Collections.IList _listCopy = new System.Collections.ArrayList();
			for (int i = 0; i < list.Count; i++)
				_listCopy.Add(list[i]);
			return _listCopy;
		}
		
		
		/// <summary> Returns <code>ListIterator</code> which traverses <code>array</code> backward
		/// 
		/// </summary>
		private class BackwardIterator : System.Collections.IEnumerator
		{
			/// <summary>
			/// Returns the element at the internal index, then decrements it, so [a, b, c] yields
			/// c, b, a; MoveNext only tests that the index is still at least 0.
			/// </summary>
			virtual public System.Object Current
			{
                get
                {
                    int currentIndex;
                    myInternalIndex = (currentIndex = myInternalIndex) - 1;
                    return array[currentIndex];
                }
            }

            private System.Collections.IList array;
			internal BackwardIterator(System.Collections.IList array)
			{
				InitBlock(array);
			}
			private void  InitBlock(System.Collections.IList array)
			{
				this.array = array;
				// Starts at the last index; an empty list gives -1, so MoveNext is false at once.
				myInternalIndex = array.Count - 1;
			}
			virtual public bool MoveNext()
			{
				return myInternalIndex >= 0;
			}


			virtual public void  remove()
			{
				// After Current has decremented the index, the element last returned sits at index
				// + 1; earlier elements keep their positions, so the index needs no adjustment.
				array.RemoveAt(myInternalIndex + 1);
			}

			/// <summary>
			/// Does nothing, so this iterator cannot be rewound; getBackIterator must be called
			/// again.
			/// </summary>
			public virtual void Reset()
			{}
			private int myInternalIndex;
		}
		
		
		/// <summary> Returns <code>ListIterator</code> which traverses <code>array</code> starting from [i] to [j]
		/// 
		/// </summary>
		private class PartialIterator : System.Collections.IEnumerator
		{
			/// <summary>
			/// Returns the element at the internal index, then moves the index by the increment of
			/// +1 or -1.
			/// </summary>
			virtual public System.Object Current
			{
                get
                {
                    System.Object element;
                    element = array[myInternalIndex];
                    myInternalIndex += myInternalIncrement;
                    return element;
                }
            }

            private System.Collections.IList array;
			private int startIndexI;
			private int endIndexI;
			internal PartialIterator(System.Collections.IList array, int startIndexI, int endIndexI)
			{
				InitBlock(array, startIndexI, endIndexI);
			}
			private void  InitBlock(System.Collections.IList array, int startIndexI, int endIndexI)
			{
				this.array = array;
				this.startIndexI = startIndexI;
				this.endIndexI = endIndexI;
				myInternalIndex = startIndexI;
				// The increment is +1 when start is below end and -1 otherwise, including when
				// they are equal. The internal end lies one step beyond end, so start 1 and end 3
				// give increment 1 and internal end 4.
				myInternalIncrement = (startIndexI < endIndexI)?1:- 1;
				myInternalEndIndex = endIndexI + myInternalIncrement;
			}
			virtual public bool MoveNext()
			{
				// Does not advance; it checks that the index is not one step past the internal end
				// and that the internal end still lies ahead in the increment's direction, as
				// judged by GraphicalUtil.sign.
				return myInternalIndex != (myInternalEndIndex + myInternalIncrement) && GraphicalUtil.sign(myInternalEndIndex - myInternalIndex) == myInternalIncrement;
			}

			virtual public void  remove()
			{
				// The element last returned is one increment behind the index. In a forward walk
				// later elements shift down, so the index and end both drop by one. In a backward
				// walk Math.Max gives 0, since only elements past the index moved.
				array.RemoveAt(myInternalIndex - myInternalIncrement);
				myInternalIndex -= System.Math.Max(myInternalIncrement, 0);
				myInternalEndIndex -= System.Math.Max(myInternalIncrement, 0);
			}
			
			public override System.String ToString()
			{
				System.Object[] parts;
				parts = new System.Object[11];
				parts[0] = "PartialIterator: [start=";
				parts[1] = startIndexI;
				parts[2] = ", end=";
				parts[3] = endIndexI;
				parts[4] = ", internEnd=";
				parts[5] = myInternalEndIndex;
				parts[6] = ", curInd=";
				parts[7] = myInternalIndex;
				parts[8] = ", increment=";
				parts[9] = myInternalIncrement;
				parts[10] = "]";
				return System.String.Concat(parts);
			}

			public virtual void Reset()
			{}
			private int myInternalIndex;
			private int myInternalIncrement;
			private int myInternalEndIndex;
		}
	}
}

namespace com.tormera.modules.impl.nlayout.util
{
	
	
    /// <summary>
    /// Steps a fraction from 0 to 1 along the segment from start to stop point, returning
    /// GraphicalUtil.inPoint for each fraction; reset must be called before use.
    /// </summary>
    public class PlaneSegmentStepper : System.Collections.IEnumerator
    {
        public const int DEFAULF_STEP_SIZE = 10;
        public const double START_MOVEMENT = 0.0F;
        public const double STOP_MOVEMENT = 1.0F;
        public const double MIN_INCREMENT = 0.01;
        private System.Drawing.Point myStartPoint;


        private System.Drawing.Point myStopPoint;


        private double myMovementIncrement;


        private double myMovementAmount;

        virtual public System.Object Current
        {
            get
            {
                // The point is taken at the current fraction before shift moves it on.
                System.Drawing.Point tempPoint = GraphicalUtil.inPoint(myStartPoint, myStopPoint, myMovementAmount);
                shift();
                return tempPoint;
            }
        }

        public PlaneSegmentStepper()
        {
        }

        public virtual void reset(System.Drawing.Point startPoint, System.Drawing.Point stopPoint, int stepSize)
        {
            myStartPoint = startPoint;
            myStopPoint = stopPoint;
            double _distance = GraphicalUtil.distance(startPoint, stopPoint);
            // The increment is stepSize divided by the distance and never below MIN_INCREMENT.
            // With distance 100 and step 10 it is 0.1, giving fractions 0, 0.1 and so on up to
            // about 1, eleven points. A distance below 0.5 uses 2.0, so only fraction 0 is
            // produced.
            myMovementIncrement = System.Math.Max((_distance < 0.5)?2.0:stepSize / _distance, MIN_INCREMENT);
            myMovementAmount = START_MOVEMENT;
        }

        public virtual bool MoveNext()
        {
            // True while the fraction is at most 1; it does not advance, and the first fraction
            // beyond 1 ends the walk.
            return myMovementAmount <= STOP_MOVEMENT;
        }

        private void shift()
        {
            myMovementAmount += myMovementIncrement;
        }


        /// <summary>
        /// Rewinds to fraction 0 and keeps the segment and increment; the Reset method below does
        /// nothing.
        /// </summary>
        public virtual void restart()
        {
            myMovementAmount = START_MOVEMENT;
        }

        /// <summary>
        /// Demonstration that steps from (0,0) to (100,100) with the default step size and writes
        /// each point to standard error.
        /// </summary>
        [STAThread]
        public static void Main(System.String[] agrv)
        {
            PlaneSegmentStepper stepper = new PlaneSegmentStepper();
            System.Drawing.Point startPoint = System.Drawing.Point.Empty;
            System.Drawing.Point stopPoint = new System.Drawing.Point(100, 100);
            stepper.reset(startPoint, stopPoint, DEFAULF_STEP_SIZE);

            while (stepper.MoveNext())
            {
                System.Console.Error.WriteLine(stepper.Current);
            }
        }

        public virtual void Reset()
        {
        }
    }

}

namespace com.tormera.modules.impl.nlayout.util
{
	
	
	/// <summary>
	/// Walks points around a rectangle's border side by side from a start corner until the stop
	/// corner is reached, moving myStepSize per Current; the traversal-order flag chooses which
	/// side follows each corner, and avoidObstacle can jump past rectangles on the current side.
	/// </summary>
	public class RectangleStepper : System.Collections.IEnumerator
	{
		public const System.Int32 DEFAULT_STEP_SIZE = 10;

		private System.Drawing.Rectangle myTraversedRectangle;
		private bool myTraversalOrder;
		private sbyte myStartCorner;
		private sbyte myStopCorner;
		private System.Int32 myStepSize;
		private System.Drawing.Point myStopPoint;
		private System.Drawing.Point myCurPoint;
		private sbyte myCurSide;
		/// <summary>
		/// Position along the current side, compared with the rectangle's X range or Y range
		/// depending on the side, and moved up or down according to myCoordinateIncrease.
		/// </summary>
		private int myCoordinateOnSide;
		private bool myCoordinateIncrease;
		private bool myEndReached;

		virtual public System.Object Current
		{
            get
            {
                // Returns the point computed by the previous shift and then advances; when the
                // advance hits the stop point, MoveNext turns false, so the stop corner itself is
                // never returned.
                System.Drawing.Point _point = myCurPoint;
                shift(myStepSize);
                return _point;
            }

        }
		/// <summary>
		/// Tests the current side's bound in the direction of travel. If it is not met, the tests
		/// of the following sides run in the order west, south, east, north. NOT_REACHED_CORNER
		/// comes back when none match. On the south side going up, a coordinate at or above Y +
		/// Height gives CORNER_SE.
		/// </summary>
		private sbyte ReachedCorner
		{
            get
            {
                sbyte _side = myCurSide;
                if (_side == BoxInfo.SIDE_WEST)
                {
                    if (myCoordinateIncrease)
                    {
                        if (myCoordinateOnSide >= myTraversedRectangle.X + myTraversedRectangle.Width)
                        {
                            return BoxInfo.CORNER_SW;
                        }
                    }
                    else
                    {
                        if (myCoordinateOnSide <= myTraversedRectangle.X)
                        {
                            return BoxInfo.CORNER_NW;
                        }
                    }
                    _side = BoxInfo.SIDE_SOUTH;
                }
                if (_side == BoxInfo.SIDE_SOUTH)
                {
                    if (myCoordinateIncrease)
                    {
                        if (myCoordinateOnSide >= myTraversedRectangle.Y + myTraversedRectangle.Height)
                        {
                            return BoxInfo.CORNER_SE;
                        }
                    }
                    else
                    {
                        if (myCoordinateOnSide <= myTraversedRectangle.Y)
                        {
                            return BoxInfo.CORNER_SW;
                        }
                    }
                    _side = BoxInfo.SIDE_EAST;
                }
                if (_side == BoxInfo.SIDE_EAST)
                {
                    if (myCoordinateIncrease)
                    {
                        if (myCoordinateOnSide >= myTraversedRectangle.X + myTraversedRectangle.Width)
                        {
                            return BoxInfo.CORNER_SE;
                        }
                    }
                    else
                    {
                        if (myCoordinateOnSide <= myTraversedRectangle.X)
                        {
                            return BoxInfo.CORNER_NE;
                        }
                    }
                    _side = BoxInfo.SIDE_NORTH;
                }
                if (_side == BoxInfo.SIDE_NORTH)
                {
                    if (myCoordinateIncrease)
                    {
                        if (myCoordinateOnSide >= myTraversedRectangle.Y + myTraversedRectangle.Height)
                        {
                            return BoxInfo.CORNER_NE;
                        }
                    }
                    else
                    {
                        if (myCoordinateOnSide <= myTraversedRectangle.Y)
                        {
                            return BoxInfo.CORNER_NW;
                        }
                    }
                }

                return BoxInfo.NOT_REACHED_CORNER;
            }

        }
		virtual public sbyte CurSide
		{
		    get
		    {
		        return myCurSide;
		    }

        }
		private System.Drawing.Rectangle myStorage = System.Drawing.Rectangle.Empty;
        public RectangleStepper()
        {
        }

        public virtual void reset(System.Drawing.Rectangle traversedRectangle, System.Int32 stepSize, sbyte startCorner, sbyte stopCorner, System.Boolean traversalOrder)
        {
            myEndReached = false;
            myTraversedRectangle = traversedRectangle;
            myStepSize = stepSize;
            myStartCorner = startCorner;
            myStopCorner = stopCorner;
            myTraversalOrder = traversalOrder;

            // For an empty rectangle no position is set up and MoveNext reports false.
            if (!traversedRectangle.IsEmpty)
            {
                initSidePosition(myStartCorner);
                myStopPoint = BoxInfo.getCornerTo(myTraversedRectangle, myStopCorner);
                // Moving one unit off the start corner before the first Current matters when start
                // and stop corners are equal; otherwise the first point would already equal the
                // stop point and the walk would end at once.
                shift(1);
            }
        }

        public virtual System.Boolean MoveNext()
        {
            if (myTraversedRectangle.IsEmpty)
            {
                return false;
            }

            return !myEndReached;
        }

        public virtual void remove()
        {
            shift(myStepSize);
        }

        private void shift(System.Int32 movement)
        {
            // Once the end is reached, further shifts from Current, remove or avoidObstacle change
            // nothing.
            if (myEndReached)
                return ;

            if (myCoordinateIncrease)
            {
                myCoordinateOnSide += movement;
            }
            else
            {
                myCoordinateOnSide -= movement;
            }
            // Past a bound, the walk restarts on the next side at the reached corner's start
            // value, dropping the overshoot so the equality test below can match a stop corner. In
            // Main's 200x200 square the south coordinate runs 1, 11, …, 191, then 201 gives
            // CORNER_SE and restarts at 200 going down.
            if (sideIsOver())
            {
                initSidePosition(ReachedCorner);
            }
            myCurPoint = BoxInfo.getPointOnSide(myTraversedRectangle, myCurSide, myCoordinateOnSide);
            myEndReached = myCurPoint.X == myStopPoint.X && myCurPoint.Y == myStopPoint.Y;
        }
		
		/// <summary>
		/// A bound reached exactly counts as over, so a coordinate falling to exactly 0 turns the
		/// corner; vertical sides use the Y range and others the X range.
		/// </summary>
		private bool sideIsOver()
		{
		    if (BoxInfo.sideIsVertical(myCurSide))
		    {
		        return (myCoordinateOnSide <= myTraversedRectangle.Y) || !(myTraversedRectangle.Y + myTraversedRectangle.Height > myCoordinateOnSide);
		    }
		    return (myCoordinateOnSide <= myTraversedRectangle.X) || !(myTraversedRectangle.X + myTraversedRectangle.Width > myCoordinateOnSide);
		}
		
		/// <summary>
		/// With order true, NW starts west from X upward, SW south from Y upward, SE east from
		/// X+Width downward, NE north from Y+Height downward; with false, NW north from Y upward,
		/// SW west from X+Width downward, SE south from Y+Height downward, NE east from X upward;
		/// other values change nothing.
		/// </summary>
		private void  initSidePosition(sbyte corner)
		{
			sbyte _corner = corner;
			switch (_corner)
			{
				
				case BoxInfo.CORNER_NW: 
					if (myTraversalOrder)
					{
						myCurSide = BoxInfo.SIDE_WEST;
						myCoordinateOnSide = myTraversedRectangle.X;
						myCoordinateIncrease = true;
					}
					else
					{
						myCurSide = BoxInfo.SIDE_NORTH;
						myCoordinateOnSide = myTraversedRectangle.Y;
						myCoordinateIncrease = true;
					}
					break;
				
				case BoxInfo.CORNER_SW: 
					if (myTraversalOrder)
					{
						myCurSide = BoxInfo.SIDE_SOUTH;
						myCoordinateOnSide = myTraversedRectangle.Y;
						myCoordinateIncrease = true;
					}
					else
					{
						myCurSide = BoxInfo.SIDE_WEST;
						myCoordinateOnSide = myTraversedRectangle.X + myTraversedRectangle.Width;
						myCoordinateIncrease = false;
					}
					break;
				
				case BoxInfo.CORNER_SE: 
					if (myTraversalOrder)
					{
						myCurSide = BoxInfo.SIDE_EAST;
						myCoordinateOnSide = myTraversedRectangle.X + myTraversedRectangle.Width;
						myCoordinateIncrease = false;
					}
					else
					{
						myCurSide = BoxInfo.SIDE_SOUTH;
						myCoordinateOnSide = myTraversedRectangle.Y + myTraversedRectangle.Height;
						myCoordinateIncrease = false;
					}
					break;
				
				case BoxInfo.CORNER_NE: 
					if (myTraversalOrder)
					{
						myCurSide = BoxInfo.SIDE_NORTH;
						myCoordinateOnSide = myTraversedRectangle.Y + myTraversedRectangle.Height;
						myCoordinateIncrease = false;
					}
					else
					{
						myCurSide = BoxInfo.SIDE_EAST;
						myCoordinateOnSide = myTraversedRectangle.X;
						myCoordinateIncrease = true;
					}
					break;
					
				default: 
					break;
				
			}
		}
		
		
		/// <summary>
		/// An empty obstacle is ignored. Otherwise the position jumps past the obstacle once, a box
		/// of guideBounds is placed at the new point in the reused myStorage, and if that box still
		/// intersects the obstacle the jump is repeated.
		/// </summary>
		public virtual void  avoidObstacle(System.Drawing.Size guideBounds, System.Drawing.Rectangle obstacle)
		{
			if (obstacle.IsEmpty)
			{
				return ;
			}
			avoidObstacle(obstacle);
			myStorage.Location = BoxInfo.getPointOnSide(myTraversedRectangle, myCurSide, myCoordinateOnSide);
			myStorage.Size = guideBounds;
			if (obstacle.IntersectsWith(myStorage))
			{
				avoidObstacle(obstacle);
			}
		}
		
		private void  avoidObstacle(System.Drawing.Rectangle obstacle)
		{
			// Uses the obstacle's Y extent on vertical sides and its X extent otherwise; Max and
			// Min mean the position never moves backward, so going up from 30 past an obstacle at
			// X 40 with width 20 lands on 60.
			if (BoxInfo.sideIsVertical(myCurSide))
			{
				if (myCoordinateIncrease)
				{
					myCoordinateOnSide = System.Math.Max(myCoordinateOnSide, obstacle.Y + obstacle.Height);
				}
				else
				{
					myCoordinateOnSide = System.Math.Min(myCoordinateOnSide, obstacle.Y);
				}
			}
			else
			{
				if (myCoordinateIncrease)
				{
					myCoordinateOnSide = System.Math.Max(myCoordinateOnSide, obstacle.X + obstacle.Width);
				}
				else
				{
					myCoordinateOnSide = System.Math.Min(myCoordinateOnSide, obstacle.X);
				}
			}
			// A zero shift applies the end-of-side check and recomputes the point and end flag
			// without stepping further.
			shift(0);
		}
		
		public virtual void  clear()
		{
			// With an empty rectangle MoveNext stays false until the next reset; the other fields
			// return to their defaults.
			myTraversedRectangle = System.Drawing.Rectangle.Empty;
			myTraversalOrder = true;
			myStartCorner = BoxInfo.CORNER_NW;
			myStopCorner = BoxInfo.CORNER_NW;
			myStepSize = DEFAULT_STEP_SIZE;
			myStopPoint = System.Drawing.Point.Empty;
			myCurPoint = System.Drawing.Point.Empty;
			myCurSide = BoxInfo.NOT_REACHED_SIDE;
			myCoordinateOnSide = - 1;
			myEndReached = false;
			myStorage = System.Drawing.Rectangle.Empty;
		}
		
		[STAThread]
		public static void  Main(System.String[] argv)
		{
			// Traverses a 200x200 square from the SW corner around to SW twice; the second reset
			// shows that reset reinitializes all walking state, including the end flag.
			RectangleStepper traverser = new RectangleStepper();
			System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, 200, 200);
			int stepSize = DEFAULT_STEP_SIZE;
			traverser.reset(rect, stepSize, BoxInfo.CORNER_SW, BoxInfo.CORNER_SW, true);
			System.Console.Error.WriteLine("------------- first---------------");
			while (traverser.MoveNext())
			{
				System.Console.Error.WriteLine(traverser.Current);
			}
			System.Console.Error.WriteLine("------------- second---------------");
			traverser.reset(rect, stepSize, BoxInfo.CORNER_SW, BoxInfo.CORNER_SW, true);
			while (traverser.MoveNext())
			{
				System.Console.Error.WriteLine(traverser.Current);
			}
		}

        /// <summary>
        /// Does nothing; rewinding needs reset with its full arguments.
        /// </summary>
        public virtual void Reset()
        {
        }
    }
}
