/*
 * Defines concrete dataset field classes, and each one sets its field type in its constructor. The
 * classes convert between the stored column value and typed accessors such as AsString, AsFloat
 * and Value. The large-integer and timestamp fields read and write either boxed objects or a
 * temporary unmanaged buffer, depending on the IsManaged flag. That buffer is freed in a finally
 * block. The wide memo field reads and writes its text through a blob stream instead. Each field
 * class also carries a nested class that records its type handle and parent, keeps one instance in
 * a static field, and builds new fields for a given owner.
 */
namespace Elrevia.Vcl {
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;

    using Elrevia.Delphi;
    using Elrevia.Vcl;
    using Elrevia.Vcl.Units;

    [Elrevia.Delphi.TUnitName("Elrevia.Vcl.Db")]
    public class TTimeField : Elrevia.Vcl.TDateTimeField {
        /// <summary>
        /// A time value takes a 4-byte buffer, overriding the size inherited from the date-time
        /// field.
        /// </summary>
        protected internal override int GetDataSize()
        { return 4; }

        public TTimeField(Component AOwner)
            : base(AOwner) {
            SetDataType(TFieldType.ftTime);
        }


        [CLSCompliant(false)]
        [ComVisible(false)]
        public class bz : Elrevia.Vcl.TDateTimeField.bx {
            /// <summary>
            /// Links this helper to TTimeField and chains it to the date-time helper instance held
            /// in ha, so lookups can walk from child to parent.
            /// </summary>
            public bz() {
                FInstanceTypeHandle = typeof(Elrevia.Vcl.TTimeField).TypeHandle;
                FClassParent = Elrevia.Vcl.TDateTimeField.bx.ha;
            }


            /// <summary>
            /// Runs once, before the first use of bz, and keeps one shared instance in hb.
            /// </summary>
            static bz() {
                hb = new Elrevia.Vcl.TTimeField.bz();
            }


            /// <summary>
            /// Creates a new TTimeField for AOwner, which lets code holding only the helper build
            /// the matching field.
            /// </summary>
            public override object __n44d8890f883820620ec58307(Component AOwner) {
                return new Elrevia.Vcl.TTimeField( AOwner );
            }
        }
    }
    [Elrevia.Delphi.TUnitName("Elrevia.Vcl.Db")]
    public class TAutoIncField : Elrevia.Vcl.TIntegerField {
        public TAutoIncField(Component AOwner)
            : base(AOwner) {
            // The constructor of TIntegerField runs first, and this line then replaces its data
            // type with the auto-increment type.
            SetDataType(TFieldType.ftAutoInc);
        }


        [ComVisible(false)]
        [CLSCompliant(false)]
        public class ca : Elrevia.Vcl.TIntegerField.br {
            /// <summary>
            /// Links this helper to TAutoIncField and chains it to the integer-field helper
            /// instance gu.
            /// </summary>
            public ca() {
                FInstanceTypeHandle = typeof(Elrevia.Vcl.TAutoIncField).TypeHandle;
                FClassParent = Elrevia.Vcl.TIntegerField.br.gu;
            }


            static ca() {
                hc = new Elrevia.Vcl.TAutoIncField.ca();
            }


            public override object __n44d8890f883820620ec58307(Component AOwner) {
                return new Elrevia.Vcl.TAutoIncField( AOwner );
            }
        }
    }
    [Elrevia.Delphi.TUnitName("Elrevia.Vcl.Db")]
    public class TMemoField : Elrevia.Vcl.TBlobField {
        public TMemoField(Component AOwner)
            : base(AOwner) {
            SetDataType(TFieldType.ftMemo);
            // Transliteration is on by default for memo text; the redeclared property below makes
            // it visible in the designer.
            Transliterate = true;
        }


        /// <summary>
        /// On Far East locales, a character the base check rejects is still accepted if it is above
        /// U+00FF. For example, a CJK character passes, while a rejected Latin-1 character stays
        /// rejected.
        /// </summary>
        public override bool IsValidChar(char InputChar) {
            bool Result = base.IsValidChar(InputChar);
            if (!Result && Elrevia.Vcl.Units.SysUtils.SysLocale.FarEast) {
                Result = (InputChar > '\u00ff');
            }
            return Result;
        }


        [Browsable(true)]
        [DefaultValue(unchecked((short)(-1)))]
        public new bool Transliterate {
            get {
                return base.Transliterate;
            }

            set {
                base.Transliterate = value;
            }
        }


