/*
 * A StringWriter over a given StringBuilder that reports UTF-8 as its encoding, used by
 * BeginWrite.
 */
using System.IO;
using System.Text;

namespace Elrevia.Together.DesignModel.DSModel.Impl.virtualfile
{
	public class Utf8Writer : StringWriter
	{
		public Utf8Writer(StringBuilder buffer) : base(buffer)
		{
		}

		public override System.Text.Encoding Encoding
		{
			get
			{
				return System.Text.Encoding.UTF8;
			}
		}
	}
}
