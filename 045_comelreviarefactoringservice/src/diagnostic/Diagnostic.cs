namespace com.elrevia.refactoring.diagnostic
{
	/// <summary>
	/// Debug trace of the refactorings. Text goes to the tracer the platform sets; with none set
	/// it is dropped.
	/// </summary>
	public class Diagnostic
	{
		public interface Tracer
		{
			void trace( string text );
		}

		private static Tracer tracer;

		public static void setTracer( Tracer newTracer )
		{
			tracer = newTracer;
		}

		public static void trace( string text )
		{
			if ( tracer != null )
				tracer.trace( text );
		}
	}
}
