/*
 * Base record for an element placed in a layer, either a vertex or a bend as myIsBend says;
 * callers cast on that flag. It holds the layer number, the position within the layer and a count
 * of lying edges passing over it.
 */
using System;

namespace com.tormera.modules.impl.nlayout.alg.sugiyama
{
	public abstract class Layered
	{

		public virtual bool Bend
		{
			get
			{
				return myIsBend;
			}
			
		}
		public virtual int LayerNo
		{
			get
			{
				return myLayerNo;
			}
			
		}
		public virtual int NoAtLayer
		{
			get
			{
				return myNoAtLayer;
			}
			set
			{
				myNoAtLayer = value;
			}
			
		}
		public virtual int Lyings
		{
			get
			{
				return myLyings;
			}
			
		}
		
		protected internal int myLayerNo;
		
		protected internal int myNoAtLayer;
		
		protected internal int myLyings;
		
		protected internal bool myIsBend;
		
		protected internal virtual void  init(int layerNo)
		{
			myLayerNo = layerNo;
		}
		
		public virtual void  increaseLyings()
		{
			myLyings++;
		}
		
		public override System.String ToString()
		{
			return "(lyr, no)=(" + myLayerNo + ", " + myNoAtLayer + ")";
		}
		
		/// <summary>
		/// Zeroes the lying count, which increaseLyings only ever raises.
		/// </summary>
		public virtual void  clear()
		{
			myLayerNo = 333;
			myNoAtLayer = -1;
			myLyings = 0;
		}
	}
}
