using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Elrevia.Together.InternalAPI.Diagnostics;
using Xunit;

namespace Elrevia.Together.InternalAPI.Tests
{
	public class LogTests
	{
		[Fact]
		public void TracesBelowTheImportanceLevelAreDropped()
		{
			Log log = new Log(Log.Level.MediumSeverityError);
			List<Log.TraceRecord> records = new List<Log.TraceRecord>();
			log.OnTrace += delegate(Log.TraceRecord r) { records.Add(r); };

			log.Trace(Log.Level.LowSeverityError, Log.Category.LogicError, "sub", this, "low");
			log.Trace(Log.Level.MediumSeverityError, Log.Category.LogicError, "sub", this, "medium");
			log.Trace(Log.Level.CriticalError, null, null, null, null);

			Assert.Equal(2, records.Count);
			Assert.Equal("medium", records[0].Message);
			Assert.Equal(Log.Level.MediumSeverityError, records[0].ImportanceLevel);
			// null fields reach the handlers replaced, never as null
			Assert.Equal(string.Empty, records[1].Message);
			Assert.NotNull(records[1].Category);
			Assert.NotNull(records[1].Sender);
		}

		[Fact]
		public void AThrowingHandlerDoesNotStopTheOthers()
		{
			Log log = new Log(Log.Level.Info);
			int calls = 0;
			log.OnTrace += delegate(Log.TraceRecord r) { throw new InvalidOperationException(); };
			log.OnTrace += delegate(Log.TraceRecord r) { calls++; };

			log.Trace(Log.Level.Info, Log.Category.Info, "sub", this, "message");

			Assert.Equal(1, calls);
		}

		[Fact]
		public void ExceptionTraceCarriesInnerExceptionsAndKeepsTheIndent()
		{
			Log log = new Log(Log.Level.ExceptionInfo);
			Log.TraceRecord record = null;
			log.OnTrace += delegate(Log.TraceRecord r) { record = r; };
			Exception ex = new InvalidOperationException("outer", new ArgumentException("inner"));

			log.TraceException("sub", this, ex);

			Assert.Equal(Log.Category.ExceptionInfo, record.Category);
			Assert.Contains("outer", record.Message);
			Assert.Contains("Inner exception of type System.ArgumentException", record.DetailMessage);
			Assert.Equal(0, log.Indent);
		}

		[Fact]
		public void NegativeIndentIsRejected()
		{
			Log log = new Log(Log.Level.Info);
			Assert.Throws<ArgumentException>(() => log.Indent = -1);
		}

		[Fact]
		public void GlobalLogWritesToTheLogFileAtItsLevel()
		{
			// the user's application data folder is a temporary one here (Mono reads it from XDG_CONFIG_HOME)
			string oldAppData = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
			string appData = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(appData);
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", appData);
			string fileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "tvslog");
			Assert.Equal(appData, Path.GetDirectoryName(fileName));
			File.WriteAllText(fileName, "");
			// the file logger decides once per process whether logging is on; start it afresh
			typeof(FileLogger).GetField("myInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			try
			{
				GlobalLog.Instance.Trace(Log.Level.Info, Log.Category.Info, "sub", "sender", "below the level");
				DebugMonitor.Trace("sender", "written title", "written details");

				string text;
				using (FileStream f = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				using (StreamReader reader = new StreamReader(f))
				{
					text = reader.ReadToEnd();
				}
				Assert.Contains("written title - written details", text);
				Assert.DoesNotContain("below the level", text);
			}
			finally
			{
				Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldAppData);
				Directory.Delete(appData, true);
			}
		}

		[Fact]
		public void GlobalLogCanBeSetUpOnlyOnce()
		{
			Log log = GlobalLog.Instance;
			Assert.Throws<ApplicationException>(() => GlobalLog.Setup(Log.Level.Info));
			Assert.Same(log, GlobalLog.Instance);
		}
	}
}