        [ComVisible(false)]
        [CLSCompliant(false)]
        public class cb : Elrevia.Vcl.TBlobField.bp {
            public cb() {
                FInstanceTypeHandle = typeof(Elrevia.Vcl.TMemoField).TypeHandle;
                // Both memo-type and graphic-type helpers chain to the same blob-field helper
                // instance gs.
                FClassParent = Elrevia.Vcl.TBlobField.bp.gs;
            }


            static cb() {
                hd = new Elrevia.Vcl.TMemoField.cb();
            }


            public override object __n44d8890f883820620ec58307(Component AOwner) {
                return new Elrevia.Vcl.TMemoField( AOwner );
            }
        }
    }
    [Elrevia.Delphi.TUnitName("Elrevia.Vcl.Db")]
    public class TGraphicField : Elrevia.Vcl.TBlobField {
        public TGraphicField(Component AOwner)
            : base(AOwner) {
            // Sets only the data type; all storage and streaming behaviour comes from TBlobField.
            SetDataType(TFieldType.ftGraphic);
        }


        [CLSCompliant(false)]
        [ComVisible(false)]
        public class cc : Elrevia.Vcl.TBlobField.bp {
            public cc() {
                FInstanceTypeHandle = typeof(Elrevia.Vcl.TGraphicField).TypeHandle;
                FClassParent = Elrevia.Vcl.TBlobField.bp.gs;
            }


            static cc() {
                he = new Elrevia.Vcl.TGraphicField.cc();
            }


            public override object __n44d8890f883820620ec58307(Component AOwner) {
                return new Elrevia.Vcl.TGraphicField( AOwner );
            }
        }
    }
    [Elrevia.Delphi.TUnitName("Elrevia.Vcl.Db")]
    public partial class TLargeintField : Elrevia.Vcl.TNumericField {
        /// <summary>
        /// Bounds are inclusive: with Min -5 and Max 5, both -5 and 5 pass, and 6 goes to
        /// RangeError.
        /// </summary>
        internal void CheckRange(long Value, long Min, long Max) {
            if (Value < Min || Value > Max) {
                RangeError(checked( Value ), checked( Min ), checked( Max ));
            }
        }


        /// <summary>
        /// Reads the value through GetAsLargeInt, so a null field gives 0.0. Values above 2^53 in
        /// magnitude can lose their low digits when widened to double.
        /// </summary>
        protected internal override double GetAsFloat() {
            return checked( GetAsLargeInt() );
        }


        /// <summary>
        /// A null field reads as 0, the same as a stored zero. Use IsNull to tell the two apart.
        /// </summary>
        protected internal override int GetAsInteger() {
            int Result;
            long v = 0;
            if (GetValue(ref v)) {
                Result = (int)v;
            } else {
                Result = 0;
            }
            return Result;
        }


        protected internal override long GetAsLargeInt() {
            long Result = 0;
            // GetValue leaves Result untouched when there is no data; resetting it here keeps the
            // 0 result explicit.
            if (!GetValue(ref Result)) {
                Result = 0L;
            }
            return Result;
        }


        protected internal override string GetAsString() {
            string Result;
            long v = 0;
            if (GetValue(ref v)) {
                // A null field gives an empty string, while a stored 0 gives "0".
                Result = Elrevia.Vcl.Units.SysUtils.IntToStr(v);
            } else {
                Result = "";
            }
            return Result;
        }


        [return: Variant]
        protected internal override object GetAsVariant()
        {
            object Result;
            // A null field gives the Null variant rather than 0, unlike the AsInteger and
            // AsLargeInt getters.
            if (IsNull) {
                Result = Elrevia.Vcl.Units.Variants.Null();
            } else {
                Result = GetAsLargeInt();
            }
            return Result;
        }


        /// <summary>
        /// Holds one 64-bit integer, the same eight bytes that GetValue and SetAsLargeInt marshal.
        /// </summary>
        protected internal override int GetDataSize()
        { return 8; }

        protected internal override int GetDefaultWidth()
        { return 15; }

