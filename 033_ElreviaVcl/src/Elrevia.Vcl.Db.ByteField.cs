/*
 * Maps a field value to a single unsigned byte in the record buffer: reads widen the stored byte
 * to int, and writes range-check an int before keeping only its low byte. The nested class cm ties
 * its type handle to TByteField, and its factory method builds a TByteField for a given owner.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Data.Common;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Elrevia.Delphi;
using Elrevia.Vcl;
namespace Elrevia.Vcl
{
	using Elrevia.Delphi.Units;
	using Elrevia.Vcl.Units;


	[TUnitName("Elrevia.Vcl.Db")]
	public partial class TByteField : TIntegerField
	{
        [ComVisible(false), CLSCompliant(false)]
		public partial class cm : TIntegerField.br
		{
			public cm()
			{
				base.FInstanceTypeHandle = typeof(TByteField).TypeHandle;
				base.FClassParent = TIntegerField.br.gu;
			}

			static cm()
			{
				TByteField.cm.ho = new TByteField.cm();
				RuntimeHelpers.RunClassConstructor(typeof(TByteField).TypeHandle);
			}

			public override object __n44d8890f883820620ec58307(Component AOwner)
			{
				return new TByteField(AOwner);
			}
		}

		protected internal override int GetDataSize()
		{
			return 1;
		}

		protected internal override bool GetValue(ref int Value)
		{
			bool result;
			IntPtr buffer = Marshal.AllocHGlobal(4);
			try
			{
				result = this.GetData(buffer, true);
				if (result)
				{
					// ReadByte is unsigned, so a stored 0xC8 comes back as 200 and never as a
					// negative number.
					Value = Marshal.ReadByte(buffer);
				}
			}
			finally
			{
				Marshal.FreeHGlobal(buffer);
			}
			return result;
		}

		protected internal override void SetAsInteger(int Value)
		{
			// The explicit MinValue/MaxValue pair applies when either is nonzero; when both are
			// zero, FMinRange/FMaxRange are the limits.
			if (this.FMinValue != 0 || this.FMaxValue != 0)
			{
				this.CheckRange(Value, this.FMinValue, this.FMaxValue);
			}
			else
			{
				this.CheckRange(Value, this.FMinRange, this.FMaxRange);
			}
			IntPtr buffer = Marshal.AllocHGlobal(1);
			try
			{
				Marshal.WriteByte(buffer, (byte)Value);
				this.SetData(buffer, true);
			}
			finally
			{
				Marshal.FreeHGlobal(buffer);
			}
		}

		static TByteField()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Db).TypeHandle);
		}
	}
}
