/*
 * Delegate that passes a name and an enabled flag for a button.
 */
namespace Elrevia.Together.QAui.MetricView
{
    public delegate void EnableButton(string name, bool enabled);
}