        /// <summary>
        /// Chooses the format string, then formats the value. Editing text (DisplayText false) uses
        /// EditFormat when it is set. Otherwise, and for display text, DisplayFormat is used. For
        /// example, with EditFormat empty and DisplayFormat "#,##0", the value 1234567 is shown as
        /// "1,234,567" in both modes. When no format applies, IntToStr gives plain digits, and a
        /// null field gives an empty string.
        /// </summary>
        protected internal override void GetText(ref string Text, bool DisplayText) {
            long V = 0;
            if (GetValue(ref V)) {
                string Format;
                // The assignment inside the condition only runs when DisplayText is false, because
                // of short-circuit evaluation. If it yields an empty edit format, DisplayFormat
                // replaces it.
                if (DisplayText || string.IsNullOrEmpty(Format = FEditFormat)) {
                    Format = FDisplayFormat;
                }
                if (string.IsNullOrEmpty(Format)) {
                    Text = Elrevia.Vcl.Units.SysUtils.IntToStr(V);
                } else {
                    Text = Elrevia.Vcl.Units.SysUtils.FormatFloat(Format, checked( V ));
                }
            } else {
                Text = "";
            }
        }


        /// <summary>
        /// Returns true when the record has data. Value is written only in that case, so callers
        /// set it to 0 beforehand. Managed datasets return a boxed object that Convert.ToInt64
        /// unboxes. Otherwise an 8-byte unmanaged buffer receives the raw value, and it is freed
        /// even if GetData throws.
        /// </summary>
        protected internal bool GetValue(ref long Value) {
            bool Result;
            if (IsManaged) {
                object v;
                if ((Result = GetData(out v, true))) {
                    Value = Convert.ToInt64(v);
                }
            } else {
                IntPtr Buffer = Marshal.AllocHGlobal(8);
                try {
                    if ((Result = GetData(Buffer, true))) {
                        Value = Marshal.ReadInt64(Buffer);
                    }
                } finally {
                    Marshal.FreeHGlobal(Buffer);
                }
            }
            return Result;
        }


        /// <summary>
        /// Math.Round uses round-half-to-even, so 2.5 stores 2 and 3.5 stores 4. A double outside
        /// the long range throws OverflowException from the checked cast.
        /// </summary>
        protected internal override void SetAsFloat(double Value) {
            SetAsLargeInt(checked( (long)Math.Round(Value) ));
        }


        protected internal override void SetAsInteger(int Value)
        { SetAsLargeInt(Value); }

        /// <summary>
        /// Range checking is skipped only when both MinValue and MaxValue are 0. Any other pair is
        /// checked before the value is written. The check and the write use DataSet.IsManaged,
        /// while GetValue tests the field's own IsManaged.
        /// </summary>
        protected internal override void SetAsLargeInt(long Value) {
            if (FMinValue != 0L || FMaxValue != 0L) {
                CheckRange(Value, FMinValue, FMaxValue);
            }
            if (DataSet.IsManaged) {
                SetData(Value, true);
            } else {
                // The unmanaged path copies the value into an 8-byte buffer for SetData and frees
                // the buffer in finally, even when SetData throws.
                IntPtr Buffer = Marshal.AllocHGlobal(8);
                try {
                    Marshal.WriteInt64(Buffer, Value);
                    SetData(Buffer, true);
                } finally {
                    Marshal.FreeHGlobal(Buffer);
                }
            }
        }


        /// <summary>
        /// Empty or null text clears the field to null. Any other text must parse as a 64-bit
        /// integer.
        /// </summary>
        protected internal override void SetAsString([In] string Value) {
            if (string.IsNullOrEmpty(Value)) {
                Clear();
            } else {
                try {
                    SetAsLargeInt(Convert.ToInt64(Value));
                } catch (Exception) {
                    Elrevia.Vcl.Units.Db.DatabaseErrorFmt(Elrevia.Vcl.Units.DBConsts.SInvalidIntegerValue, new object[] { Value, DisplayName }, null);
                }
            }
        }


        /// <summary>
        /// Convert.ToInt64 rounds fractional numbers and parses strings, and its exceptions
        /// propagate unchanged, unlike SetAsString.
        /// </summary>
        protected internal override void SetVarValue([In] [Variant] object Value)
        { SetAsLargeInt(Convert.ToInt64(Value)); }

        [Browsable(false)]
        public long Value {
            get {
                return GetAsLargeInt();
            }

            set {
                SetAsLargeInt(value);
            }
        }


        [DefaultValue(0L)]
        [Browsable(true)]
        public long MaxValue {
            get {
                return FMaxValue;
            }

            set {
                FMaxValue = value;
            }
        }


