/*
 * Reports step progress toward a total given to start, and exposes a cancellation request.
 */
namespace com.elrevia.refactoring.service.ui
{
	public interface ProgressIndicator
	{
        bool CancelRequested { get; }
        void start( int total );
        void increment();
        void message( string text );
        void stop();
	}
}
