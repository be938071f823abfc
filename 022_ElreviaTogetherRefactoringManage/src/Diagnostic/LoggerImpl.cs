/*
 * Installs a logger whose twelve severity overloads, for messages and exceptions alike, have empty
 * bodies, so anything sent to this logger is discarded.
 */
using System;
using com.elrevia.refactoring.api;

namespace Elrevia.Together.Refactoring.Manager.Diagnostic
{
	class LoggerImpl : Logger
	{
		internal static void init()
		{
			// Hands a new instance to the base class's setLogger; other code reaches the logger
			// through Logger.getLogger().
			setLogger(new LoggerImpl());
		}

		public override void severe(string message)
		{
		}
		public override void warning(string message)
		{
		}
		public override void info(string message)
		{
		}
		public override void fine(string message)
		{
		}
		public override void finer(string message)
		{
		}
		public override void finest(string message)
		{
		}
		public override void severe(Exception ex)
		{
		}
		public override void warning(Exception ex)
		{
		}
		public override void info(Exception ex)
		{
		}
		public override void fine(Exception ex)
		{
		}
		public override void finer(Exception ex)
		{
		}
		public override void finest(Exception ex)
		{
		}
	}
}
