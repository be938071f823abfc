/*
 * Abstract rectangular item with integer bounds, shifting and transposition, carrying an attached
 * object and an internal mark used by lattice checks.
 */
using System;

namespace com.tormera.modules.impl.nlayout.alg.legacy.geometry
{
	/// <summary>
	/// Summary description for Element.
	/// </summary>
	public abstract class Element : ICloneable
	{
		internal int mark;
		internal object myObject;

		public Element(object obj)
		{
			myObject = obj;
		}

		public virtual object Object
		{
			get { return myObject; }
			set { myObject = value; }
		}

		public abstract int Left { get; }
		public abstract int Right { get; }
		public abstract int Top { get; }
		public abstract int Bottom { get; }

		public abstract void shift(int dx, int dy);
		public abstract void transponate();

		public virtual object Clone()
		{
			try
			{
				// MemberwiseClone is shallow, so the clone shares the same attached object with
				// the original.
				return MemberwiseClone();
			}
			catch (Exception) 
			{
				throw new System.SystemException("ELEM001");
			}
		}
	}
}
