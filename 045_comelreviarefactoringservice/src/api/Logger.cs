using System;

namespace com.elrevia.refactoring.api
{
	/// <summary>
	/// The refactoring log. The platform installs its logger with setLogger; getLogger returns
	/// null until then.
	/// </summary>
	public abstract class Logger
	{
		private static Logger logger;

		public static Logger getLogger()
		{
			return logger;
		}

		protected static void setLogger( Logger newLogger )
		{
			logger = newLogger;
		}

		public abstract void severe( string message );
		public abstract void warning( string message );
		public abstract void info( string message );
		public abstract void fine( string message );
		public abstract void finer( string message );
		public abstract void finest( string message );
		public abstract void severe( Exception ex );
		public abstract void warning( Exception ex );
		public abstract void info( Exception ex );
		public abstract void fine( Exception ex );
		public abstract void finer( Exception ex );
		public abstract void finest( Exception ex );
	}
}
