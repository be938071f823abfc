/*
 * Starts progress and returns an IIdeProgress handle. Beyond the cancelable flag, total and label
 * format, the overloads add a delay and then an animation flag.
 */
namespace Elrevia.Together.OpenAPI3.IDECore.Progress
{
///<exclude/>
	public interface IIdeProgressIndicator
	{
		IIdeProgress Start (bool cancelable, int total, string labelFormat);
		IIdeProgress Start (bool cancelable, int total, string labelFormat, int delay);
		IIdeProgress Start (bool cancelable, int total, string labelFormat, int delay, bool animated);
	}
}
