using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Elrevia.Vcl;
using Elrevia.Vcl.Units;

namespace Elrevia.Vcl.Tests
{
    /// <summary>
    /// The small in-memory data set a caller of the library hands in (TDataSet is abstract): rows of native field
    /// data, each record buffer a header (row number, bookmark flag) then per field a null flag and its bytes.
    /// </summary>
    public class MemDataSet : TDataSet
    {
        const int HeaderSize = 8;
        readonly List<byte[]> FRows = new List<byte[]>();
        readonly Dictionary<TField, int> FOffsets = new Dictionary<TField, int>();
        int FRecordSize;
        int FCursor = -1;
        bool FOpen;

        public MemDataSet() : base(null) { }

        protected override bool IsCursorOpen() { return FOpen; }

        protected override void InternalInitFieldDefs() { }

        protected override void InternalOpen()
        {
            if (DefaultFields)
                CreateFields();
            BindFields(true);
            FRecordSize = HeaderSize;
            FOffsets.Clear();
            for (int I = 0; I < Fields.Count; I++)
            {
                FOffsets[Fields[I]] = FRecordSize;
                FRecordSize += 1 + Fields[I].DataSize;
            }
            FCursor = -1;
            FOpen = true;
        }

        protected override void InternalClose()
        {
            BindFields(false);
            if (DefaultFields)
                DestroyFields();
            FOpen = false;
        }

        protected override ushort GetRecordSize() { return (ushort) FRecordSize; }

        protected override IntPtr AllocRecordBuffer()
        {
            IntPtr Buffer = Marshal.AllocHGlobal(FRecordSize);
            Marshal.Copy(new byte[FRecordSize], 0, Buffer, FRecordSize);
            return Buffer;
        }

        protected override void FreeRecordBuffer(ref IntPtr Buffer)
        {
            Marshal.FreeHGlobal(Buffer);
            Buffer = IntPtr.Zero;
        }

        protected override TGetResult GetRecord(IntPtr Buffer, TGetMode GetMode, bool DoCheck)
        {
            if (GetMode == TGetMode.gmNext)
                FCursor++;
            else if (GetMode == TGetMode.gmPrior)
                FCursor--;
            if (FCursor < 0)
            {
                FCursor = -1;
                return TGetResult.grBOF;
            }
            if (FCursor >= FRows.Count)
            {
                FCursor = FRows.Count;
                return TGetResult.grEOF;
            }
            Marshal.Copy(FRows[FCursor], 0, Buffer, FRecordSize);
            Marshal.WriteInt32(Buffer, 0, FCursor);
            Marshal.WriteInt32(Buffer, 4, (int) TBookmarkFlag.bfCurrent);
            return TGetResult.grOK;
        }

        protected override int GetRecordCount() { return FRows.Count; }

        protected override void InternalFirst() { FCursor = -1; }

        protected override void InternalLast() { FCursor = FRows.Count; }

        protected override void InternalSetToRecord(IntPtr Buffer) { FCursor = Marshal.ReadInt32(Buffer, 0); }

        protected override TBookmarkFlag GetBookmarkFlag(IntPtr Buffer) { return (TBookmarkFlag) Marshal.ReadInt32(Buffer, 4); }

        protected override void SetBookmarkFlag(IntPtr Buffer, TBookmarkFlag Value) { Marshal.WriteInt32(Buffer, 4, (int) Value); }

        protected override void InternalInitRecord(IntPtr Buffer)
        {
            Marshal.Copy(new byte[FRecordSize - HeaderSize], 0, Buffer + HeaderSize, FRecordSize - HeaderSize);
        }

        protected override void InternalPost()
        {
            base.InternalPost();
            byte[] Row = new byte[FRecordSize];
            Marshal.Copy(ActiveBuffer(), Row, 0, FRecordSize);
            if (State == TDataSetState.dsInsert)
            {
                if (GetBookmarkFlag(ActiveBuffer()) == TBookmarkFlag.bfEOF || FCursor < 0 || FCursor >= FRows.Count)
                    FCursor = FRows.Count;
                FRows.Insert(FCursor, Row);
            }
            else
                FRows[FCursor] = Row;
        }

        protected override void InternalDelete() { FRows.RemoveAt(FCursor); }

        public override bool GetFieldData(TField Field, IntPtr Buffer)
        {
            IntPtr Record = ActiveBuffer();
            int Offset = FOffsets[Field];
            if (Marshal.ReadByte(Record, Offset) == 0)
                return false;
            if (Buffer != IntPtr.Zero)
                for (int I = 0; I < Field.DataSize; I++)
                    Marshal.WriteByte(Buffer, I, Marshal.ReadByte(Record, Offset + 1 + I));
            return true;
        }

        protected override void SetFieldData(TField Field, IntPtr Buffer)
        {
            if (State != TDataSetState.dsEdit && State != TDataSetState.dsInsert)
                Db.DatabaseError(DBConsts.SNotEditing, this);
            IntPtr Record = ActiveBuffer();
            int Offset = FOffsets[Field];
            Marshal.WriteByte(Record, Offset, (byte) (Buffer == IntPtr.Zero ? 0 : 1));
            if (Buffer != IntPtr.Zero)
                for (int I = 0; I < Field.DataSize; I++)
                    Marshal.WriteByte(Record, Offset + 1 + I, Marshal.ReadByte(Buffer, I));
            DataEvent(TDataEvent.deFieldChange, Field);
        }
    }
}
