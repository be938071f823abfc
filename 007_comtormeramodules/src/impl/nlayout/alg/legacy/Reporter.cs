/*
 * Writes diagnostic text about layout objects, such as injections and icons, to a file through a
 * BinaryWriter. open must succeed before any output is written. An IOException in any method sets
 * the stream to null, and from then on every output call silently does nothing.
 */
using System;
using System.IO;
using com.tormera.modules.impl.nlayout.alg.legacy.geometry;
namespace com.tormera.modules.impl.nlayout.alg.legacy
{
	public class Reporter
	{
		private BinaryWriter myStream;
		/// <summary>
		/// FileMode.Create truncates an existing file, and writes go through a 128-byte buffer.
		/// Returns false, with no stream, when the file cannot be opened.
		/// </summary>
		public virtual bool open(System.String fileName)
		{
			try
			{
				myStream = new BinaryWriter(new BufferedStream(new FileStream(fileName, FileMode.Create), 128));
				return true;
			}
			catch (System.IO.IOException)
			{
				myStream = null;
				return false;
			}
		}
		
		/// <summary>
		/// Flushes pending data and then drops the writer, so later output calls are ignored.
		/// </summary>
		public virtual void  close()
		{
			try
			{
				if (myStream != null)
					myStream.Flush();
				myStream = null;
			}
			catch (System.IO.IOException)
			{
				myStream = null;
			}
		}
		
		public virtual void  flush()
		{
			try
			{
				if (myStream != null)
					myStream.Flush();
			}
			catch (System.IO.IOException)
			{
				myStream = null;
			}
		}
		
		public virtual void  outputInjection(Injection inj)
		{
			outputString("offset = " + inj.offset);
			outputString("bary1 = " + inj.bary1 + " bary2 = " + inj.bary2);
			outputString("bestOffset = " + inj.bestOffset);
			// The attractor offset is printed only when attractorFlag is set.
			if (inj.attractorFlag == true)
				outputString("attractorOffset = " + inj.attractorOffset);
			outputString("minBound = " + inj.minBound + " maxBound = " + inj.maxBound);
			outputString("leftIconSpace = " + inj.leftIconSpace + " rightIconSpace = " + inj.rightIconSpace);
		}
		
		public virtual void  outputIcon(Icon icon)
		{
			outputString("x = " + icon.X + ", y = " + icon.Y);
			outputString("w = " + icon.Width + ", h = " + icon.Height);
			if (icon.Directed)
				outputString("Is directed.");
			outputString("sin = " + icon.Sin + ", cos = " + icon.Cos);
		}
		
		/// <summary>
		/// BinaryWriter.Write(string) writes a length-prefixed string, here with a newline
		/// appended. The flush after every line pushes it to the file at once.
		/// </summary>
		public virtual void  outputString(System.String s)
		{
			if (myStream == null)
				return;

			try{
				myStream.Write(s + "\n");
				myStream.Flush();
			}
			catch(System.IO.IOException)
			{
				myStream = null;
			}
		}
		
		/// <summary>
		/// Writes the text with no newline and no flush, so output stays buffered until a later
		/// flush, close or outputString.
		/// </summary>
		public virtual void  outputString_(System.String s)
		{
			if (myStream == null)
				return ;

			try{
				myStream.Write(s);
			}
			catch(System.IO.IOException)
			{
				myStream = null;
			}
		}
	}
}