        [Browsable(true)]
        [DefaultValue(0L)]
        public long MinValue {
            get {
                return FMinValue;
            }

            set {
                FMinValue = value;
            }
        }


        [CLSCompliant(false)]
        [ComVisible(false)]
        public class cd : Elrevia.Vcl.TNumericField.bl {
            /// <summary>
            /// Links this helper to TLargeintField and chains it to the numeric-field helper
            /// instance go.
            /// </summary>
            public cd() {
                FInstanceTypeHandle = typeof(Elrevia.Vcl.TLargeintField).TypeHandle;
                FClassParent = Elrevia.Vcl.TNumericField.bl.go;
            }


            static cd() {
                hf = new Elrevia.Vcl.TLargeintField.cd();
            }


            public override object __n44d8890f883820620ec58307(Component AOwner) {
                return new Elrevia.Vcl.TLargeintField( AOwner );
            }
        }
    }
    [Elrevia.Delphi.TUnitName("Elrevia.Vcl.Db")]
    public class TADTField : Elrevia.Vcl.TObjectField {
        /// <summary>
        /// Wired to FFields.OnChange in the constructor. It zeroes the cached count so that the
        /// next GetSize recounts.
        /// </summary>
        internal void FieldsChanged(object Sender)
        { FTotalSize = 0; }

        /// <summary>
        /// FTotalSize works as a lazy cache, where 0 means "not computed". An ADT with no subfields
        /// therefore recounts on every call, which is cheap.
        /// </summary>
        protected internal override int GetSize() {
            if (FTotalSize == 0) {
                AddFieldCount(FFields, ref FTotalSize);
            }
            return FTotalSize;
        }


        public TADTField(Component AOwner)
            : base(AOwner) {
            // The change handler must be hooked here so that adding or removing subfields
            // invalidates the cached size.
            FFields.OnChange = new TNotifyEvent(FieldsChanged);
            SetDataType(TFieldType.ftADT);
        }


        /// <summary>
        /// Adds the number of direct subfields, then recurses into each ADT subfield. For example,
        /// three subfields, one of which is an ADT with two subfields, give 3 + 2 = 5. An empty
        /// field list adds nothing, and the loop body does not run.
        /// </summary>
        private static void AddFieldCount(Elrevia.Vcl.TFields Fields, ref int TotalSize) {
            TotalSize = checked( TotalSize + Fields.Count );
            int i = 0;
            int stop = checked( Fields.Count - 1 );
            if (stop >= i) {
                stop = checked( stop + 1 );
                do {
                    if (Fields[i].DataType == TFieldType.ftADT) {
                        // Relies on every field whose DataType is ftADT being a TADTField, so that
                        // the cast succeeds.
                        AddFieldCount(((Elrevia.Vcl.TADTField)Fields[i]).Fields, ref TotalSize);
                    }
                    i = checked( i + 1 );
                } while (i != stop);
            }
        }


        [ComVisible(false)]
        [CLSCompliant(false)]
        public class ce : Elrevia.Vcl.TObjectField.al {
            public ce() {
                FInstanceTypeHandle = typeof(Elrevia.Vcl.TADTField).TypeHandle;
                FClassParent = Elrevia.Vcl.TObjectField.al.fp;
            }


            static ce() {
                hg = new Elrevia.Vcl.TADTField.ce();
            }


            public override object __n44d8890f883820620ec58307(Component AOwner) {
                return new Elrevia.Vcl.TADTField( AOwner );
            }
        }
    }
    [Elrevia.Delphi.TUnitName("Elrevia.Vcl.Db")]
    public class TArrayField : Elrevia.Vcl.TObjectField {
        /// <summary>
        /// The base binding runs first. Then, for datasets with sparse arrays, the subfield list is
        /// told how many elements the array holds.
        /// </summary>
        protected internal override void Bind(bool Binding) {
            base.Bind(Binding);
            if (DataSet.SparseArrays) {
                FFields.FSparseFields = FSize;
            }
        }


        /// <summary>
        /// CheckInactive comes before the assignment, so the element count cannot change while the
        /// dataset is open.
        /// </summary>
        protected internal override void SetSize(int Value) {
            CheckInactive();
            FSize = Value;
        }


        public TArrayField(Component AOwner)
            : base(AOwner) {
            SetDataType(TFieldType.ftArray);
            // New array fields start with 10 elements. This goes through SetSize, which needs an
            // inactive dataset.
            Size = 10;
        }


