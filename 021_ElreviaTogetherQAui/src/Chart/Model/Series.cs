/*
 * Keeps a labelled, ordered list of Dot values built up by addDot; Count and the indexer read them
 * back by position, and toString renders the whole list.
 */
using System.Collections;

namespace Elrevia.Together.QAui.Chart.Model
{
	/// <summary>
	/// Data for one chart object.
	/// </summary>
	internal class Series
	{
		private string myLabel;
		private string myFullName;

		/// <summary>
		/// Dots stay in the order addDot appended them.
		/// </summary>
		private ArrayList myDots = new ArrayList();


		internal Series( string label, string fullName ) 
		{
			myLabel = label;
			myFullName = fullName;
		}


		public void addDot( string label, string fullName, 
			double val, double low, double up, string fqns )
		{
			myDots.Add( new Dot( label, fullName, val, low, up, fqns ) );
		}


		public string FullName
		{
			get
			{
				return myFullName;
			}
		}


		public string Label
		{
			get
			{
				return myLabel;
			}
		}


		public int Count
		{
			get
			{
				return myDots.Count;
			}
		}


		/// <summary>
		/// An index outside 0..Count-1 makes ArrayList throw.
		/// </summary>
		public Dot this[int i]
		{
			get
			{
				return myDots[ i ] as Dot;
			}
		}


		/// <summary>
		/// Named in lowercase, so it does not override Object.ToString.
		/// </summary>
		public string toString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder( this.GetType().Name +
				"@" + this.GetHashCode().ToString() + " " + myLabel + " " ) ;

			for( int i = 0; i < Count; i++ )
			{
				sb.Append( " " + this[ i ] );
			}
			return sb.ToString();
		}
	}
}
