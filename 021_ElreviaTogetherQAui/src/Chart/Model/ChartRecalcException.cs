using System;

namespace Elrevia.Together.QAui.Chart.Model
{
	/// <summary>
	/// Exception during problems with a recalculation of a chart.
	/// </summary>
	internal class ChartRecalcException : Exception
	{
		/// <summary>
		/// Carries only a message; no inner exception is kept.
		/// </summary>
		internal ChartRecalcException( string message ) : base(message)
		{;}
	}
}
