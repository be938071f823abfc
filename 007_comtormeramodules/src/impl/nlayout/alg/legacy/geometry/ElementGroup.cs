/*
 * Composite element whose bounds are the union of its children's bounds and whose shift and
 * transposition are applied to every child in turn. Its own attached object starts as null.
 */
using System;
using System.Collections;

namespace com.tormera.modules.impl.nlayout.alg.legacy.geometry
{
	/// <summary>
	/// Summary description for ElementGroup.
	/// </summary>
	public class ElementGroup : Element
	{
		private ArrayList myElements = new ArrayList();

		public ElementGroup() : base(null)
		{

		}

		public virtual int ElementCount
		{
			get { return myElements.Count; }
		}

		public void resetElements()
		{
			myElements.Clear();
		}

		public void addElement(Element elem)
		{
			myElements.Add(elem);
		}

		public Element getElement(int i)
		{
			return (Element) myElements[i];
		}

		public override int Left
		{
			get
			{
				// Minimum over the children's Left values; for children with Left 3 and 7 the
				// result is 3. With no children it stays Int32.MaxValue, while Right stays
				// Int32.MinValue, so an empty group reports inverted bounds.
				int res = Int32.MaxValue;
				for(int i=0; i<ElementCount; i++)
				{
					res = System.Math.Min(res, getElement(i).Left);
				}
				return res;
			}
		}

		public override int Right
		{
			get
			{
				int res = Int32.MinValue;
				for(int i=0; i<ElementCount; i++)
				{
					res = System.Math.Max(res, getElement(i).Right);
				}
				return res;
			}
		}

		public override int Top
		{
			get
			{
				int res = Int32.MaxValue;
				for(int i=0; i<ElementCount; i++)
				{
					res = System.Math.Min(res, getElement(i).Top);
				}
				return res;
			}
		}

		public override int Bottom
		{
			get
			{
				int res = Int32.MinValue;
				for(int i=0; i<ElementCount; i++)
				{
					res = System.Math.Max(res, getElement(i).Bottom);
				}
				return res;
			}
		}

		public override void shift(int dx, int dy)
		{
			for(int i=0; i<ElementCount; i++)
			{
				// Children that are themselves groups pass the shift on to their own children
				// recursively.
				getElement(i).shift(dx,dy);
			}
		}

		public override void transponate()
		{
			for(int i=0; i<ElementCount; i++)
			{
				getElement(i).transponate();
			}
		}

		public override String ToString()
		{
			String res = "ElementGroup(";
			for(int i=0; i<ElementCount; i++)
			{
				// Each child is appended by its own ToString with no separator between children.
				res += getElement(i);
			}
			return res + ")";
		}
	}
}
