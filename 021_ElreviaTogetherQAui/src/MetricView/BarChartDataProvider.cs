/*
 * Data source for a bar chart: a metric name and id, lower and upper limits, and Count indexed
 * subject and result pairs.
 */
namespace Elrevia.Together.QAui.MetricView
{
    internal interface BarChartDataProvider
    {
        string MetricName { get; }
        string MetricID { get; }
        int LowerLimit { get; }
        int UpperLimit { get; }
        int Count { get; }
        string GetSubject(int i);
        int GetResult(int i);
    }
}
