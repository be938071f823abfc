/*
 * Maps a field value to one signed byte: reads sign-extend the stored byte to int, and writes
 * range-check an int before keeping its low byte. The constructor sets the type to ftShortint with
 * a default range of -128 to 127, which applies whenever MinValue and MaxValue are both zero.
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
	public partial class TShortintField : TIntegerField
	{
        [CLSCompliant(false), ComVisible(false)]
		public partial class cl : TIntegerField.br
		{
			public cl()
			{
				base.FInstanceTypeHandle = typeof(TShortintField).TypeHandle;
				base.FClassParent = TIntegerField.br.gu;
			}

			static cl()
			{
				TShortintField.cl.hn = new TShortintField.cl();
				RuntimeHelpers.RunClassConstructor(typeof(TShortintField).TypeHandle);
			}

			public override object __n44d8890f883820620ec58307(Component AOwner)
			{
				return new TShortintField(AOwner);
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
					// The sbyte cast restores the sign, so a stored 0xFF reads back as -1.
					Value = (sbyte)Marshal.ReadByte(buffer);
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
				// After the range check, the byte cast keeps the bits intact: -1 is written as
				// 0xFF, and GetValue returns -1.
				Marshal.WriteByte(buffer, (byte)Value);
				this.SetData(buffer, true);
			}
			finally
			{
				Marshal.FreeHGlobal(buffer);
			}
		}

		public TShortintField(Component AOwner) : base(AOwner)
		{
			this.SetDataType(TFieldType.ftShortint);
			this.FMinRange = -128;
			this.FMaxRange = 127;
		}

		static TShortintField()
		{
			// Runs Db's static constructor first, so its setup happens before this type is used.
			RuntimeHelpers.RunClassConstructor(typeof(Db).TypeHandle);
		}
	}
}