        [Browsable(false)]
        public new int Size {
            get {
                return base.Size;
            }

            set {
                base.Size = value;
            }
        }


        [CLSCompliant(false)]
        [ComVisible(false)]
        public class cf : Elrevia.Vcl.TObjectField.al {
            public cf() {
                FInstanceTypeHandle = typeof(Elrevia.Vcl.TArrayField).TypeHandle;
                FClassParent = Elrevia.Vcl.TObjectField.al.fp;
            }


            static cf() {
                hh = new Elrevia.Vcl.TArrayField.cf();
            }


            public override object __n44d8890f883820620ec58307(Component AOwner) {
                return new Elrevia.Vcl.TArrayField( AOwner );
            }
        }
    }
    [Elrevia.Delphi.TUnitName("Elrevia.Vcl.Db")]
    public partial class TReferenceField : Elrevia.Vcl.TDataSetField {
        /// <summary>
        /// Returns the raw reference bytes rather than a converted value.
        /// </summary>
        [return: Variant]
        protected internal override object GetAsVariant()
        { return GetAsByteArray(); }

        /// <summary>
        /// Two bytes more than Size; for example, Size 8 gives a 10-byte data buffer.
        /// </summary>
        protected internal override int GetDataSize()
        { return checked( FSize + 2 ); }

        /// <summary>
        /// Only a byte array is accepted. Any other variant raises an invalid byte-array error that
        /// names the field, and nothing is written.
        /// </summary>
        protected internal override void SetVarValue([In] [Variant] object Value) {
            if (Value is byte[]) {
                SetAsByteArray((byte[])Value);
            } else {
                Elrevia.Vcl.Units.Db.DatabaseErrorFmt(Elrevia.Vcl.Units.DBConsts.SInvalidVarByteArray, new object[] { DisplayName }, null);
            }
        }


        public TReferenceField(Component AOwner)
            : base(AOwner) {
            SetDataType(TFieldType.ftReference);
        }


        /// <summary>
        /// When given a dataset, this copies from its first field, Fields[0]. Any other source goes
        /// to the base Assign unchanged.
        /// </summary>
        public override void Assign(System.MarshalByRefObject Source) {
            if (Source is Elrevia.Vcl.TDataSet) {
                base.Assign(((Elrevia.Vcl.TDataSet)Source).Fields[0]);
            } else {
                base.Assign(Source);
            }
        }


        [Browsable(true)]
        public string ReferenceTableName {
            get {
                return FReferenceTableName;
            }

            set {
                FReferenceTableName = value;
            }
        }


        [Browsable(true)]
        [DefaultValue(0)]
        public new int Size {
            get {
                return base.Size;
            }

            set {
                base.Size = value;
            }
        }


        [CLSCompliant(false)]
        [ComVisible(false)]
        public class cg : Elrevia.Vcl.TDataSetField.aw {
            public cg() {
                FInstanceTypeHandle = typeof(Elrevia.Vcl.TReferenceField).TypeHandle;
                FClassParent = Elrevia.Vcl.TDataSetField.aw.fz;
            }


            static cg() {
                hi = new Elrevia.Vcl.TReferenceField.cg();
            }


            public override object __n44d8890f883820620ec58307(Component AOwner) {
                return new Elrevia.Vcl.TReferenceField( AOwner );
            }
        }
    }
    [Elrevia.Delphi.TUnitName("Elrevia.Vcl.Db")]
    public class TGuidField : Elrevia.Vcl.TStringField {
        /// <summary>
        /// Reads the stored text and parses it. Empty text maps to a fixed all-digits string
        /// instead of failing in StringToGUID. Malformed text is handled however StringToGUID
        /// handles it.
        /// </summary>
        protected internal System.Guid GetAsGuid() {
            System.Guid Result;
            string s;
            if (!string.IsNullOrEmpty(s = GetAsString())) {
                Result = Elrevia.Vcl.Units.SysUtils.StringToGUID(s);
            } else {
                Result = Elrevia.Vcl.Units.SysUtils.StringToGUID("00000000-0000-0000-0000-000000000000");
            }
            return Result;
        }


        protected internal override int GetDefaultWidth()
        { return 38; }

        /// <summary>
        /// Stores the GUID as text through the string field. The GUIDToString form, 32 hex digits,
        /// four hyphens and two braces, is exactly 38 characters.
        /// </summary>
        protected internal void SetAsGuid([In] System.Guid Value)
        { SetAsString(Elrevia.Vcl.Units.SysUtils.GUIDToString(Value)); }

