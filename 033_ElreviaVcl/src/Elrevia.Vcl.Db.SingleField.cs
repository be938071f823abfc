/*
 * Holds a 32-bit float field and exposes it as float, double, int, long, string, variant and
 * formatted text. Each read has two paths: a managed one that fetches an object through GetData
 * and converts it, and an unmanaged one that copies four bytes into an array and reinterprets them
 * with BitConverter.ToSingle. Every numeric, string and variant setter ends in SetAsSingle, which
 * applies the optional MinValue/MaxValue check and then stores either the boxed value or its raw
 * bits. Precision and currency are passed to Db.FormatFloatText in GetText.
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
	public partial class TSingleField : TNumericField
	{
        [CLSCompliant(false), ComVisible(false)]
		public partial class co : TNumericField.bl
		{
			public co()
			{
				base.FInstanceTypeHandle = typeof(TSingleField).TypeHandle;
				base.FClassParent = TNumericField.bl.go;
			}

			/// <summary>
			/// Stores a new co instance in hq, then runs TSingleField's static constructor.
			/// </summary>
			static co()
			{
				TSingleField.co.hq = new TSingleField.co();
				RuntimeHelpers.RunClassConstructor(typeof(TSingleField).TypeHandle);
			}

			public override object __n44d8890f883820620ec58307(Component AOwner)
			{
				return new TSingleField(AOwner);
			}
		}

		[Browsable(false)]
		public float Value
		{
			get
			{
				return this.GetAsSingle();
			}
			set
			{
				this.SetAsSingle(value);
			}
		}

		[Browsable(true), DefaultValue((short)0)]
		public bool currency
		{
			get
			{
				return this.FCurrency;
			}
			set
			{
				this.SetCurrency(value);
			}
		}

		[Browsable(true)]
		public float MaxValue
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

		[Browsable(true)]
		public float MinValue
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

		[Browsable(true), DefaultValue(7)]
		public int Precision
		{
			get
			{
				return this.FPrecision;
			}
			set
			{
				this.SetPrecision(value);
			}
		}

		/// <summary>
		/// PropertyChanged fires only on an actual change, so assigning the current value does
		/// nothing.
		/// </summary>
		internal void SetCurrency(bool Value)
		{
			if (this.FCurrency != Value)
			{
				this.FCurrency = Value;
				this.PropertyChanged(false);
			}
		}

		/// <summary>
		/// Setting either limit recomputes FCheckRange; the range check is on whenever at least one
		/// limit is nonzero.
		/// </summary>
		internal void SetMaxValue(float Value)
		{
			this.FMaxValue = Value;
			this.UpdateCheckRange();
		}

		internal void SetMinValue(float Value)
		{
			this.FMinValue = Value;
			this.UpdateCheckRange();
		}

		/// <summary>
		/// Clamps the value to 2..7 before comparing, so 10 is stored as 7 and 0 as 2;
		/// PropertyChanged follows only if the clamped value differs.
		/// </summary>
		internal void SetPrecision(int Value)
		{
			if (Value < 2)
			{
				Value = 2;
			}
			if (Value > 7)
			{
				Value = 7;
			}
			if (this.FPrecision != Value)
			{
				this.FPrecision = Value;
				this.PropertyChanged(false);
			}
		}

		internal void UpdateCheckRange()
		{
			this.FCheckRange = (this.FMinValue != 0f || this.FMaxValue != 0f);
		}

		protected internal override float GetAsSingle()
		{
			float result;
			if (this.IsManaged)
			{
				object data;
				this.GetData(out data, true);
				result = VariantHelper.op_Implicit(data);
			}
			else
			{
				IntPtr buffer = Marshal.AllocHGlobal(4);
				try
				{
					if (this.GetData(buffer, true))
					{
						// The four bytes are copied out and reinterpreted rather than converted,
						// so the stored bit pattern is the float itself.
						byte[] src = new byte[4];
						Marshal.Copy(buffer, src, 0, 4);
						result = BitConverter.ToSingle(src, 0);
					}
					else
					{
						result = 0f;
					}
				}
				finally
				{
					Marshal.FreeHGlobal(buffer);
				}
			}
			return result;
		}

		protected internal override double GetAsFloat()
		{
			return (double)this.GetAsSingle();
		}

		protected internal override int GetAsInteger()
		{
			// Math.Round rounds halves to even (2.5 gives 2, 3.5 gives 4); the checked long cast
			// throws OverflowException for NaN, infinities and values outside the long range.
			return (int)checked((long)Math.Round((double)this.GetAsSingle()));
		}

		protected internal override long GetAsLargeInt()
		{
			return checked((long)Math.Round((double)this.GetAsSingle()));
		}

		protected internal override string GetAsString()
		{
			string result;
			if (this.IsManaged)
			{
				object data;
				this.GetData(out data, true);
				result = VariantHelper.op_Implicit(data);
			}
			else
			{
				IntPtr buffer = Marshal.AllocHGlobal(4);
				try
				{
					if (this.GetData(buffer, true))
					{
						byte[] bytes = new byte[4];
						Marshal.Copy(buffer, bytes, 0, 4);
						result = SysUtils.FloatToStr((double)BitConverter.ToSingle(bytes, 0));
					}
					else
					{
						result = "";
					}
				}
				finally
				{
					Marshal.FreeHGlobal(buffer);
				}
			}
			return result;
		}

		[return: Variant]
		protected internal override object GetAsVariant()
		{
			object result;
			if (this.IsManaged)
			{
				// The managed path returns GetData's object as it is; the unmanaged path boxes the
				// float, or returns a null variant when no data is available.
				this.GetData(out result, true);
			}
			else
			{
				IntPtr buffer = Marshal.AllocHGlobal(4);
				try
				{
					if (this.GetData(buffer, true))
					{
						byte[] bytes = new byte[4];
						Marshal.Copy(buffer, bytes, 0, 4);
						result = VariantHelper.op_Implicit(BitConverter.ToSingle(bytes, 0));
					}
					else
					{
						result = Variants.Null();
					}
				}
				finally
				{
					Marshal.FreeHGlobal(buffer);
				}
			}
			return result;
		}

		protected internal override int GetDataSize()
		{
			return 4;
		}

		protected internal override void GetText(ref string Text, bool DisplayText)
		{
			string format;
			// The edit format is used only for editing text, and only when the comparison of
			// EditFormat with "" is nonzero; otherwise FDisplayFormat applies.
			if (DisplayText || System.__n5c13c701d68c16d38d30a747(this.EditFormat, "") == 0)
			{
				format = this.FDisplayFormat;
			}
			else
			{
				format = this.FEditFormat;
			}
			if (this.IsManaged)
			{
				object data;
				if (this.GetData(out data, true))
				{
					float asFloat = VariantHelper.op_Implicit(data);
					// FPrecision and FCurrency are passed on, so formatting follows the Precision
					// and currency properties.
					Text = Db.FormatFloatText(asFloat, format, this.FPrecision, this.FCurrency, DisplayText);
				}
				else
				{
					Text = "";
				}
			}
			else
			{
				IntPtr buffer = Marshal.AllocHGlobal(4);
				try
				{
					if (this.GetData(buffer, true))
					{
						byte[] bytes = new byte[4];
						Marshal.Copy(buffer, bytes, 0, 4);
						float asFloat = BitConverter.ToSingle(bytes, 0);
						Text = Db.FormatFloatText(asFloat, format, this.FPrecision, this.FCurrency, DisplayText);
					}
					else
					{
						Text = "";
					}
				}
				finally
				{
					Marshal.FreeHGlobal(buffer);
				}
			}
		}

		protected internal override void SetAsSingle(float Value)
		{
			// The float is widened to double for the comparison; with both limits zero,
			// FCheckRange is false and any value passes.
			if (this.FCheckRange && ((double)Value < this.FMinValue || (double)Value > this.FMaxValue))
			{
				this.RangeError((double)Value, this.FMinValue, this.FMaxValue);
			}
			if (base.DataSet.IsManaged)
			{
				this.SetData(VariantHelper.op_Implicit(Value), true);
			}
			else
			{
				IntPtr buffer = Marshal.AllocHGlobal(4);
				try
				{
					// GetBytes followed by ToInt32 turns the float's bits into an int, so
					// WriteInt32 stores them unchanged; 1.0f is written as 0x3F800000.
					Marshal.WriteInt32(buffer, BitConverter.ToInt32(BitConverter.GetBytes(Value), 0));
					this.SetData(buffer, true);
				}
				finally
				{
					Marshal.FreeHGlobal(buffer);
				}
			}
		}

		protected internal override void SetAsFloat(double Value)
		{
			// A double beyond float range becomes infinity in the cast, so 1e39 throws
			// OverflowException here; NaN input throws too.
			float value = (float)Value;
			if (float.IsInfinity(value) || float.IsNaN(value))
			{
				throw new OverflowException();
			}
			this.SetAsSingle(value);
		}

		protected internal override void SetAsInteger(int Value)
		{
			float value = Value;
			if (float.IsInfinity(value) || float.IsNaN(value))
			{
				throw new OverflowException();
			}
			this.SetAsSingle(value);
		}

		protected internal override void SetAsLargeInt(long Value)
		{
			float value = Value;
			if (float.IsInfinity(value) || float.IsNaN(value))
			{
				throw new OverflowException();
			}
			this.SetAsSingle(value);
		}

		protected internal override void SetAsString([In] string Value)
		{
			// An empty string clears the field instead of storing 0.
			if (System.__n5c13c701d68c16d38d30a747(Value, "") == 0)
			{
				base.Clear();
			}
			else
			{
				float Value2;
				// When parsing fails, DatabaseErrorFmt reports SInvalidFloatValue with the input
				// text and DisplayName as its arguments.
				if (!SysUtils.TryStrToFloat(Value, out Value2))
				{
					string sInvalidFloatValue = System.__n1ed976cf218efd4876055e6d(typeof(DBConsts), "Elrevia.Vcl.DBConsts:SInvalidFloatValue");
					object[] args = new object[2];
					args[0] = Value;
					int index = 1;
					object displayName = this.DisplayName;
					args[index] = displayName;
					Db.DatabaseErrorFmt(sInvalidFloatValue, args, null);
				}
				this.SetAsSingle(Value2);
			}
		}

		protected internal override void SetVarValue([In, Variant] object Value)
		{
			this.SetAsSingle(VariantHelper.op_Implicit(Value));
		}

		public override bool IsValidChar(char InputChar)
		{
			bool result = base.IsValidChar(InputChar);
			if (!result)
			{
				// Besides the characters the base class accepts, the current decimal separator is
				// also accepted.
				result = (System.__n5c13c701d68c16d38d30a747(System.__n52585a4b315c98648166f32b(InputChar), SysUtils.DecimalSeparator) == 0);
			}
			return result;
		}

		static TSingleField()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Db).TypeHandle);
		}
	}
}
