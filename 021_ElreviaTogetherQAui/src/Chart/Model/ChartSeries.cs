namespace Elrevia.Together.QAui.Chart.Model
{
	/// <summary>
	/// Data for one chart object.
	/// </summary>
	internal class ChartSeries
	{
		/// <summary>
		/// Name of the chart.
		/// </summary>
		private string myTitle;
	
	
		/// <summary>
		/// Data of the chart.
		/// </summary>
		private Series mySeries;
	

		/// <summary>
		/// Creates an object to keep data on chart and define it as series.
		/// </summary>
		/// <param name = "title">a name of the chart</param>
		/// <param name = "series">a data of the chart</param>
		internal ChartSeries( string title, Series series )
		{
			myTitle = title;
			mySeries = series;
		}


		/// <summary>
		/// Returns a series of the chart.
		/// </summary>
		/// 
		/// <returns>a series of the chart</returns>
		public Series Series
		{
			get
			{
				return mySeries;
			}
		}


		/// <summary>
		/// Returns a low limit of the point.
		/// </summary>
		/// <param name = "point">a number of the point</param>
		/// 
		/// <returns>a low limit of the point</returns>
		public double getLowerLimit( int point )
		{
			// Only indexes at or past the end are caught here; a negative index still reaches the
			// indexer and throws.
			if ( point >= NumPoints )
			{
				return 0;
			}
			double returnValue = this.Series[ point ].Low;
			// Negative limits are clamped to zero, so a low of -2.5 reads as 0 while 3.1 stays
			// 3.1.
			return returnValue < 0 ? 0 : returnValue ;
		}


		/// <summary>
		/// Returns an up limit of the point.
		/// </summary>
		/// <param name = "point">a number of the point</param>
		/// 
		/// <returns>an up limit of the point</returns>
		public double getUpperLimit( int point )
		{
			if ( point >= NumPoints )
			{
				return 0;
			}
			double returnValue = this.Series[ point ].Up;
			// Same clamp as the lower limit: an upper limit below zero is reported as 0.
			return returnValue < 0 ? 0 : returnValue ;
		}


		/// <summary>
		/// Returns a number of dots in the result chart.
		/// </summary>
		/// 
		/// <returns>a number of points</returns>
		public int NumPoints
		{
			get
			{
				return this.Series.Count;
			}
		}


		/// <summary>
		/// Returns a value of the point.
		/// </summary>
		/// <param name = "point">a number of the point</param>
		/// 
		/// <returns>a value of the point</returns>
		public double getValue( int point )
		{
			// Past the end the value reads as 0, which cannot be told apart from a real zero
			// value.
			if ( point >= NumPoints )
			{
				return 0;
			}
			return this.Series[ point ].Value;
		}


		/// <summary>
		/// Returns an AxisPoint parameter of the dot.
		/// </summary>
		/// <param name = "point">a number of the point</param>
		/// 
		/// <returns>a value of the point</returns>
		public double getAxisPoint( int point )
		{
			if ( point >= NumPoints )
			{
				return 0;
			}
			// The axis position is the point's index itself, so points sit at 0, 1, 2 in insertion
			// order.
			return point;
		}


		/// <summary>
		/// Creates a name for the chart series.
		/// </summary>
		/// 
		/// <returns>the text for a series</returns>
		public string getSeriesLabel() 
		{
			return this.Series.Label;
		}

		
		/// <summary>
		/// Returns a label for the point (x-value for default builder).
		/// </summary>
		/// <param name = "point">a number of the point</param>
		/// 
		/// <returns>a label of the point</returns>
		public string getPointLabel( int point )
		{
			// Out-of-range points give empty text rather than null, so callers can print the
			// result directly.
			if ( point >= NumPoints )
			{
				return "";
			}
			return this.Series[ point ].Label;
		}


		/// <summary>
		/// Returns a full name for the point.
		/// </summary>
		/// <param name = "point">a number of the point</param>
		/// 
		/// <returns>a full name of the point</returns>
		public string getPointFullName( int point )
		{
			if ( point >= NumPoints )
			{
				return "";
			}
			return this.Series[ point ].FullName;
		}
	}
}
