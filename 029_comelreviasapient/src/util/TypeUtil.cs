/*
 * Widens unsigned integers to a signed type and returns every other value, null included,
 * unchanged. ulong becomes long, uint becomes long, ushort becomes int and byte becomes short.
 * e.g. byte 200 becomes short 200.
 */
namespace com.elrevia.sapient.util
{
	
	public class TypeUtil
	{
		public static System.Object javaTypeCast(System.Object val)
		{
			// unchecked lets a ulong above long.MaxValue wrap, e.g. ulong.MaxValue becomes -1L.
			if (val is System.UInt64)
				val = unchecked((long) ((ulong) val));
			else if (val is System.Int64)
				val = (System.Int64) val;
			else if (val is System.UInt32)
				val = unchecked((long) ((uint) val));
			else if (val is System.Int32)
				val = (System.Int32) val;
			else if (val is System.UInt16)
				val = unchecked((int) ((ushort) val));
			else if (val is System.Int16)
				val = (System.Int16) val;
			else if (val is System.Double)
				val = (System.Double) val;
			else if (val is System.Single)
				val = (System.Single) val;
			else if (val is System.Char)
				val = (System.Char) val;
			else if (val is System.Byte)
				val = unchecked((short) ((byte) val));
			else if (val is System.SByte)
				val = (System.SByte) val;
			else if (val is System.Boolean)
				val = (System.Boolean) val;
			else if (val is System.DateTime)
				val = (System.DateTime) val;
			return val;
		}
	}
}
