/*
 * Stores an unsigned 32-bit value in a four-byte record buffer and exposes it as uint, int, long,
 * double, string, variant and display text. Every read goes through GetValue, which fills a
 * temporary unmanaged buffer with GetData and returns false when no data is available; each typed
 * getter then substitutes 0, an empty string or a null variant. Every write range-checks first,
 * choosing MinValue/MaxValue when either is nonzero and FMinRange/FMaxRange otherwise, then writes
 * the bits with WriteInt32 and hands the buffer to SetData.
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
	public partial class TLongWordField : TNumericField
	{
        [CLSCompliant(false), ComVisible(false)]
		public partial class ck : TNumericField.bl
		{
			public ck()
			{
				base.FInstanceTypeHandle = typeof(TLongWordField).TypeHandle;
				base.FClassParent = TNumericField.bl.go;
			}

			/// <summary>
			/// Stores a new ck instance in hm, then runs TLongWordField's static constructor.
			/// </summary>
			static ck()
			{
				TLongWordField.ck.hm = new TLongWordField.ck();
				RuntimeHelpers.RunClassConstructor(typeof(TLongWordField).TypeHandle);
			}

			public override object __n44d8890f883820620ec58307(Component AOwner)
			{
				return new TLongWordField(AOwner);
			}
		}

		/// <summary>
		/// Bounds are inclusive: with Min 1 and Max 100, both 1 and 100 pass and 101 calls
		/// RangeError.
		/// </summary>
		internal void CheckRange(uint Value, uint Min, uint Max)
		{
			if (Value < Min || Value > Max)
			{
				this.RangeError(Value, Min, Max);
			}
		}

		[Browsable(false)]
		public uint Value
		{
			get
			{
				return this.GetAsLongWord();
			}
			set
			{
				this.SetAsLongWord(value);
			}
		}

		[Browsable(true), DefaultValue(0)]
		public uint MaxValue
		{
			get
			{
				return this.FMaxValue;
			}
			set
			{
				this.SetMaxValue(value);
			}
		}

		[DefaultValue(0), Browsable(true)]
		public uint MinValue
		{
			get
			{
				return this.FMinValue;
			}
			set
			{
				this.SetMinValue(value);
			}
		}

		/// <summary>
		/// A new limit must itself lie within FMinRange..FMaxRange, and it is stored only after
		/// that check.
		/// </summary>
		internal void SetMaxValue(uint Value)
		{
			this.CheckRange(Value, this.FMinRange, this.FMaxRange);
			this.FMaxValue = Value;
		}

		internal void SetMinValue(uint Value)
		{
			this.CheckRange(Value, this.FMinRange, this.FMaxRange);
			this.FMinValue = Value;
		}

		protected internal override double GetAsFloat()
		{
			return this.GetAsLongWord();
		}

		/// <summary>
		/// Values above int.MaxValue are reported through RangeError with the bounds 0 and
		/// 2147483647, because the int result cannot hold them.
		/// </summary>
		protected internal override int GetAsInteger()
		{
			uint value = 0u;
			if (!this.GetValue(ref value))
			{
				value = 0u;
			}
			else if (value > 2147483647u)
			{
				this.RangeError(value, 0.0, 2147483647.0);
			}
			return (int)value;
		}

		protected internal override long GetAsLargeInt()
		{
			uint value = 0u;
			if (!this.GetValue(ref value))
			{
				value = 0u;
			}
			// Widening through ulong avoids sign extension: a stored 4294967295 comes back as
			// 4294967295L, not -1.
			return (long)((ulong)value);
		}

		protected internal virtual uint GetAsLongWord()
		{
			uint result = 0u;
			if (!this.GetValue(ref result))
			{
				result = 0u;
			}
			return result;
		}

		protected internal override string GetAsString()
		{
			string result;
			uint value = 0u;
			if (this.GetValue(ref value))
			{
				result = System.__nab6c5ba10483b66f2ce26dfd((long)((ulong)value));
			}
			else
			{
				result = "";
			}
			return result;
		}

		[return: Variant]
		protected internal override object GetAsVariant()
		{
			uint value = 0u;
			object result;
			if (this.GetValue(ref value))
			{
				result = VariantHelper.op_Implicit(value);
			}
			else
			{
				result = Variants.Null();
			}
			return result;
		}

		protected internal override int GetDataSize()
		{
			return 4;
		}

		protected internal override void GetText(ref string Text, bool DisplayText)
		{
			uint value = 0u;
			if (this.GetValue(ref value))
			{
				string format;
				// The edit format is used only for editing text, and only when its comparison with
				// "" is nonzero; otherwise the display format applies.
				if (DisplayText || System.__n5c13c701d68c16d38d30a747(this.FEditFormat, "") == 0)
				{
					format = this.FDisplayFormat;
				}
				else
				{
					format = this.FEditFormat;
				}
				// With no format, the value widened to long goes to __nab6c5ba10483b66f2ce26dfd;
				// otherwise FormatFloat applies the format string.
				if (System.__n5c13c701d68c16d38d30a747(format, "") == 0)
				{
					Text = System.__nab6c5ba10483b66f2ce26dfd((long)((ulong)value));
				}
				else
				{
					Text = SysUtils.FormatFloat(format, value);
				}
			}
			else
			{
				Text = "";
			}
		}

		protected internal virtual bool GetValue(ref uint Value)
		{
			bool result;
			IntPtr buffer = Marshal.AllocHGlobal(sizeof(int));
			try
			{
				result = this.GetData(buffer, true);
				if (result)
				{
					// ReadInt32 is signed, and the cast to uint reinterprets the bits, so a stored
					// -1 reads as 4294967295.
					Value = (uint)Marshal.ReadInt32(buffer);
				}
			}
			finally
			{
				Marshal.FreeHGlobal(buffer);
			}
			return result;
		}

		protected internal override void SetAsFloat(double Value)
		{
			double value = Value;
			// The checked cast to long throws OverflowException for values out of long range. The
			// rounded value is then range-checked as a long, so it is never wrapped.
			this.SetAsLargeInt(checked((long)Math.Round(value)));
		}

		protected internal override void SetAsInteger(int Value)
		{
			if (this.FMinValue != 0u || this.FMaxValue != 0u)
			{
				// Negative ints are reported before the uint cast, because (uint)-1 is 4294967295
				// and would otherwise be checked as a large positive value.
				if (Value < 0)
				{
					this.RangeError(Value, this.FMinValue, this.FMaxValue);
				}
				this.CheckRange((uint)Value, this.FMinValue, this.FMaxValue);
			}
			else
			{
				if (Value < 0)
				{
					this.RangeError(Value, this.FMinRange, this.FMaxRange);
				}
				this.CheckRange((uint)Value, this.FMinRange, this.FMaxRange);
			}
			IntPtr buffer = Marshal.AllocHGlobal(4);
			try
			{
				Marshal.WriteInt32(buffer, Value);
				this.SetData(buffer, true);
			}
			finally
			{
				Marshal.FreeHGlobal(buffer);
			}
		}

		protected internal override void SetAsLargeInt(long Value)
		{
			// Same limit selection as SetAsInteger. Negative longs and longs above uint.MaxValue
			// are rejected before the uint cast, which truncates to the low 32 bits.
			if (this.FMinValue != 0u || this.FMaxValue != 0u)
			{
				if (Value < 0L || Value > uint.MaxValue)
				{
					double value = Value;
					if (double.IsInfinity(value) || double.IsNaN(value))
					{
						throw new OverflowException();
					}
					this.RangeError(value, this.FMinValue, this.FMaxValue);
				}
				this.CheckRange((uint)Value, this.FMinValue, this.FMaxValue);
			}
			else
			{
				if (Value < 0L || Value > uint.MaxValue)
				{
					double value = Value;
					if (double.IsInfinity(value) || double.IsNaN(value))
					{
						throw new OverflowException();
					}
					this.RangeError(value, this.FMinRange, this.FMaxRange);
				}
				this.CheckRange((uint)Value, this.FMinRange, this.FMaxRange);
			}
			IntPtr buffer = Marshal.AllocHGlobal(4);
			try
			{
				// The int cast keeps the 32-bit pattern: 4294967295 is written as -1, and GetValue
				// reads it back as 4294967295.
				Marshal.WriteInt32(buffer, (int)Value);
				this.SetData(buffer, true);
			}
			finally
			{
				Marshal.FreeHGlobal(buffer);
			}
		}

		/// <summary>
		/// Takes the uint directly, so only the limit check applies; the bits are reinterpreted as
		/// int for WriteInt32, just as in SetAsLargeInt.
		/// </summary>
		protected internal virtual void SetAsLongWord(uint Value)
		{
			if (this.FMinValue != 0u || this.FMaxValue != 0u)
			{
				this.CheckRange(Value, this.FMinValue, this.FMaxValue);
			}
			else
			{
				this.CheckRange(Value, this.FMinRange, this.FMaxRange);
			}
			IntPtr buffer = Marshal.AllocHGlobal(4);
			try
			{
				Marshal.WriteInt32(buffer, (int)Value);
				this.SetData(buffer, true);
			}
			finally
			{
				Marshal.FreeHGlobal(buffer);
			}
		}

		protected internal override void SetVarValue([In, Variant] object Value)
		{
			// Variant writes go through SetAsLongWord, so they get the same limit selection and
			// range check.
			this.SetAsLongWord(VariantHelper.op_Implicit(Value));
		}

		static TLongWordField()
		{
			// Runs Db's static constructor first, so its setup happens before this type is used.
			RuntimeHelpers.RunClassConstructor(typeof(Db).TypeHandle);
		}
	}
}
