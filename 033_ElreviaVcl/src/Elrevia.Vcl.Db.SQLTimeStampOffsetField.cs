/*
 * Keeps a TSQLTimeStampOffset structure in a field and converts it to and from TDateTime, string,
 * variant and display text. All getters here read through GetValue, and all typed setters write
 * through SetAsSQLTimeStampOffset. When the data is managed, the structure travels as an object;
 * otherwise it is marshaled through a temporary unmanaged buffer sized by Marshal.SizeOf and freed
 * in a finally block. Empty strings and a zero TDateTime clear the field instead of storing a
 * value. Reads of a missing value return 0, Empty(), a null variant or empty text.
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
	public partial class TSQLTimeStampOffsetField : TSQLTimeStampField
	{
        [CLSCompliant(false), ComVisible(false)]
		public partial class cn : TSQLTimeStampField.ci
		{
			public cn()
			{
				base.FInstanceTypeHandle = typeof(TSQLTimeStampOffsetField).TypeHandle;
				base.FClassParent = TSQLTimeStampField.ci.hk;
			}

			/// <summary>
			/// Stores a new cn instance in hp, then runs TSQLTimeStampOffsetField's static
			/// constructor.
			/// </summary>
			static cn()
			{
				TSQLTimeStampOffsetField.cn.hp = new TSQLTimeStampOffsetField.cn();
				RuntimeHelpers.RunClassConstructor(typeof(TSQLTimeStampOffsetField).TypeHandle);
			}

			public override object __n44d8890f883820620ec58307(Component AOwner)
			{
				return new TSQLTimeStampOffsetField(AOwner);
			}
		}

		/// <summary>
		/// Value is left untouched when GetData returns false, so callers seed it with default and
		/// check the result.
		/// </summary>
		internal bool GetValue(ref TSQLTimeStampOffset Value)
		{
			bool result;
			if (this.IsManaged)
			{
				object data;
				result = this.GetData(out data, true);
				if (result)
				{
					Value = TSQLTimeStampOffset.op_Implicit(data);
				}
			}
			else
			{
				IntPtr buffer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(TSQLTimeStampOffset)));
				try
				{
					result = this.GetData(buffer, false);
					if (result)
					{
						Value = (TSQLTimeStampOffset)Marshal.PtrToStructure(buffer, typeof(TSQLTimeStampOffset));
					}
				}
				finally
				{
					Marshal.FreeHGlobal(buffer);
				}
			}
			return result;
		}

		/// <summary>
		/// Copies exactly Marshal.SizeOf(TSQLTimeStampOffset) bytes, one at a time. For a size n,
		/// limit is raised to n, so offsets 0 to n−1 are copied; a size of 0 copies nothing.
		/// </summary>
		protected internal override void CopyData(IntPtr Source, IntPtr Dest)
		{
			int first = 0;
			int index;
			int limit = Marshal.SizeOf(typeof(TSQLTimeStampOffset)) - 1;
			index = first;
			if (limit >= index)
			{
				limit++;
				do
				{
					Marshal.WriteByte(Dest, index, Marshal.ReadByte(Source, index));
					index++;
				}
				while (index != limit);
			}
		}

		protected internal override TDateTime GetAsDateTime()
		{
			TDateTime result;
			TSQLTimeStampOffset tSQLTimeStampOffset = default(TSQLTimeStampOffset);
			if (!this.GetValue(ref tSQLTimeStampOffset))
			{
				// A missing value reads as TDateTime 0, the same value that SetAsDateTime treats
				// as a request to clear.
				result = (TDateTime)0;
			}
			else
			{
				result = (TDateTime)tSQLTimeStampOffset;
			}
			return result;
		}

		[return: Variant]
		protected internal override object GetAsVariant()
		{
			TSQLTimeStampOffset sQL = default(TSQLTimeStampOffset);
			object result;
			if (this.GetValue(ref sQL))
			{
				result = SqlTimSt.VarSQLTimeStampOffsetCreate(sQL);
			}
			else
			{
				result = Variants.Null();
			}
			return result;
		}

		protected internal override TSQLTimeStampOffset GetAsSqlTimeStampOffset()
		{
			TSQLTimeStampOffset result = default(TSQLTimeStampOffset);
			if (!this.GetValue(ref result))
			{
				result = TSQLTimeStampOffset.Empty();
			}
			return result;
		}

		protected internal override unsafe int GetDataSize()
		{
			return sizeof(TSQLTimeStampOffset);
		}

		protected internal override void GetText(ref string Text, bool DisplayText)
		{
			TSQLTimeStampOffset tSQLTimeStampOffset = default(TSQLTimeStampOffset);
			if (this.GetValue(ref tSQLTimeStampOffset))
			{
				string format;
				// Editing text (DisplayText false) always uses the structure's default format;
				// FDisplayFormat is applied only for display, and only when it is non-empty.
				if (DisplayText && System.__n5c13c701d68c16d38d30a747(this.FDisplayFormat, "") != 0)
				{
					format = this.FDisplayFormat;
				}
				else
				{
					format = "";
				}
				Text = tSQLTimeStampOffset.ToString(format);
			}
			else
			{
				Text = "";
			}
		}

		protected internal override void SetAsDateTime(TDateTime Value)
		{
			// A zero TDateTime clears the field rather than storing a zero timestamp.
			if (Value == (TDateTime)0)
			{
				this.Clear();
			}
			else
			{
				this.SetAsSQLTimeStampOffset((TSQLTimeStampOffset)Value);
			}
		}

		protected internal override void SetAsString([In] string Value)
		{
			if (System.__n5c13c701d68c16d38d30a747(Value, "") == 0)
			{
				this.Clear();
			}
			else
			{
				this.SetAsSQLTimeStampOffset(TSQLTimeStampOffset.Parse(Value));
			}
		}

		protected internal override void SetAsSQLTimeStampOffset([In] TSQLTimeStampOffset Value)
		{
			if (base.DataSet.IsManaged)
			{
				this.SetData(Value, true);
			}
			else
			{
				IntPtr buffer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(TSQLTimeStampOffset)));
				try
				{
					// StructureToPtr fills the temporary buffer with the structure's layout;
					// fDeleteOld is false because the buffer is freshly allocated and holds no
					// earlier structure.
					Marshal.StructureToPtr(Value, buffer, false);
					this.SetData(buffer, false);
				}
				finally
				{
					Marshal.FreeHGlobal(buffer);
				}
			}
		}

		protected internal override void SetVarValue([In, Variant] object Value)
		{
			if (Variants.VarIsClear(Value))
			{
				// An unassigned variant is reported through DatabaseError before any conversion is
				// attempted.
				Db.DatabaseError(System.__n1ed976cf218efd4876055e6d(typeof(DBConsts), "Elrevia.Vcl.DBConsts:SUnassignedVar"), null);
			}
			this.SetAsSQLTimeStampOffset(TSQLTimeStampOffset.op_Implicit(Value));
		}

		public TSQLTimeStampOffsetField(Component AOwner) : base(AOwner)
		{
			// Tags the field as ftTimeStampOffset after the base constructor has run.
			this.SetDataType(TFieldType.ftTimeStampOffset);
		}

		[Browsable(false)]
		public TSQLTimeStampOffset Value
		{
			get
			{
				return this.GetAsSqlTimeStampOffset();
			}
			[param: In]
			set
			{
				this.SetAsSQLTimeStampOffset(value);
			}
		}

		static TSQLTimeStampOffsetField()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Db).TypeHandle);
		}
	}
}
