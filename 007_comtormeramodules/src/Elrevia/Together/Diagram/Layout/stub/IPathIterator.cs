/*
 * Declares a path segment iterator and the two winding-rule codes it can report.
 */
namespace Elrevia.Together.Diagram.Layout.stub
{
	public interface IPathIterator
	{
		int getWindingRule();
		bool isDone();
		void next();
		int currentSegment(double[] coords);
	}


public struct WindingRule
	{
		public const int WIND_EVEN_ODD = 0;
		public const int WIND_NON_ZERO = 1;
	}
}
