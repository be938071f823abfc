/*
 * Writes trace lines to a file named "tvslog" in the user's application-data folder, but only if
 * that file already exists; it is then truncated and reopened. The first Trace, TraceModel or
 * TraceException call opens the file lazily through initLoggerFile, and each line is flushed as it
 * is written. When the file is missing or cannot be opened, the shared Instance is replaced with a
 * DummyFileLogger whose methods do nothing, so later calls through Instance skip the file check.
 */
using System;
using System.IO;

namespace Elrevia.Together.InternalAPI.Diagnostics
{
	/// <summary>
	/// Summary description for FileLogger.
	/// </summary>
	public class FileLogger
	{
		private TextWriter myLogWriter=null;

		static FileLogger myInstance=null;

		private FileLogger()
		{
		}

		internal static FileLogger Instance
		{
			get
			{
				// Lazily created on first access. initLoggerFile may later swap this field for a
				// DummyFileLogger.
				if (myInstance==null)
				{
					myInstance=new FileLogger();
				}
				return myInstance;
			}
		}


		/// <summary>
		/// This method declares a trace at a specified level
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="category"></param>
		/// <param name="titel"></param>
		/// <param name="detail"></param>
		internal virtual void Trace(object sender, string category, string titel, string detail)
		{
			if (initLoggerFile())
			{
				string now;
				now=System.DateTime.Now.ToShortTimeString();

				// Produces lines such as "hh:mm: [Sender/Category] Title - Detail", with the short
				// local time first.
				myLogWriter.WriteLine("{0}: [{1}/{2}] {3} - {4}",new object[]{now,sender,category,titel,detail});
				myLogWriter.Flush();
			}
		}



		internal virtual void TraceModel(object sender, string category, string titel, string detail)
		{
			if (initLoggerFile())
			{
				string now;
				now=System.DateTime.Now.ToShortTimeString();

				myLogWriter.WriteLine("{0}: <MODEL> [{1}/{2}] {3} - {4}",new object[]{now,sender,category,titel,detail});
				myLogWriter.Flush();
			}
		}

		internal virtual void TraceException( object sender,
														  Exception ex)
		{
			if (initLoggerFile())
			{
				string now;
				now=System.DateTime.Now.ToShortTimeString();

				myLogWriter.WriteLine("{0}: EXCEPTION @{1}: `{2}'",
					new object[]{now,sender,ex.Message});
				myLogWriter.WriteLine("          : {0}  {1}",
					new object[]{sender, ex.StackTrace});
				myLogWriter.Flush();
			}
		}


		private bool initLoggerFile()
		{
			bool  ret =false;


			/// logging already enabled
			if (myLogWriter!=null)
				return true;

			string fileName;
			string path=Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			fileName = Path.Combine(path, "tvslog");

			/// open file if exists for logging
			if (File.Exists(fileName))
			{
				try
				{
					FileStream f;

					// FileMode.Create truncates the existing file, so each run starts an empty
					// log. FileShare.Read lets other programs read it while it is open.
					f=File.Open(fileName,FileMode.Create,FileAccess.Write,FileShare.Read);

					myLogWriter = new StreamWriter(f);

					DateTime now=System.DateTime.Now;
					myLogWriter.WriteLine("TVS LOG FILE CREATED ON {0} {1}",
						now.ToLongDateString(),now.ToLongTimeString());
					myLogWriter.WriteLine("--------------------------------------------\n");
					ret =true;
				}
				catch(System.Exception)
				{
					/// exception ocured disable logging
					myInstance=new DummyFileLogger();
				}
			}
			else
			{
				/// disable logging
				myInstance=new DummyFileLogger();
			}

			// Returns false on both failure paths. The failing call writes nothing, and later
			// calls that go through Instance reach the dummy.
			return ret;
		}

		/// <summary>
		/// A no-op logger installed into Instance when the log file is unavailable.
		/// </summary>
		private class DummyFileLogger:FileLogger
		{
		    internal override void Trace(object sender, string category, string titel, string detail)
			{
			}

			internal override void TraceException(object sender, Exception ex)
			{
			}

			internal override void TraceModel(object sender, string category, string titel, string detail)
			{
			}
		}
	}
}
