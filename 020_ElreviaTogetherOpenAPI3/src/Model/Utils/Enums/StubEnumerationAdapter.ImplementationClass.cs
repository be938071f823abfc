/*
 * Base for forward-only enumerations. Counting, index access, membership tests and Collection all
 * throw. Subclasses implement only hasMoreElements, nextElement, next and Reset, so callers can
 * only walk the items in order; for example, getCount on a merged reference enumeration throws.
 */
using Elrevia.Together.OpenAPI3.Model.Enums;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Elrevia.Together.OpenAPI3.Model.Utils.Enums
{
	internal abstract class StubEnumerationAdapter<T> : Enumeration
	{
		public int getCount()
		{
			throw new Exception("Do not count enumerations");
		}

		public object getElementAt(int index)
		{
			throw new Exception("Do not access enumerations randomly");
		}

		public bool hasElement(object objElement)
		{
			throw new Exception("This is Enumeration, not a Collection");
		}

		public int IndexOf(object objElement)
		{
			throw new Exception("This is Enumeration, not a Collection");
		}

		public ICollection Collection
		{
			get
			{
				throw new Exception("This is Enumeration, not a Collection");
			}
		}

		public abstract bool hasMoreElements();

		public abstract object nextElement();

		public abstract T next();

		public abstract void Reset();
	}
}