        public TGuidField(Component AOwner)
            : base(AOwner) {
            // Size is set before the data type, and both it and the default width are fixed at 38
            // to match the stored text form.
            Size = 38;
            SetDataType(TFieldType.ftGuid);
        }


        [Browsable(false)]
        public System.Guid AsGuid {
            get {
                return GetAsGuid();
            }

            [param: In]
            set {
                SetAsGuid(value);
            }
        }


        [ComVisible(false)]
        [CLSCompliant(false)]
        public class ch : Elrevia.Vcl.TStringField.ap {
            public ch() {
                FInstanceTypeHandle = typeof(Elrevia.Vcl.TGuidField).TypeHandle;
                FClassParent = Elrevia.Vcl.TStringField.ap.ft;
            }


            static ch() {
                hj = new Elrevia.Vcl.TGuidField.ch();
            }


            /// <summary>
            /// Rejects any size other than 38, so the field's storage always fits exactly one
            /// formatted GUID.
            /// </summary>
            protected internal override void CheckTypeSize(int Value) {
                if (Value != 38) {
                    Elrevia.Vcl.Units.Db.DatabaseError(Elrevia.Vcl.Units.DBConsts.SInvalidFieldSize, null);
                }
            }


            public override object __n44d8890f883820620ec58307(Component AOwner) {
                return new Elrevia.Vcl.TGuidField( AOwner );
            }
        }
    }
    [Elrevia.Delphi.TUnitName("Elrevia.Vcl.Db")]
    public class TSQLTimeStampField : Elrevia.Vcl.TField {
        /// <summary>
        /// Returns true when there is data, and writes Value only in that case. A managed dataset
        /// supplies a boxed object that is converted by the implicit operator. Otherwise the record
        /// is marshalled out of an unmanaged buffer sized to the structure and freed in finally.
        /// </summary>
        internal bool GetValue(ref TSQLTimeStamp Value) {
            bool Result;
            if (IsManaged) {
                object v;
                if ((Result = GetData(out v, true))) {
                    Value = TSQLTimeStamp.op_Implicit(v);
                }
            } else {
                IntPtr Buffer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(TSQLTimeStamp)));
                try {
                    if ((Result = GetData(Buffer, false))) {
                        Value = (TSQLTimeStamp)Marshal.PtrToStructure(Buffer, typeof(TSQLTimeStamp));
                    }
                } finally {
                    Marshal.FreeHGlobal(Buffer);
                }
            }
            return Result;
        }


        /// <summary>
        /// Null and "" count as equal, so switching between them raises no PropertyChanged
        /// notification. Only a real change of text triggers one.
        /// </summary>
        internal void SetDisplayFormat([In] string Value) {
            if ((FDisplayFormat ?? "") != (Value ?? "")) {
                FDisplayFormat = Value;
                PropertyChanged(false);
            }
        }


        /// <summary>
        /// Copies exactly one timestamp record, byte by byte, from Source to Dest. Both pointers
        /// must cover at least Marshal.SizeOf(TSQLTimeStamp) bytes.
        /// </summary>
        protected internal override void CopyData(IntPtr Source, IntPtr Dest) {
            int i = 0;
            int stop = checked( Marshal.SizeOf(typeof(TSQLTimeStamp)) - 1 );
            if (stop >= i) {
                stop = checked( stop + 1 );
                do {
                    Marshal.WriteByte(Dest, i, Marshal.ReadByte(Source, i));
                    i = checked( i + 1 );
                } while (i != stop);
            }
        }


        /// <summary>
        /// A null field gives TSQLTimeStamp.Empty() instead of the default structure left in
        /// Result.
        /// </summary>
        protected internal override TSQLTimeStamp GetAsSqlTimeStamp() {
            TSQLTimeStamp Result = new TSQLTimeStamp();
            if (!GetValue(ref Result)) {
                Result = TSQLTimeStamp.Empty();
            }
            return Result;
        }


        /// <summary>
        /// A null field reads as date-time 0. SetAsDateTime treats 0 as null, so the pair
        /// round-trips.
        /// </summary>
        protected internal override TDateTime GetAsDateTime() {
            TDateTime Result;
            TSQLTimeStamp v = new TSQLTimeStamp();
            if (!GetValue(ref v)) {
                Result = (TDateTime)0;
            } else {
                Result = (TDateTime)v;
            }
            return Result;
        }


        protected internal override double GetAsFloat()
        { return checked( (double)GetAsDateTime() ); }

        /// <summary>
        /// Uses the editing text (DisplayText false), so DisplayFormat never affects AsString.
        /// </summary>
        protected internal override string GetAsString() {
            string Result = null;
            GetText(ref Result, false);
            return Result;
        }


        [return: Variant]
        protected internal override object GetAsVariant() {
            object Result;
            TSQLTimeStamp v = new TSQLTimeStamp();
            if (GetValue(ref v)) {
                // A stored value becomes a timestamp variant, and a null field becomes the Null
                // variant.
                Result = Elrevia.Vcl.Units.SqlTimSt.VarSQLTimeStampCreate(v);
            } else {
                Result = Elrevia.Vcl.Units.Variants.Null();
            }
            return Result;
        }


        protected internal override int GetDataSize()
        { return Marshal.SizeOf(typeof(TSQLTimeStamp)); }

        /// <summary>
        /// Twice the record size plus two. For example, a 16-byte record would give a width of 34.
        /// </summary>
        protected internal override int GetDefaultWidth()
        { return checked( (DataSize * 2) + 2 ); }

        /// <summary>
        /// DisplayFormat is used only for display text. Editing text, and display text with no
        /// format set, pass an empty format to ToString. A null field gives an empty string.
        /// </summary>
        protected internal override void GetText(ref string Text, bool DisplayText) {
            string Format;
            TSQLTimeStamp v = new TSQLTimeStamp();
            if (GetValue(ref v)) {
                if (DisplayText && !string.IsNullOrEmpty(FDisplayFormat)) {
                    Format = FDisplayFormat;
                } else {
                    Format = "";
                }
                Text = v.ToString(Format);
            } else {
                Text = "";
            }
        }


        /// <summary>
        /// Writes the record without a range check. The managed path passes the boxed structure,
        /// and the unmanaged path marshals it into a temporary buffer that is freed in finally.
        /// </summary>
        protected internal override void SetAsSQLTimeStamp([In] TSQLTimeStamp Value) {
            if (DataSet.IsManaged) {
                SetData(Value, true);
            } else {
                IntPtr Buffer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(TSQLTimeStamp)));
                try {
                    Marshal.StructureToPtr(Value, Buffer, false);
                    SetData(Buffer, false);
                } finally {
                    Marshal.FreeHGlobal(Buffer);
                }
            }
        }


        /// <summary>
        /// Date-time 0 clears the field to null instead of storing a zero timestamp, matching
        /// GetAsDateTime.
        /// </summary>
        protected internal override void SetAsDateTime(TDateTime Value) {
            if (Value == (TDateTime)0) {
                Clear();
            } else {
                SetAsSQLTimeStamp((TSQLTimeStamp)Value);
            }
        }


        protected internal override void SetAsFloat(double Value)
        { SetAsDateTime((TDateTime)Value); }

        /// <summary>
        /// Empty or null text clears the field. Any other text goes to TSQLTimeStamp.Parse, and
        /// parse failures propagate from there.
        /// </summary>
        protected internal override void SetAsString([In] string Value) {
            if (string.IsNullOrEmpty(Value)) {
                Clear();
            } else {
                SetAsSQLTimeStamp(TSQLTimeStamp.Parse(Value));
            }
        }


        /// <summary>
        /// An unassigned variant raises an error before conversion. DatabaseError is expected to
        /// abort the call, so nothing reaches SetAsSQLTimeStamp.
        /// </summary>
        protected internal override void SetVarValue([In] [Variant] object Value) {
            if (Elrevia.Vcl.Units.Variants.VarIsClear(Value)) {
                Elrevia.Vcl.Units.Db.DatabaseError(Elrevia.Vcl.Units.DBConsts.SUnassignedVar, null);
            }
            SetAsSQLTimeStamp(TSQLTimeStamp.op_Implicit(Value));
        }


        public TSQLTimeStampField(Component AOwner)
            : base(AOwner) {
            SetDataType(TFieldType.ftTimeStamp);
        }


        [Browsable(false)]
        public TSQLTimeStamp Value {
            get {
                return GetAsSqlTimeStamp();
            }

            [param: In]
            set {
                SetAsSQLTimeStamp(value);
            }
        }


        [Browsable(true)]
        public string DisplayFormat {
            get {
                return FDisplayFormat;
            }

            [param: In]
            set {
                SetDisplayFormat(value);
            }
        }


        [TEditMask]
        [Browsable(true)]
        public new string EditMask {
            [return: TEditMask]
            get {
                return base.EditMask;
            }

            [param: In]
            [param: TEditMask]
            set {
                base.EditMask = value;
            }
        }


        [CLSCompliant(false)]
        [ComVisible(false)]
        public class ci : Elrevia.Vcl.TField.ad {
            public ci() {
                FInstanceTypeHandle = typeof(Elrevia.Vcl.TSQLTimeStampField).TypeHandle;
                FClassParent = Elrevia.Vcl.TField.ad.fh;
            }


            static ci() {
                hk = new Elrevia.Vcl.TSQLTimeStampField.ci();
            }


            public override object __n44d8890f883820620ec58307(Component AOwner) {
                return new Elrevia.Vcl.TSQLTimeStampField( AOwner );
            }
        }
    }
    [Elrevia.Delphi.TUnitName("Elrevia.Vcl.Db")]
    public class TWideMemoField : Elrevia.Vcl.TBlobField {
        /// <summary>
        /// Reads the blob as UTF-16 little-endian text into Strings. The stream is released even if
        /// loading fails.
        /// </summary>
        internal override void SaveToStrings(Elrevia.Vcl.TStrings Strings) {
            Elrevia.Vcl.TStream Stream = DataSet.CreateBlobStream(this, TBlobStreamMode.bmRead);
            try {
                Strings.LoadFromStream(Stream, System.Text.Encoding.Unicode);
            } finally {
                Stream.Free();
            }
        }


        /// <summary>
        /// Reads the whole blob into a byte array and decodes it as wide text. Math.Max guards
        /// against a negative size when allocating. An empty blob gives an empty string. The stream
        /// is freed in finally.
        /// </summary>
        protected internal override string GetAsString() {
            Elrevia.Vcl.TStream Stream;
            string Result;
            Stream = DataSet.CreateBlobStream(this, TBlobStreamMode.bmRead);
            try {
                int iSize = (int)Stream.Size;
                byte[] Bytes = new byte[Math.Max(iSize, 0)];
                Stream.ReadBuffer(Bytes, iSize);
                Result = Elrevia.Delphi.Units.System.WideStringOf(Bytes);
            } finally {
                Stream.Free();
            }
            return Result;
        }


        /// <summary>
        /// Opens the blob for writing and stores the wide-character bytes of Value. A null buffer
        /// writes zero bytes. The stream is freed even if the write throws.
        /// </summary>
        protected internal override void SetAsString([In] string Value) {
            Elrevia.Vcl.TStream Stream;
            Stream = DataSet.CreateBlobStream(this, TBlobStreamMode.bmWrite);
            try {
                byte[] Buffer = Elrevia.Delphi.Units.System.WideBytesOf(Value);
                Stream.WriteBuffer(Buffer, (Buffer != null) ? Buffer.Length : 0);
            } finally {
                Stream.Free();
            }
        }


        public TWideMemoField(Component AOwner)
            : base(AOwner) {
            SetDataType(TFieldType.ftWideMemo);
        }


        /// <summary>
        /// Uses the same Far East rule as TMemoField: characters above U+00FF are accepted when the
        /// base check rejects them.
        /// </summary>
        public override bool IsValidChar(char InputChar) {
            bool Result = base.IsValidChar(InputChar);
            if (!Result && Elrevia.Vcl.Units.SysUtils.SysLocale.FarEast) {
                Result = (InputChar > '\u00ff');
            }
            return Result;
        }


        [ComVisible(false)]
        [CLSCompliant(false)]
        public class cj : Elrevia.Vcl.TBlobField.bp {
            /// <summary>
            /// Links this helper to TWideMemoField and chains it to the blob-field helper instance
            /// gs, as the memo and graphic helpers do.
            /// </summary>
            public cj() {
                FInstanceTypeHandle = typeof(Elrevia.Vcl.TWideMemoField).TypeHandle;
                FClassParent = Elrevia.Vcl.TBlobField.bp.gs;
            }


            static cj() {
                hl = new Elrevia.Vcl.TWideMemoField.cj();
            }


            public override object __n44d8890f883820620ec58307(Component AOwner) {
                return new Elrevia.Vcl.TWideMemoField( AOwner );
            }
        }
    }
}
