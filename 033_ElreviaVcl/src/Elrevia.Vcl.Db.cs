/*
 * Implements the abstract TDataSet component: it keeps a sliding window of record buffers over a
 * cursor that descendants supply by overriding virtual hooks such as AllocRecordBuffer,
 * InternalFirst, InternalPost and the field-data methods. Navigation (First, Last, MoveBy, Resync)
 * fills FBuffers through GetNextRecord and GetPriorRecord, keeping FRecordCount, FActiveRecord and
 * FCurrentRecord in step. DataEvent then passes each change to the attached TDataSource objects
 * and the designer. Editing is a state machine over FState: Edit, Insert, Append and AddRecord
 * enter dsEdit or dsInsert, and Post or Cancel return to dsBrowse and resynchronize the window.
 * Opening runs SetActive, OpenCursor and OpenCursorComplete, and BindFields, CreateFields and the
 * field-def helpers tie TField objects to their definitions. The rest forwards IProviderSupport,
 * the Before/After event slots and component plumbing to overridable methods or helper classes.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Elrevia.Delphi;
using Elrevia.Delphi.Units;
using Elrevia.Vcl.Units;

namespace Elrevia.Vcl {
    [RootDesignerSerializerAttribute("", "", false)]
    [TUnitNameAttribute("Elrevia.Vcl.Db")]
    public abstract partial class TDataSet : System.ComponentModel.Component, IProviderSupport, System.IDisposable, __n9de0807717f490d4afbefe37, __neb70b04d85fa9a24b0641a1a {
        /// <summary>
        /// Attaches a data source: the list entry and the back-reference are both set before
        /// UpdateBufferCount, so the new source's data links count when the window size is
        /// recomputed. UpdateState runs last, when the source can already see its dataset.
        /// </summary>
        internal void AddDataSource(TDataSource DataSource) {
            FDataSources.Add(DataSource);
            DataSource.FDataSet = this;
            UpdateBufferCount();
            DataSource.UpdateState();
        }
        /// <summary>
        /// Inserts (Append false) or appends a whole record from Values in one call, with controls
        /// disabled so bound controls see only the final resynchronized window. Values are assigned
        /// positionally through SetFields. On any failure the borrowed buffer goes back to its old
        /// slot and the exception propagates.
        /// </summary>
        internal void AddRecord([In] object[] Values, bool Append) {
            BeginInsertAppend();
            // For an insert, the cursor must sit on the active record so InternalAddRecord places
            // the new row beside it. An append needs no positioning.
            if (Append == false) {
                UpdateCursorPos();
            }
            DisableControls();
            try {
                // Rotates the spare buffer at index FRecordCount into the active slot, shifting
                // the rows from the active one onward down by one. Example: FRecordCount 3 and
                // FActiveRecord 1 move buffer 3 to index 1, and buffers 1 and 2 shift to 2 and 3.
                // FRecordCount is not raised here, because Resync rebuilds the window afterwards.
                MoveBuffer(FRecordCount, FActiveRecord);
                try {
                    System.IntPtr vBuffer = ActiveBuffer();
                    InitRecord(vBuffer);
                    // FState is set directly rather than through SetState, so no deUpdateState
                    // event goes out while the record is built and posted in one step.
                    FState = TDataSetState.dsInsert;
                    try {
                        // Runs the same event sequence as an interactive insert and post:
                        // OnNewRecord, AfterInsert, then the supplied values, then BeforePost, so
                        // handlers can set defaults that Values then overwrite.
                        DoOnNewRecord();
                        DoAfterInsert();
                        SetFields(Values);
                        DoBeforePost();
                        InternalAddRecord(vBuffer, Append);
                    }
                    finally {
                        // Runs on success and on failure alike: the field buffers are released and
                        // the dataset returns to dsBrowse with FModified cleared, so a failed add
                        // never leaves the dataset in insert mode.
                        FreeFieldBuffers();
                        FState = TDataSetState.dsBrowse;
                        FModified = false;
                    }
                }
                catch (System.Exception) {
                    // Reverses the rotation made before the insert, restoring the original buffer
                    // order before the exception is rethrown.
                    MoveBuffer(FActiveRecord, FRecordCount);
                    throw;
                }
                // Re-reads the window around the current cursor position so the new record appears
                // in its real place. AfterPost fires only after that.
                Resync(default(TResyncMode));
                DoAfterPost();
            }
            finally {
                EnableControls();
            }
        }
        /// <summary>
        /// Shared preamble of Insert, Append and AddRecord, and the order matters. CheckBrowseMode
        /// first posts or cancels any pending edit, the modify check and BeforeInsert come next, a
        /// nested dataset's parent is put into edit mode, and BeforeScroll fires last, just before
        /// the window moves.
        /// </summary>
        internal void BeginInsertAppend() {
            CheckBrowseMode();
            CheckCanModify();
            DoBeforeInsert();
            CheckParentState();
            DoBeforeScroll();
        }
        /// <summary>
        /// CanModify comes from the virtual GetCanModify, which the base class answers with true.
        /// When it is false, SDataSetReadOnly is reported through Db.DatabaseError.
        /// </summary>
        internal void CheckCanModify() {
            if (CanModify == false) {
                Db.DatabaseError(DBConsts.SDataSetReadOnly, this);
            }
        }
        /// <summary>
        /// Runs Operation until it succeeds. Each attempt first aligns the cursor with the active
        /// record. When Operation throws EDatabaseError, ErrorEvent may set the action: daFail (the
        /// default, also when no handler is set) rethrows, daAbort calls SysUtils.Abort, and any
        /// other value loops for another attempt. Exceptions of other types propagate at once.
        /// </summary>
        internal void CheckOperation(TDataOperation Operation, TDataSetErrorEvent ErrorEvent) {
            bool vRetry = false;
            do  {
                try {
                    UpdateCursorPos();
                    Operation.Invoke();
                    // Reached only when Operation returned normally; the true value ends the
                    // do-while loop.
                    vRetry = true;
                }
                catch (EDatabaseError E) {
                    TDataAction vAction = TDataAction.daFail;
                    if (ErrorEvent != null) {
                        ErrorEvent.Invoke(this, E, ref vAction);
                    }
                    if (vAction == TDataAction.daFail) {
                        throw;
                    }
                    if (vAction == TDataAction.daAbort) {
                        SysUtils.Abort();
                    }
                }
            }
            while(vRetry == false);
        }
        /// <summary>
        /// A nested dataset can be modified only while its parent record is being edited, so the
        /// parent is switched into edit mode first. Edit returns at once when the parent is already
        /// editing or inserting.
        /// </summary>
        internal void CheckParentState() {
            if ((DataSetField != null)) {
                DataSetField.DataSet.Edit();
            }
        }
        /// <summary>
        /// Walks every field and stops at the first one that is required, writable, stored (fkData)
        /// and null. It moves focus to that field's control, then reports SFieldRequired with the
        /// display name. Read-only and calculated fields are never checked.
        /// </summary>
        internal void CheckRequiredFields() {
            {
                int stop13 = (FFields.Count - 1);
                for (int I = 0; I <= stop13; I ++) {
                    TField F = FFields[I];
                    if (F.Required && F.ReadOnly == false && F.FieldKind == TFieldKind.fkData && F.IsNull) {
                        F.FocusControl();
                        Db.DatabaseErrorFmt(DBConsts.SFieldRequired, new object[]{F.DisplayName}, null);
                    }
                }
            }
        }
        /// <summary>
        /// FDefaultFields records whether the dataset had no persistent fields before opening, that
        /// is whether the fields come from the cursor. FInternalOpenComplete is the flag
        /// OpenCursorComplete reads to decide between entering browse mode and closing again.
        /// </summary>
        internal void DoInternalOpen() {
            FDefaultFields = FieldCount == 0;
            InternalOpen();
            FInternalOpenComplete = true;
            // The window size can be computed only now that the cursor is open, because
            // UpdateBufferCount does nothing while IsCursorOpen is false.
            UpdateBufferCount();
            FBOF = true;
        }
        /// <summary>
        /// Final step of Insert and Append, run after the new buffer is in place. If OnNewRecord
        /// throws, the cursor is resynced, field buffers are freed, the state returns to dsBrowse
        /// and the window is re-read before the exception is rethrown.
        /// </summary>
        internal void EndInsertAppend() {
            SetState(TDataSetState.dsInsert);
            try {
                DoOnNewRecord();
            }
            catch (System.Exception) {
                UpdateCursorPos();
                FreeFieldBuffers();
                SetState(TDataSetState.dsBrowse);
                Resync(default(TResyncMode));
                throw;
            }
            // Values that OnNewRecord assigned count as defaults, not as user changes, so
            // CheckBrowseMode would cancel rather than post an untouched new row.
            FModified = false;
            DataEvent(TDataEvent.deDataSetChange, 0);
            DoAfterInsert();
            DoAfterScroll();
        }
        /// <summary>
        /// Both dsInactive and dsOpening count as not active, so a dataset that is waiting for its
        /// parent to open reports Active false.
        /// </summary>
        internal bool GetActive() {
            return (State != TDataSetState.dsInactive) && (State != TDataSetState.dsOpening);
        }
        /// <summary>
        /// Indexes past the end of FBuffers yield IntPtr.Zero instead of throwing, and so does any
        /// non-negative index when the buffer list is null.
        /// </summary>
        internal System.IntPtr GetBuffer(int Index) {
            if (((Index) <= (FBuffers != null ? FBuffers.Length : 0) - 1)) {
                return FBuffers[Index];
            }
            else
                return System.IntPtr.Zero;
        }
        internal int GetFieldCount() {
            return FFields.Count;
        }
        [return: Variant]
        internal object GetFieldValue([In] string FieldName) {
            if (FieldName != null && FieldName.IndexOf(';') >= 0) {
                TObjectList vList = new TObjectList(false);
                try {
                    GetFieldList(vList, FieldName);
                    object vResult = System.Array.CreateInstance(typeof(object), vList.Count);
                    {
                        int stop16 = (vList.Count - 1);
                        for (int I = 0; I <= stop16; I ++) {
                            VariantHelper.set_Items(vResult, new int[]{I}, ((TField)(vList.get_Items(I))).Value);
                        }
                    }
                    return vResult;
                }
                finally {
                    vList.Free();
                }
            }
            else
                return FieldByName(FieldName).Value;
        }
        internal bool GetFound() {
            return FFound;
        }
        /// <summary>
        /// Created on first use, so datasets that never get nested children never allocate the
        /// list.
        /// </summary>
        internal TObjectList GetNestedDataSets() {
            if ((FNestedDataSets == null)) {
                FNestedDataSets = new TObjectList(false);
            }
            return FNestedDataSets;
        }
        /// <summary>
        /// Moves the buffer at CurIndex to NewIndex and shifts the ones in between by one place
        /// toward CurIndex, so the set of buffers is unchanged. Example: CurIndex 1 and NewIndex 3
        /// turn [b0,b1,b2,b3] into [b0,b2,b3,b1]. Unidirectional and managed datasets, and equal
        /// indexes, leave the array untouched.
        /// </summary>
        internal void MoveBuffer(int CurIndex, int NewIndex) {
            if (IsUniDirectional == false && IsManaged == false && CurIndex != NewIndex) {
                System.IntPtr P = FBuffers[CurIndex];
                if (CurIndex < NewIndex) {
                    {
                        int stop17 = (NewIndex - 1);
                        for (int I = CurIndex; I <= stop17; I ++) {
                            FBuffers[I] = FBuffers[I + 1];
                        }
                    }
                }
                else {
                    {
                        int stop18 = (NewIndex + 1);
                        for (int I = CurIndex; I >= stop18; I --) {
                            FBuffers[I] = FBuffers[I - 1];
                        }
                    }
                }
                FBuffers[NewIndex] = P;
            }
        }
        /// <summary>
        /// Detaches in the reverse order of AddDataSource: the back-reference is cleared before
        /// UpdateState, so the source sees itself unattached, and the window is resized without its
        /// links.
        /// </summary>
        internal void RemoveDataSource(TDataSource DataSource) {
            DataSource.FDataSet = null;
            FDataSources.Remove(DataSource);
            DataSource.UpdateState();
            UpdateBufferCount();
        }
        /// <summary>
        /// Resizes the window to Value buffers, plus one spare. When shrinking with records
        /// present, the kept slice starts at the lowest row any consumer still uses, so the active
        /// row and every active link's first visible row stay inside the window. After resizing,
        /// more records are fetched forward and then backward to fill the new capacity.
        /// </summary>
        internal void SetBufferCount(int Value) {
            if (FBufferCount != Value) {
                if (((FBufferCount > Value) && ((FRecordCount) > 0))) {
                    // SyncRec starts at the active row and is lowered to the smallest FFirstRecord
                    // of any active data link, the top row some control still shows.
                    int SyncRec = FActiveRecord;
                    TDataLink DL = FFirstDataLink;
                    if ((DL != null)) {
                        do  {
                            if (DL.Active && ((DL.FFirstRecord) < SyncRec)) {
                                SyncRec = DL.FFirstRecord;
                            }
                            DL = DL.FNext;
                        }
                        while((DL != null));
                    }
                    // Clamps the slice so it fits in the buffer list. Example: with 11 buffers and
                    // Value 4, a SyncRec of 8 gives SyncSize 12, so SyncRec drops to 11 - 4 - 1 =
                    // 6.
                    int SyncSize = SyncRec + Value;
                    if (((SyncSize) >= (FBuffers != null ? FBuffers.Length : 0))) {
                        SyncRec = (FBuffers != null ? FBuffers.Length : 0) - Value - 1;
                    }
                    {
                        int stop19 = (Value - 1);
                        // Copies the kept slice to the front. Example: FBufferCount 10, Value 4,
                        // FActiveRecord 6 and one link showing from row 5 give SyncRec 5, so
                        // buffers 5 to 8 move to 0 to 3, FActiveRecord becomes 1 and the link's
                        // first record becomes 0.
                        for (int I = 0; I <= stop19; I ++) {
                            MoveBuffer(I + SyncRec, I);
                        }
                    }
                    FActiveRecord -= SyncRec;
                    if (((FCurrentRecord) != -1)) {
                        FCurrentRecord -= SyncRec;
                    }
                    if (((FRecordCount) > Value)) {
                        FRecordCount = Value;
                    }
                    ShiftFirstRecords(this, -(SyncRec));
                }
                // The list holds one buffer more than the window, and that spare at index
                // FRecordCount is where fetches and inserts are prepared.
                SetBufListSize(Value + 1);
                FBufferCount = Value;
                // No records are fetched while the component is being destroyed. Otherwise the
                // enlarged window is filled, and the links' first rows shift down by however many
                // earlier records were prepended.
                if (((int)TComponentHelper.get_ComponentState(this) & (int)TComponentState.csDestroying) == 0) {
                    GetNextRecords();
                    ShiftFirstRecords(this, GetPriorRecords());
                }
            }
        }
        internal void SetConstraints(TCheckConstraints Value) {
            FConstraints.Assign(Value);
        }
        internal void SetFieldDefs(TFieldDefs Value) {
            FieldDefs.Assign(Value);
        }
        internal void SetFieldValue([In] string FieldName, [In] [Variant]  object Value) {
            if (FieldName != null && FieldName.IndexOf(';') >= 0) {
                TObjectList vList = new TObjectList(false);
                try {
                    GetFieldList(vList, FieldName);
                    {
                        // The element is fetched with VariantHelper.get_Items by position, so
                        // order in Value must match the order of names in FieldName.
                        int stop20 = (vList.Count - 1);
                        for (int I = 0; I <= stop20; I ++) {
                            (vList.get_Items(I) as TField).Value = VariantHelper.get_Items(Value, new int[]{I});
                        }
                    }
                }
                finally {
                    vList.Free();
                }
            }
            else
                FieldByName(FieldName).Value = Value;
        }
        /// <summary>
        /// CheckInactive runs first, so this setting only changes on a closed dataset; in the
        /// designer or during an update an open dataset is closed instead.
        /// </summary>
        internal void SetSparseArrays(bool Value) {
            CheckInactive();
            FSparseArrays = Value;
        }
        /// <summary>
        /// The PS members make up the IProviderSupport surface. Each protected virtual holds the
        /// default behaviour, and the explicit interface member beside it only forwards, so a
        /// descendant overrides the virtual and both call paths pick up the change.
        /// </summary>
        protected internal virtual void PSEndTransaction(bool Commit) {
        }
        void Elrevia.Vcl.IProviderSupport.PSEndTransaction(bool Commit) {
            this.PSEndTransaction(Commit);
        }
        /// <summary>
        /// The base class has no command to execute, so it reports SProviderExecuteNotSupported.
        /// </summary>
        protected internal virtual void PSExecute() {
            Db.DatabaseError(DBConsts.SProviderExecuteNotSupported, this);
        }
        void Elrevia.Vcl.IProviderSupport.PSExecute() {
            this.PSExecute();
        }
        /// <summary>
        /// Reports SProviderSQLNotSupported through Db.DatabaseError. ResultSet is never touched
        /// and the result stays 0.
        /// </summary>
        protected internal virtual int PSExecuteStatement([In] string ASQL, TParams AParams, ref object ResultSet) {
            int result = 0;
            Db.DatabaseError(DBConsts.SProviderSQLNotSupported, this);
            return result;
        }
        int Elrevia.Vcl.IProviderSupport.PSExecuteStatement(string ASQL, TParams AParams, ref object ResultSet) {
            return this.PSExecuteStatement(ASQL, AParams, ref ResultSet);
        }
        protected internal virtual void PSGetAttributes(TList List) {
        }
        void Elrevia.Vcl.IProviderSupport.PSGetAttributes(TList List) {
            this.PSGetAttributes(List);
        }
        /// <summary>
        /// The base class supplies no command text, table name or quote character; each of these
        /// returns an empty string, and descendants backed by SQL override them.
        /// </summary>
        protected internal virtual string PSGetCommandText() {
            return "";
        }
        string Elrevia.Vcl.IProviderSupport.PSGetCommandText() {
            return this.PSGetCommandText();
        }
        protected internal virtual TPSCommandType PSGetCommandType() {
            return TPSCommandType.ctUnknown;
        }
        TPSCommandType Elrevia.Vcl.IProviderSupport.PSGetCommandType() {
            return this.PSGetCommandType();
        }
        protected internal virtual TIndexDef PSGetDefaultOrder() {
            return null;
        }
        TIndexDef Elrevia.Vcl.IProviderSupport.PSGetDefaultOrder() {
            return this.PSGetDefaultOrder();
        }
        /// <summary>
        /// Builds a ';'-separated list of the names of the fields whose ProviderFlags include
        /// pfInKey, in field order, for example "ID;Code". When no field is flagged, the result
        /// stays null, not an empty string.
        /// </summary>
        protected internal virtual string PSGetKeyFields() {
            string result = default(string);
            {
                int stop21 = (Fields.Count - 1);
                for (int I = 0; I <= stop21; I ++) {
                    if ((Fields[I].ProviderFlags & TProviderFlags.pfInKey) != 0) {
                        // The separator goes only between names, never before the first.
                        if (string.IsNullOrEmpty(result) == false) {
                            result = result + ";";
                        }
                        result = result + Fields[I].FieldName;
                    }
                }
            }
            return result;
        }
        string Elrevia.Vcl.IProviderSupport.PSGetKeyFields() {
            return this.PSGetKeyFields();
        }
        protected internal virtual TParams PSGetParams() {
            return null;
        }
        TParams Elrevia.Vcl.IProviderSupport.PSGetParams() {
            return this.PSGetParams();
        }
        protected internal virtual string PSGetQuoteChar() {
            return "";
        }
        string Elrevia.Vcl.IProviderSupport.PSGetQuoteChar() {
            return this.PSGetQuoteChar();
        }
        protected internal virtual string PSGetTableName() {
            return "";
        }
        string Elrevia.Vcl.IProviderSupport.PSGetTableName() {
            return this.PSGetTableName();
        }
        protected internal virtual TIndexDefs PSGetIndexDefs(TIndexOptions IndexTypes) {
            return null;
        }
        TIndexDefs Elrevia.Vcl.IProviderSupport.PSGetIndexDefs(TIndexOptions IndexTypes) {
            return this.PSGetIndexDefs(IndexTypes);
        }
        /// <summary>
        /// Wraps any exception as EUpdateError, passing E's message, an empty string, 1, the error
        /// code of Prev (or 0 when Prev is null) and E itself, so the chain of earlier update
        /// errors stays reachable.
        /// </summary>
        protected internal virtual EUpdateError PSGetUpdateException(System.Exception E, EUpdateError Prev) {
            return new EUpdateError(E.Message, "", 1, (Prev != null) ? Prev.ErrorCode : 0, E);
        }
        EUpdateError Elrevia.Vcl.IProviderSupport.PSGetUpdateException(System.Exception E, EUpdateError Prev) {
            return this.PSGetUpdateException(E, Prev);
        }
        /// <summary>
        /// The base dataset has no transactions and is not SQL-based, so these queries answer
        /// false; the matching start, end and reset hooks below do nothing.
        /// </summary>
        protected internal virtual bool PSInTransaction() {
            return false;
        }
        bool Elrevia.Vcl.IProviderSupport.PSInTransaction() {
            return this.PSInTransaction();
        }
        protected internal virtual bool PSIsSQLBased() {
            return false;
        }
        bool Elrevia.Vcl.IProviderSupport.PSIsSQLBased() {
            return this.PSIsSQLBased();
        }
        protected internal virtual bool PSIsSQLSupported() {
            return false;
        }
        bool Elrevia.Vcl.IProviderSupport.PSIsSQLSupported() {
            return this.PSIsSQLSupported();
        }
        protected internal virtual void PSReset() {
        }
        void Elrevia.Vcl.IProviderSupport.PSReset() {
            this.PSReset();
        }
        protected internal virtual void PSSetParams(TParams AParams) {
        }
        void Elrevia.Vcl.IProviderSupport.PSSetParams(TParams AParams) {
            this.PSSetParams(AParams);
        }
        protected internal virtual void PSSetCommandText([In] string CommandText) {
        }
        void Elrevia.Vcl.IProviderSupport.PSSetCommandText(string CommandText) {
            this.PSSetCommandText(CommandText);
        }
        protected internal virtual void PSStartTransaction() {
        }
        void Elrevia.Vcl.IProviderSupport.PSStartTransaction() {
            this.PSStartTransaction();
        }
        /// <summary>
        /// Returning false tells the caller the update was not applied here, so it must be handled
        /// elsewhere.
        /// </summary>
        protected internal virtual bool PSUpdateRecord(TUpdateKind UpdateKind, TDataSet Delta) {
            return false;
        }
        bool Elrevia.Vcl.IProviderSupport.PSUpdateRecord(TUpdateKind UpdateKind, TDataSet Delta) {
            return this.PSUpdateRecord(UpdateKind, Delta);
        }
        protected internal TObjectList DataSources {
            get {
                return FDataSources;
            }
        }
        protected internal virtual void ResetAggField(TField Field) {
        }
        /// <summary>
        /// Binding or unbinding recomputes the derived layout from scratch: the calculated-field
        /// area size, the blob count and the internal-calc flag are zeroed here and then rebuilt by
        /// BindFieldList as it walks all fields and nested object fields. vLocalFI.Binding is the
        /// flag BindFieldList reads at every level.
        /// </summary>
        protected internal void BindFields(bool Binding) {
            var vLocalFI = new g();
            vLocalFI.Binding = Binding;
            FCalcFieldsSize = 0;
            FBlobFieldCount = 0;
            FInternalCalcFields = false;
            BindFieldList(this, ref vLocalFI, Fields);
        }
        /// <summary>
        /// A bookmark exists only for a buffered dataset in browse, edit or insert state with a
        /// non-empty window whose active buffer is flagged bfCurrent. A freshly inserted row, or a
        /// BOF or EOF marker buffer, yields false.
        /// </summary>
        protected internal bool BookmarkAvailable() {
            if ((IsUniDirectional || IsManaged) == false) {
                switch (State) {
                    case TDataSetState.dsBrowse:
                    case TDataSetState.dsEdit:
                    case TDataSetState.dsInsert: {
                        if (IsEmpty() == false && GetBookmarkFlag(ActiveBuffer()) == TBookmarkFlag.bfCurrent) {
                            return true;
                        }
                        break;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// FCalcBuffer is stored first so OnCalcFields handlers can reach the buffer through
        /// CalcBuffer. For buffered datasets outside dsInternalCalc the calculated area is cleared
        /// and every lookup field recomputed; OnCalcFields fires in all cases.
        /// </summary>
        protected internal virtual void CalculateFields(System.IntPtr Buffer) {
            FCalcBuffer = Buffer;
            if ((State != TDataSetState.dsInternalCalc && IsUniDirectional == false && IsManaged == false)) {
                ClearCalcFields(CalcBuffer);
                {
                    int stop22 = (FFields.Count - 1);
                    for (int I = 0; I <= stop22; I ++) {
                        TField Field = FFields[I];
                        if (Field.FieldKind == TFieldKind.fkLookup) {
                            Field.CalcLookupValue();
                        }
                    }
                }
            }
            DoOnCalcFields();
        }
        protected internal virtual void CheckActive() {
            if ((State == TDataSetState.dsInactive)) {
                Db.DatabaseError(DBConsts.SDataSetClosed, this);
            }
        }
        protected internal void CheckBiDirectional() {
            if ((IsUniDirectional)) {
                Db.DatabaseError(DBConsts.SDataSetUnidirectional, this);
            }
        }
        /// <summary>
        /// Reports SFieldTypeMismatch when the field and its definition map to different base
        /// types. Binary, BCD and reference fields must match the definition's size exactly, while
        /// a writable string field larger than its definition is shrunk to fit. Example: Size 50
        /// against a definition of 30 becomes 30; a smaller field is left as it is.
        /// </summary>
        protected internal virtual void CheckFieldCompatibility(TField Field, TFieldDef FieldDef) {
            if (Db.BaseFieldTypes[(int)Field.DataType] != Db.BaseFieldTypes[(int)FieldDef.DataType])
                Db.DatabaseErrorFmt(DBConsts.SFieldTypeMismatch, new object[]{Field.DisplayName, Db.FieldTypeNames[(int)Field.DataType], Db.FieldTypeNames[(int)FieldDef.DataType]}, this);
            switch (Field.DataType) {
                case TFieldType.ftBCD: 
                case TFieldType.ftBytes: 
                case TFieldType.ftVarBytes: 
                case TFieldType.ftReference: {
                    if (Field.Size != FieldDef.Size) {
                        Db.DatabaseErrorFmt(DBConsts.SFieldSizeMismatch, new object[]{Field.DisplayName, Field.Size, FieldDef.Size}, this);
                    }
                    break;
                }
            }
            switch (Field.DataType) {
                case TFieldType.ftString: 
                case TFieldType.ftFixedChar: 
                case TFieldType.ftWideString: 
                case TFieldType.ftFixedWideChar: {
                    if ((Field.Size > FieldDef.Size) && Field.ReadOnly == false) {
                        Field.Size = FieldDef.Size;
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// In the designer or during a component update, an open dataset is simply closed so the
        /// property change can go ahead. At run time, SDataSetOpen is reported instead.
        /// </summary>
        protected internal virtual void CheckInactive() {
            if ((Active)) {
                if (((((int)TComponentState.csDesigning | (int)TComponentState.csUpdating) & (int)(TComponentHelper.get_ComponentState(this))) != 0)) {
                    Close();
                }
                else
                    Db.DatabaseError(DBConsts.SDataSetOpen, this);
            }
        }
        /// <summary>
        /// Empties the window. FCurrentRecord -1 marks the cursor position as unknown, which forces
        /// the next SetCurrentRecord to reposition.
        /// </summary>
        protected internal virtual void ClearBuffers() {
            FRecordCount = 0;
            FActiveRecord = 0;
            FCurrentRecord = -1;
            FBOF = true;
            FEOF = true;
        }
        protected internal virtual void ClearCalcFields(System.IntPtr Buffer) {
        }
        protected internal virtual void CloseBlob(TField Field) {
        }
        /// <summary>
        /// Teardown order: leave block-read mode through the BlockReadSize setter, clear the open
        /// flag, free field buffers, empty the window and release every record buffer through
        /// SetBufListSize(0), and only then call InternalClose. Buffers are therefore gone before
        /// the descendant releases its cursor.
        /// </summary>
        protected internal virtual void CloseCursor() {
            BlockReadSize = 0;
            FInternalOpenComplete = false;
            FreeFieldBuffers();
            ClearBuffers();
            SetBufListSize(0);
            InternalClose();
            FBufferCount = 0;
            FDefaultFields = false;
        }
        /// <summary>
        /// With ObjectView, only top-level definitions get fields, each passed an empty name.
        /// Otherwise the flattened FieldDefList is used with full names, and object types from
        /// ftADT to ftDataSet are skipped by enum range. Hidden columns are included only when
        /// HiddenFields is set. Key flags are then applied through MarkKeyFields.
        /// </summary>
        protected internal virtual void CreateFields() {
            if (ObjectView) {
                {
                    int stop23 = (FieldDefs.Count - 1);
                    for (int I = 0; I <= stop23; I ++) {
                        TFieldDef F = FieldDefs[I];
                        if (F.DataType != TFieldType.ftUnknown && ((F.Attributes & TFieldAttributes.faHiddenCol) == 0 || FieldDefs.HiddenFields)) {
                            F.CreateField(this, null, "", true);
                        }
                    }
                }
            }
            else {
                {
                    int stop24 = (FieldDefList.Count - 1);
                    for (int I = 0; I <= stop24; I ++) {
                        TFieldDef F = FieldDefList[I];
                        if (F.DataType != TFieldType.ftUnknown && (F.DataType < TFieldType.ftADT || F.DataType > TFieldType.ftDataSet) && ((F.Attributes & TFieldAttributes.faHiddenCol) == 0 || FieldDefs.HiddenFields)) {
                            F.CreateField(this, null, FieldDefList.get_Strings(I), true);
                        }
                    }
                }
            }
            MarkKeyFields(this);
        }
        /// <summary>
        /// Builds the child through NestedDataSetClass's factory method, with DataSetField as the
        /// constructor argument. If setting ObjectView or DataSetField fails, for instance on the
        /// circular-link check, the half-built dataset is freed and the exception rethrown.
        /// </summary>
        protected internal virtual TDataSet CreateNestedDataSet(TDataSetField DataSetField) {
            TDataSet result = NestedDataSetClass.__n44d8890f883820620ec58307((DataSetField)) as TDataSet;
            try {
                result.ObjectView = true;
                result.DataSetField = DataSetField;
            }
            catch (System.Exception) {
                result.Free();
                throw;
            }
            return result;
        }
        /// <summary>
        /// Converts one field value between the field's own layout and the native buffer layout:
        /// ToNative true reads the field layout from Source and writes native bytes to Dest, and
        /// false does the reverse. Types not listed here write nothing to Dest.
        /// </summary>
        protected internal virtual void DataConvert(TField Field, System.IntPtr Source, System.IntPtr Dest, bool ToNative) {
            byte[] buffer = default(byte[]);
            switch (Field.DataType) {
                case TFieldType.ftDate: {
                    // The field side holds an 8-byte TDateTime double and the native side a 4-byte
                    // day number; converting to native keeps only the date part of the timestamp.
                    if (ToNative) {
                        TTimeStamp timeStamp = SysUtils.DateTimeToTimeStamp((TDateTime)(System.BitConverter.Int64BitsToDouble(System.Runtime.InteropServices.Marshal.ReadInt64(Source))));
                        System.Runtime.InteropServices.Marshal.WriteInt32(Dest, timeStamp.Date);
                    }
                    else {
                        TTimeStamp timeStamp = default(TTimeStamp);
                        // A native date has no time part, so the rebuilt timestamp uses Time 0
                        // before it is turned back into a double.
                        timeStamp.Time = 0;
                        timeStamp.Date = System.Runtime.InteropServices.Marshal.ReadInt32(Source);
                        System.Runtime.InteropServices.Marshal.WriteInt64(Dest, System.BitConverter.DoubleToInt64Bits((double)(SysUtils.TimeStampToDateTime(timeStamp))));
                    }
                    break;
                }
                case TFieldType.ftTime: {
                    if (ToNative) {
                        TTimeStamp timeStamp = SysUtils.DateTimeToTimeStamp((TDateTime)(System.BitConverter.Int64BitsToDouble(System.Runtime.InteropServices.Marshal.ReadInt64(Source))));
                        // Converting to native keeps only the 4-byte time-of-day part of the
                        // timestamp.
                        System.Runtime.InteropServices.Marshal.WriteInt32(Dest, timeStamp.Time);
                    }
                    else {
                        TTimeStamp timeStamp = default(TTimeStamp);
                        timeStamp.Time = System.Runtime.InteropServices.Marshal.ReadInt32(Source);
                        // Pairs the stored time with the fixed day number 693594 before
                        // converting, so the resulting double carries the stored time on that
                        // fixed day.
                        timeStamp.Date = 693594;
                        System.Runtime.InteropServices.Marshal.WriteInt64(Dest, System.BitConverter.DoubleToInt64Bits((double)(SysUtils.TimeStampToDateTime(timeStamp))));
                    }
                    break;
                }
                case TFieldType.ftDateTime: {
                    if (ToNative) {
                        // The native form of a date-time is a double holding the timestamp in
                        // milliseconds. An infinite or NaN result becomes an OverflowException
                        // instead of being written.
                        double dtValue = SysUtils.TimeStampToMSecs(SysUtils.DateTimeToTimeStamp((TDateTime)(System.BitConverter.Int64BitsToDouble(System.Runtime.InteropServices.Marshal.ReadInt64(Source)))));
                        if (double.IsInfinity(dtValue) || double.IsNaN(dtValue)) {
                            throw new System.OverflowException();
                        }
                        System.Runtime.InteropServices.Marshal.WriteInt64(Dest, System.BitConverter.DoubleToInt64Bits(dtValue));
                    }
                    else {
                        // On the way back, the millisecond double is truncated toward zero to a
                        // whole Int64 before being turned into a timestamp, so fractions of a
                        // millisecond are dropped.
                        TTimeStamp timeStamp = SysUtils.MSecsToTimeStamp(System.Convert.ToInt64(System.Math.Truncate(System.BitConverter.Int64BitsToDouble(System.Runtime.InteropServices.Marshal.ReadInt64(Source)))));
                        System.Runtime.InteropServices.Marshal.WriteInt64(Dest, System.BitConverter.DoubleToInt64Bits((double)(SysUtils.TimeStampToDateTime(timeStamp))));
                    }
                    break;
                }
                case TFieldType.ftTimeStampOffset: {
                    // This type, FMTBcd, and the bytes, wide-string and timestamp types share one
                    // layout on both sides, so the field's own CopyData moves the bytes unchanged.
                    Field.CopyData(Source, Dest);
                    break;
                }
                case TFieldType.ftBCD: {
                    if (ToNative) {
                        // The field side holds a currency as its 64-bit OLE form. It becomes a
                        // TBcd built with 32 and Field.Size, whose byte form is copied as a fixed
                        // 34-byte block into Dest.
                        TBcd bcdValue = new TBcd((Currency.FromOACurrency(System.Runtime.InteropServices.Marshal.ReadInt64(Source))), 32, Field.Size);
                        bcdValue.ee();
                        buffer = TBcd.ToBytes(bcdValue);
                        System.Runtime.InteropServices.Marshal.Copy(buffer, 0, Dest, 34);
                    }
                    else {
                        // Reverse path: the fixed 34-byte block is copied out of Source, decoded
                        // with TBcd.FromBytes, cast to Currency and written back as its 64-bit OLE
                        // form.
                        buffer = new byte[34];
                        System.Runtime.InteropServices.Marshal.Copy(Source, buffer, 0, 34);
                        Currency currValue = (Currency)TBcd.FromBytes(buffer);
                        System.Runtime.InteropServices.Marshal.WriteInt64(Dest, currValue.ToOACurrency());
                    }
                    break;
                }
                case TFieldType.ftFMTBcd: {
                    Field.CopyData(Source, Dest);
                    break;
                }
                case TFieldType.ftBytes: 
                case TFieldType.ftWideString: 
                case TFieldType.ftTimeStamp: {
                    Field.CopyData(Source, Dest);
                    break;
                }
                case TFieldType.ftVarBytes: {
                    // The native layout is a 2-byte length prefix followed by the data. Example:
                    // FActualSize 3 writes the length 3 into bytes 0 and 1 and copies three data
                    // bytes to Dest offsets 2 to 4. The prefix uses BitConverter, and so follows
                    // the machine's byte order.
                    if (ToNative) {
                        ushort I = (ushort)((Field as TVarBytesField).FActualSize);
                        buffer = System.BitConverter.GetBytes(I);
                        System.Runtime.InteropServices.Marshal.Copy(buffer, 0, Dest, 2);
                        {
                            int stop25 = I - 1;
                            for (int J = 0; J <= stop25; J ++) System.Runtime.InteropServices.Marshal.WriteByte(Dest, J + 2, System.Runtime.InteropServices.Marshal.ReadByte(Source, J));
                        }
                    }
                    else {
                        // Reads the 2-byte length, records it as the field's FActualSize, then
                        // copies that many bytes from Source offset 2 onward to Dest offset 0.
                        ushort I = (ushort)(System.Runtime.InteropServices.Marshal.ReadInt16(Source));
                        ( (TVarBytesField)(Field)).FActualSize = I;
                        {
                            int stop26 = I - 1;
                            for (int J = 0; J <= stop26; J ++) System.Runtime.InteropServices.Marshal.WriteByte(Dest, J, System.Runtime.InteropServices.Marshal.ReadByte(Source, J + 2));
                        }
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// Variant values need no layout change in the base class, so Dest is simply Source.
        /// </summary>
        protected internal virtual void DataConvert(TField Field, [Variant]  object Source, [Variant, Out]  out object Dest, bool ToNative) {
            Dest = Source;
        }
        /// <summary>
        /// Handles an event locally, then passes it to every data source and the designer, but only
        /// when skipPass is true. Normally that means controls are enabled and the dataset is not
        /// in block read. The local handling (modified flag, calculated fields, list invalidation)
        /// runs even when nothing is passed on.
        /// </summary>
        protected internal virtual void DataEvent(TDataEvent Event, object Info) {
            var vLocalEvent = new h();
            vLocalEvent.Info = Info;
            vLocalEvent.Event = Event;
            bool skipPass = ControlsDisabled() == false && State != TDataSetState.dsBlockRead;
            switch (vLocalEvent.Event) {
                case TDataEvent.deFieldChange: {
                    TFieldKind FieldKind = ((TField)(vLocalEvent.Info)).FieldKind;
                    // Only stored and internal-calc fields mark the record modified; editing a
                    // calculated or lookup value does not.
                    if (FieldKind == TFieldKind.fkData || FieldKind == TFieldKind.fkInternalCalc) {
                        SetModified(true);
                    }
                    NotifyFieldChange(ref vLocalEvent, this);
                    break;
                }
                case TDataEvent.deFieldListChange: {
                    // Marks the cached field list as stale, so it is rebuilt on next use after
                    // fields are added or removed.
                    FieldList.Updated = false;
                    break;
                }
                case TDataEvent.dePropertyChange: {
                    FieldDefs.Updated = false;
                    break;
                }
                case TDataEvent.deCheckBrowseMode: {
                    // Before this dataset leaves edit mode, every active nested dataset is first
                    // brought into browse mode.
                    CheckNestedBrowseMode(this);
                    break;
                }
                case TDataEvent.deDataSetChange: 
                case TDataEvent.deDataSetScroll: {
                    NotifyDataSetChange(ref vLocalEvent, this);
                    break;
                }
                case TDataEvent.deLayoutChange: {
                    FieldList.Updated = false;
                    // While controls are disabled, the event EnableControls sends later is
                    // upgraded from data-set change to layout change.
                    if ((ControlsDisabled())) {
                        FEnableEvent = TDataEvent.deLayoutChange;
                    }
                    break;
                }
                case TDataEvent.deUpdateState: {
                    // While controls are disabled, a state change is still passed on, but as
                    // deDisabledStateChange carrying whether the dataset is active. skipPass is
                    // forced to true for it, and EnableControls will later send deLayoutChange.
                    if ((ControlsDisabled())) {
                        vLocalEvent.Event = TDataEvent.deDisabledStateChange;
                        vLocalEvent.Info = (State != TDataSetState.dsInactive);
                        skipPass = true;
                        FEnableEvent = TDataEvent.deLayoutChange;
                    }
                    break;
                }
            }
            if ((skipPass)) {
                {
                    // Sources are walked in list order, with the event and Info as adjusted above.
                    int stop27 = (FDataSources.Count - 1);
                    for (int i = 0; i <= stop27; i ++) {
                        (FDataSources.get_Items(i) as TDataSource).DataEvent(vLocalEvent.Event, vLocalEvent.Info);
                    }
                }
                if ((FDesigner != null)) {
                    FDesigner.DataEvent(vLocalEvent.Event, vLocalEvent.Info);
                }
            }
        }
        protected internal virtual void DefChanged(object Sender) {
        }
        /// <summary>
        /// Clears the field collection and, when present, the nested-dataset list; the nested list
        /// is only emptied, not freed.
        /// </summary>
        protected internal virtual void DestroyFields() {
            FFields.Clear();
            if ((FNestedDataSets != null)) {
                FNestedDataSets.Clear();
            }
        }
        /// <summary>
        /// Each Do method fires its single event slot when a handler is set and does nothing
        /// otherwise, so descendants can override them to add behaviour before or after the user
        /// handler.
        /// </summary>
        protected internal virtual void DoAfterCancel() {
            if (FAfterCancel != null) {
                FAfterCancel.Invoke(this);
            }
        }
        protected internal virtual void DoAfterClose() {
            if (FAfterClose != null) {
                FAfterClose.Invoke(this);
            }
        }
        protected internal virtual void DoAfterDelete() {
            if (FAfterDelete != null) {
                FAfterDelete.Invoke(this);
            }
        }
        protected internal virtual void DoAfterEdit() {
            if (FAfterEdit != null) {
                FAfterEdit.Invoke(this);
            }
        }
        protected internal virtual void DoAfterInsert() {
            if (FAfterInsert != null) {
                FAfterInsert.Invoke(this);
            }
        }
        /// <summary>
        /// Besides AfterOpen, opening onto a non-empty dataset also fires AfterScroll, because the
        /// first record has just become current.
        /// </summary>
        protected internal virtual void DoAfterOpen() {
            if (FAfterOpen != null) {
                FAfterOpen.Invoke(this);
            }
            if (IsEmpty() == false) {
                DoAfterScroll();
            }
        }
        protected internal virtual void DoAfterPost() {
            if (FAfterPost != null) {
                FAfterPost.Invoke(this);
            }
        }
        protected internal virtual void DoAfterRefresh() {
            if (FAfterRefresh != null) {
                FAfterRefresh.Invoke(this);
            }
        }
        protected internal virtual void DoAfterScroll() {
            if (FAfterScroll != null) {
                FAfterScroll.Invoke(this);
            }
        }
        protected internal virtual void DoBeforeCancel() {
            if (FBeforeCancel != null) {
                FBeforeCancel.Invoke(this);
            }
        }
        protected internal virtual void DoBeforeClose() {
            if (FBeforeClose != null) {
                FBeforeClose.Invoke(this);
            }
        }
        protected internal virtual void DoBeforeDelete() {
            if (FBeforeDelete != null) {
                FBeforeDelete.Invoke(this);
            }
        }
        protected internal virtual void DoBeforeEdit() {
            if (FBeforeEdit != null) {
                FBeforeEdit.Invoke(this);
            }
        }
        protected internal virtual void DoBeforeInsert() {
            if (FBeforeInsert != null) {
                FBeforeInsert.Invoke(this);
            }
        }
        protected internal virtual void DoBeforeOpen() {
            if (FBeforeOpen != null) {
                FBeforeOpen.Invoke(this);
            }
        }
        protected internal virtual void DoBeforePost() {
            if (FBeforePost != null) {
                FBeforePost.Invoke(this);
            }
        }
        protected internal virtual void DoBeforeRefresh() {
            if (FBeforeRefresh != null) {
                FBeforeRefresh.Invoke(this);
            }
        }
        protected internal virtual void DoBeforeScroll() {
            if (FBeforeScroll != null) {
                FBeforeScroll.Invoke(this);
            }
        }
        protected internal virtual void DoOnCalcFields() {
            if (FOnCalcFields != null) {
                FOnCalcFields.Invoke(this);
            }
        }
        protected internal virtual void DoOnNewRecord() {
            if (FOnNewRecord != null) {
                FOnNewRecord.Invoke(this);
            }
        }
        /// <summary>
        /// Looks a field up by its field number, the value BindFieldList stores as index plus
        /// FieldNoOfs.
        /// </summary>
        protected internal TField FieldByNumber(int FieldNo) {
            return FFields.FieldByNumber(FieldNo);
        }
        /// <summary>
        /// The base class cannot search, so FindFirst, FindLast, FindNext and FindPrior all answer
        /// false until a descendant overrides this.
        /// </summary>
        protected internal virtual bool FindRecord(bool Restart, bool GoForward) {
            return false;
        }
        /// <summary>
        /// Releases the per-field buffers of every field; called whenever an edit ends or the
        /// cursor closes.
        /// </summary>
        protected internal virtual void FreeFieldBuffers() {
            {
                int stop28 = (FFields.Count - 1);
                for (int i = 0; i <= stop28; i ++) {
                    FFields[i].FreeBuffers();
                }
            }
        }
        /// <summary>
        /// The base class has no aggregates: values are Null and group record counts are 0.
        /// </summary>
        [return: Variant]
        protected internal virtual object GetAggregateValue(TField Field) {
            return (Variants.Null());
        }
        protected internal virtual int GetAggRecordCount(TGroupPosInd Grp) {
            return 0;
        }
        /// <summary>
        /// Called when the first record lands in an empty window: one record, active and current at
        /// index 0, and neither BOF nor EOF.
        /// </summary>
        protected internal virtual void ActivateBuffers() {
            FRecordCount = 1;
            FActiveRecord = 0;
            FCurrentRecord = 0;
            FBOF = false;
            FEOF = false;
        }
        /// <summary>
        /// Copies the active record's bookmark into a zero-filled unmanaged block of BookmarkSize
        /// bytes and returns exactly BookmarkSize ANSI characters. SetBookmarkStr and
        /// CompareBookmarkStr marshal this string back to memory. The block is freed even when
        /// GetBookmarkData throws, and an empty string comes back when no bookmark is available.
        /// </summary>
        protected internal virtual string GetBookmarkStr() {
            if ((BookmarkAvailable())) {
                System.IntPtr bookmarkBuffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(BookmarkSize);
                try {
                    DBCommon.InitializeBuffer(bookmarkBuffer, BookmarkSize, 0);
                    GetBookmarkData(ActiveBuffer(), ref(bookmarkBuffer));
                    return System.Runtime.InteropServices.Marshal.PtrToStringAnsi(bookmarkBuffer, BookmarkSize);
                }
                finally {
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(bookmarkBuffer);
                }
            }
            else
                return "";
        }
        /// <summary>
        /// Computes calculated fields only when the dataset has a calculated area or internal-calc
        /// fields. During the computation State reads dsCalcFields and is restored afterwards. For
        /// an inactive dataset FEOF is cleared for the duration and restored in the finally block.
        /// </summary>
        protected internal virtual void GetCalcFields(System.IntPtr Buffer) {
            bool SaveEOF = false;
            if (FState == TDataSetState.dsInactive) {
                SaveEOF = FEOF;
                FEOF = false;
            }
            if ((FCalcFieldsSize > 0) || FInternalCalcFields) {
                TDataSetState SaveState = FState;
                FState = TDataSetState.dsCalcFields;
                try {
                    CalculateFields(Buffer);
                }
                finally {
                    FState = SaveState;
                    if (FState == TDataSetState.dsInactive) {
                        FEOF = SaveEOF;
                    }
                }
            }
        }
        protected internal virtual bool GetCanModify() {
            return (true);
        }
        protected internal virtual TDataSource GetDataSource() {
            return (null);
        }
        /// <summary>
        /// Picks the field class from Db.DefaultFieldClasses, indexed by the field type's ordinal;
        /// the TFieldDef overload simply uses the definition's DataType.
        /// </summary>
        protected internal virtual TField.ad GetFieldClass(TFieldType FieldType) {
            return (Db.DefaultFieldClasses[(int)FieldType]);
        }
        protected internal virtual TField.ad GetFieldClass(TFieldDef FieldDef) {
            return ( (GetFieldClass((FieldDef.DataType))));
        }
        /// <summary>
        /// Prefixes the field name with the names of its parent object fields, walking outward.
        /// Example: Street inside ADT Address inside ADT Customer yields "Customer.Address.Street".
        /// Parents that are arrays or marked UnNamed contribute nothing.
        /// </summary>
        protected internal virtual string GetFieldFullName(TField Field) {
            string result = (Field.FieldName);
            TObjectField ParentField = Field.ParentField;
            if ((ParentField != null)) {
                do  {
                    if (ParentField.DataType != TFieldType.ftArray && ParentField.UnNamed == false) {
                        result = SysUtils.Format("%s.%s", new object[]{ParentField.FieldName, result});
                    }
                    ParentField = ParentField.ParentField;
                }
                while((ParentField != null));
            }
            return result;
        }
        /// <summary>
        /// Reads a stored or internal-calc field while State temporarily reports the requested
        /// state, so Field.AsVariant sees the value that state selects. The state is restored in
        /// finally. Calculated and lookup fields yield Null.
        /// </summary>
        [return: Variant]
        protected internal virtual object GetStateFieldValue(TDataSetState State, TField Field) {
            object result = default(object);
            if (Field.FieldKind == TFieldKind.fkData || Field.FieldKind == TFieldKind.fkInternalCalc) {
                TDataSetState SaveState = FState;
                FState = State;
                try {
                    result = Field.AsVariant;
                }
                finally {
                    FState = SaveState;
                }
            }
            else
                result = (Variants.Null());
            return result;
        }
        protected internal virtual bool GetIsIndexField(TField Field) {
            return false;
        }
        /// <summary>
        /// Returns a filtered copy of IndexDefs, or null when nothing qualifies. A non-empty
        /// IndexTypes keeps only definitions sharing at least one option, and any definition whose
        /// Fields list fails to resolve through GetFieldList is dropped. Any other exception
        /// empties the copy, which is then freed, so callers get null instead of an error.
        /// </summary>
        protected internal TIndexDefs GetIndexDefs(TIndexDefs IndexDefs, TIndexOptions IndexTypes) {
            TIndexDefs result = null;
            try {
                IndexDefs.Update();
                if ((IndexDefs.Count == 0)) {
                    return null;
                }
                else {
                    result = GetIndexDefsClass().__n44d8890f883820620ec58307(null) as TIndexDefs;
                    result.Assign(IndexDefs);
                    {
                        int stop29 = (result.Count - 1);
                        // Runs from the last index down, so freeing item i cannot disturb the
                        // indexes below it that are still to be visited.
                        for (int i = stop29; i >= 0; i --) {
                            if (IndexTypes != default(TIndexOptions) && (result[i].Options & IndexTypes) == 0) {
                                result[i].Free();
                            }
                            else {
                                try {
                                    // A null list makes GetFieldList only resolve each name, which
                                    // serves here as an existence check.
                                    GetFieldList(null, result[i].Fields);
                                }
                                catch (System.Exception) {
                                    result[i].Free();
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception) {
                if (result != null) {
                    result.Clear();
                }
            }
            // An empty copy is freed and null returned, so callers never receive an empty
            // collection.
            if (result != null && (result.Count == 0)) {
                result.Free();
                result = null;
            }
            return result;
        }
        /// <summary>
        /// Fetches forward until the window is full or the cursor runs out, and returns how many
        /// records were added.
        /// </summary>
        protected internal virtual int GetNextRecords() {
            int result = 0;
            while ((FRecordCount < FBufferCount && GetNextRecord())) result++;
            return result;
        }
        /// <summary>
        /// Fetches the record after the last buffered one into the spare buffer at FRecordCount.
        /// The cursor is first set to the last buffered row, so the fetch continues from there. A
        /// window that is already full drops its first record. A failed fetch marks the cursor
        /// position as unknown.
        /// </summary>
        protected internal virtual bool GetNextRecord() {
            bool result = default(bool);
            TGetMode GetMode = TGetMode.gmNext;
            if ((FRecordCount) > 0) {
                SetCurrentRecord(FRecordCount - 1);
                // During an insert, when the active new row is the last one and is flagged
                // bfCurrent, the cursor already stands on the record to read, so it is re-read
                // with gmCurrent instead of advancing.
                if (State == TDataSetState.dsInsert && FCurrentRecord == FActiveRecord && GetBookmarkFlag(ActiveBuffer()) == TBookmarkFlag.bfCurrent) {
                    GetMode = TGetMode.gmCurrent;
                }
            }
            else
                if (DataSetField != null && DataSetField.DataSet.State != TDataSetState.dsInsert) {
                    DataSetField.DataSet.UpdateCursorPos();
                }
            result = GetRecord(( GetBuffer(FRecordCount)), GetMode, true) == TGetResult.grOK;
            if ((result)) {
                if ((FRecordCount) == 0) {
                    ActivateBuffers();
                }
                else
                    if ((FRecordCount) < FBufferCount) {
                        FRecordCount ++;
                    }
                    else
                        MoveBuffer(0, FRecordCount);
                FCurrentRecord = FRecordCount - 1;
                result = true;
            }
            else
                CursorPosChanged();
            return result;
        }
        /// <summary>
        /// Fetches backward until the window is full or the start is reached; unidirectional
        /// datasets never fetch backward and return 0.
        /// </summary>
        protected internal virtual int GetPriorRecords() {
            int result = 0;
            if ((IsUniDirectional == false)) {
                while ((FRecordCount < FBufferCount && GetPriorRecord())) result++;
            }
            return result;
        }
        /// <summary>
        /// Fetches the record before the first buffered one into the spare buffer and rotates it to
        /// slot 0, shifting the others up. If there was room, FRecordCount and FActiveRecord both
        /// grow, so the active index still points at the same record. In a full window the last
        /// record falls into the spare slot.
        /// </summary>
        protected internal virtual bool GetPriorRecord() {
            bool result = default(bool);
            CheckBiDirectional();
            if ((FRecordCount) > 0) {
                SetCurrentRecord(0);
            }
            result = GetRecord(( GetBuffer(FRecordCount)), TGetMode.gmPrior, true) == TGetResult.grOK;
            if ((result)) {
                if ((FRecordCount) == 0) {
                    ActivateBuffers();
                }
                else {
                    MoveBuffer(FRecordCount, 0);
                    if (FRecordCount < FBufferCount) {
                        FRecordCount ++;
                        FActiveRecord ++;
                    }
                }
                FCurrentRecord = 0;
                result = true;
            }
            else
                CursorPosChanged();
            return result;
        }
        /// <summary>
        /// -1 means the record count or position is unknown; descendants that can tell override
        /// these.
        /// </summary>
        protected internal virtual int GetRecordCount() {
            return (-1);
        }
        protected internal virtual int GetRecNo() {
            return (-1);
        }
        /// <summary>
        /// When the cursor is already open, or the designer is saving the active state, the
        /// definitions are read directly. Otherwise the cursor is opened in info mode, which only
        /// loads definitions, and it is closed again even if that fails.
        /// </summary>
        protected internal virtual void InitFieldDefs() {
            if ((IsCursorOpen()) || (FDesigner != null && FDesigner.FSaveActive)) {
                InternalInitFieldDefs();
            }
            else {
                try {
                    OpenCursor((true));
                }
                finally {
                    CloseCursor();
                }
            }
        }
        /// <summary>
        /// Builds field definitions from persistent fields, and only when none exist. The internal
        /// update counter and the BeginUpdate/EndUpdate pair are both unwound in finally, even if
        /// AddFieldDefs fails.
        /// </summary>
        protected internal void InitFieldDefsFromFields() {
            if ((FieldDefs.Count == 0)) {
                FieldDefs.FInternalUpdateCount ++;
                FieldDefs.BeginUpdate();
                try {
                    AddFieldDefs(FFields, FieldDefs);
                }
                finally {
                    FieldDefs.EndUpdate();
                    FieldDefs.FInternalUpdateCount --;
                }
            }
        }
        /// <summary>
        /// Prepares a blank record: the descendant initializes it, the calculated area is cleared,
        /// and the buffer is flagged bfInserted. Insert and Append may then override that flag.
        /// </summary>
        protected internal virtual void InitRecord(System.IntPtr Buffer) {
            InternalInitRecord(Buffer);
            ClearCalcFields(Buffer);
            SetBookmarkFlag(Buffer, TBookmarkFlag.bfInserted);
        }
        protected internal virtual void InternalCancel() {
        }
        protected internal virtual void InternalEdit() {
        }
        protected internal virtual void InternalInsert() {
        }
        protected internal virtual void InternalRefresh() {
        }
        /// <summary>
        /// Applies the Active value remembered while streaming. In the designer, an open failure is
        /// handed to InternalHandleException so the form still loads; at run time the exception
        /// propagates.
        /// </summary>
        protected internal virtual void Loaded() {
            TComponentHelper.Loaded(this);
            try {
                if ((FStreamedActive)) {
                    Active = true;
                }
            }
            catch (System.Exception) {
                if (((int)(TComponentHelper.get_ComponentState(this)) & (int)TComponentState.csDesigning) != 0) {
                    InternalHandleException();
                }
                else {
                    throw;
                }
            }
        }
        void Elrevia.Vcl.__n9de0807717f490d4afbefe37.Loaded() {
            this.Loaded();
        }
        /// <summary>
        /// Info mode only loads field definitions. A normal open runs DoInternalOpen, except in
        /// dsOpening, where the dataset is waiting on its parent and OpenCursorComplete does the
        /// work later.
        /// </summary>
        protected internal virtual void OpenCursor([DefaultParameterValueAttribute(false)] bool InfoQuery) {
            if ((InfoQuery)) {
                InternalInitFieldDefs();
            }
            else
                if (FState != TDataSetState.dsOpening) {
                    DoInternalOpen();
                }
        }
        /// <summary>
        /// Finishes an open either way: if the internal open completed, the dataset enters dsBrowse
        /// and fires AfterOpen. Otherwise it returns to dsInactive and closes the cursor, and any
        /// exception from DoInternalOpen still propagates after that cleanup.
        /// </summary>
        protected internal virtual void OpenCursorComplete() {
            try {
                if ((FState == TDataSetState.dsOpening)) {
                    DoInternalOpen();
                }
            }
            finally {
                if ((FInternalOpenComplete)) {
                    SetState(TDataSetState.dsBrowse);
                    DoAfterOpen();
                }
                else {
                    SetState(TDataSetState.dsInactive);
                    CloseCursor();
                }
            }
        }
        /// <summary>
        /// While the parent opens, this dataset sits in dsOpening, so its own OpenCursor skips
        /// DoInternalOpen if the parent's open reaches it. The state is reset to dsInactive in
        /// finally. Afterwards the parent's cursor is aligned with its active record, unless the
        /// parent is inserting.
        /// </summary>
        protected internal void OpenParentDataSet(TDataSet ParentDataSet) {
            if ((ParentDataSet.IsCursorOpen() == false)) {
                FState = TDataSetState.dsOpening;
                try {
                    ParentDataSet.Open();
                }
                finally {
                    FState = TDataSetState.dsInactive;
                }
            }
            if ((ParentDataSet.State != TDataSetState.dsInsert)) {
                ParentDataSet.UpdateCursorPos();
            }
        }
        protected internal virtual void RefreshInternalCalcFields(System.IntPtr Buffer) {
            {
                int stop30 = (FieldCount - 1);
                for (int I = 0; I <= stop30; I ++) {
                    TField Field = Fields[I];
                    if ((Field.FieldKind == TFieldKind.fkInternalCalc)) {
                        // Assigning a value to itself re-runs the field's setter, which recomputes
                        // the internal calculated value from the current stored fields.
                        Field.Value = Field.Value;
                    }
                }
            }
        }
        /// <summary>
        /// Counterpart of SetTempState: restores the saved state, undoes its FDisableCount
        /// increment and clears FModified, without a deUpdateState event. Every SetTempState needs
        /// exactly one matching call.
        /// </summary>
        protected internal void RestoreState([In] TDataSetState Value) {
            FState = Value;
            FDisableCount --;
            FModified = false;
        }
        /// <summary>
        /// The base class treats a block-read step as an ordinary move to the next record;
        /// descendants may override it to read blocks.
        /// </summary>
        protected internal virtual void BlockReadNext() {
            MoveBy(1);
        }
        /// <summary>
        /// During streaming the requested value is only remembered for Loaded. Opening fires
        /// BeforeOpen, opens the cursor, and completes the open unless the dataset was left in
        /// dsOpening. Closing enters dsInactive before CloseCursor, so links hear the state change
        /// first. The close events are skipped while the component is being destroyed.
        /// </summary>
        protected internal virtual void SetActive(bool Value) {
            if (((int)(TComponentHelper.get_ComponentState(this)) & (int)TComponentState.csReading) != 0) {
                FStreamedActive = Value;
            }
            else
                if (Active != Value) {
                    if ((Value)) {
                        DoBeforeOpen();
                        try {
                            OpenCursor((false));
                        }
                        finally {
                            if ((State != TDataSetState.dsOpening)) OpenCursorComplete();
                        }
                    }
                    else {
                        if (((int)(TComponentHelper.get_ComponentState(this)) & (int)TComponentState.csDestroying) == 0) {
                            DoBeforeClose();
                        }
                        SetState(TDataSetState.dsInactive);
                        CloseCursor();
                        if (((int)(TComponentHelper.get_ComponentState(this)) & (int)TComponentState.csDestroying) == 0) {
                            DoAfterClose();
                        }
                    }
                }
        }
        /// <summary>
        /// Marshals the string back into unmanaged ANSI memory for GotoBookmark. If the allocation
        /// throws, p stays IntPtr.Zero, and Marshal.FreeHGlobal ignores that value.
        /// </summary>
        protected internal virtual void SetBookmarkStr([In] string Value) {
            System.IntPtr p = default(System.IntPtr);
            try {
                p = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(Value);
                GotoBookmark(p);
            }
            finally {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(p);
            }
        }
        /// <summary>
        /// A positive size requires an active dataset and switches to dsBlockRead. Zero or a
        /// negative size leaves block read if it was on. The value is stored after the state
        /// change, so CloseCursor's reset to 0 also returns the dataset to browse.
        /// </summary>
        protected internal virtual void SetBlockReadSize(int Value) {
            if ((Value) > 0) {
                CheckActive();
                SetState(TDataSetState.dsBlockRead);
            }
            else
                if ((State == TDataSetState.dsBlockRead)) {
                    SetState(TDataSetState.dsBrowse);
                }
            FBlockReadSize = Value;
        }
        /// <summary>
        /// Resizes the buffer pointer array to Value entries, reusing existing buffers in order.
        /// Shrinking keeps the first Value and passes the rest to FreeRecordBuffer, so 11 to 5
        /// keeps indexes 0 to 4 and frees 5 to 10. Growing allocates only the new tail. Zero or a
        /// negative Value leaves a null array.
        /// </summary>
        protected internal virtual void SetBufListSize(int Value) {
            int vOldSize = (FBuffers != null ? FBuffers.Length : 0);
            if (((vOldSize) != (Value))) {
                System.IntPtr[] NewBuffers = default(System.IntPtr[]);
                if ((Value) <= 0) {
                    Value = 0;
                    NewBuffers = null;
                }
                if (((vOldSize) > (Value))) {
                    if ((Value) != 0) {
                        NewBuffers = new System.IntPtr[Value];
                        System.Array.Copy(FBuffers, NewBuffers, Value);
                    }
                    {
                        int stop31 = (Value);
                        for (int I = stop31; I <= vOldSize - 1; I ++) {
                            FreeRecordBuffer(ref (FBuffers[I]));
                        }
                    }
                }
                else {
                    NewBuffers = new System.IntPtr[Value];
                    if ((vOldSize) != 0) {
                        System.Array.Copy(FBuffers, NewBuffers, vOldSize);
                    }
                    int I = vOldSize;
                    // If an allocation fails, the buffers allocated in this call are released and
                    // the exception rethrown before FBuffers is replaced, so the old array stays
                    // in use.
                    try {
                        while (I < Value) {
                            NewBuffers[I] = AllocRecordBuffer();
                            I ++;
                        }
                    }
                    catch (System.Exception) {
                        while (I > vOldSize) {
                            FreeRecordBuffer(ref (NewBuffers[I]));
                            I --;
                        }
                        throw;
                    }
                }
                FBuffers = NewBuffers;
            }
        }
        /// <summary>
        /// The designer reorders children this way; components that are not this dataset's fields
        /// are ignored.
        /// </summary>
        protected internal virtual void SetChildOrder(System.ComponentModel.Component Component, int Order) {
            TField F = (TField)(Component);
            if ((FFields.IndexOf(F) >= 0)) {
                F.Index = Order;
            }
        }
        void Elrevia.Vcl.__n9de0807717f490d4afbefe37.SetChildOrder(System.ComponentModel.Component Component, int Order) {
            this.SetChildOrder(Component, Order);
        }
        /// <summary>
        /// Moves the underlying cursor to the record held in buffer Index, using that buffer's
        /// flag: current or inserted rows go through InternalSetToRecord, a BOF marker through
        /// InternalFirst, and an EOF marker through InternalLast. Nested datasets always redo this,
        /// because their parent may have moved since FCurrentRecord was last set.
        /// </summary>
        protected internal virtual void SetCurrentRecord(int Index) {
            if (FCurrentRecord != Index || DataSetField != null) {
                // A nested dataset's rows depend on the parent's current record, so the parent
                // cursor is aligned first unless the parent is inserting.
                if (DataSetField != null && DataSetField.DataSet.State != TDataSetState.dsInsert) {
                    DataSetField.DataSet.UpdateCursorPos();
                }
                if (IsUniDirectional == false && IsManaged == false) {
                    System.IntPtr P = FBuffers[Index];
                    switch (GetBookmarkFlag(P)) {
                        case TBookmarkFlag.bfCurrent: 
                        case TBookmarkFlag.bfInserted: {
                            InternalSetToRecord(P);
                            break;
                        }
                        case TBookmarkFlag.bfBOF: {
                            InternalFirst();
                            break;
                        }
                        case TBookmarkFlag.bfEOF: {
                            InternalLast();
                            break;
                        }
                    }
                }
                FCurrentRecord = Index;
            }
        }
        /// <summary>
        /// Attaches this dataset as the nested dataset of Value. A field owned by this dataset, or
        /// by a dataset whose data source points back here, would make a cycle and is reported as
        /// SCircularDataLink. This dataset's class must also inherit from the parent's
        /// FNestedDatasetClass. The dataset closes, detaches from any previous field, attaches, and
        /// reopens when the new parent is active.
        /// </summary>
        protected internal virtual void SetDataSetField([In] TDataSetField Value) {
            if ((System.Object.Equals(Value, FDataSetField) == false)) {
                if ((Value != null)) {
                    if ((System.Object.Equals(Value.DataSet, this) || (Value.DataSet.GetDataSource() != null && System.Object.Equals(Value.DataSet.GetDataSource().DataSet, this)))) {
                        Db.DatabaseError(DBConsts.SCircularDataLink, this);
                    }
                }
                if ((Value != null) && InheritsFrom(((object)ClassType()) as TDataSet.ae, Value.DataSet.FNestedDatasetClass) == false) {
                    Db.DatabaseErrorFmt(DBConsts.SNestedDataSetClass, new object[]{ClassName(Value.DataSet.FNestedDatasetClass)}, this);
                }
                if ((Active)) {
                    Close();
                }
                if ((FDataSetField != null)) {
                    FDataSetField.AssignNestedDataSet(null);
                }
                FDataSetField = Value;
                if ((Value != null)) {
                    Value.AssignNestedDataSet(this);
                    if ((Value.DataSet.Active)) {
                        Open();
                    }
                }
            }
        }
        protected internal void SetDefaultFields([In] bool Value) {
            FDefaultFields = Value;
        }
        protected internal virtual void SetFiltered(bool Value) {
            // EnableBuffers is always true, so the unidirectional check runs only when filtering
            // is switched on; turning it off is allowed on any dataset.
            bool EnableBuffers = true;
            if ((Value == EnableBuffers)) {
                CheckBiDirectional();
            }
            FFiltered = Value;
        }
        /// <summary>
        /// Filter options, filter text and the filter-record handler all need a bidirectional
        /// dataset, so each setter runs CheckBiDirectional before storing.
        /// </summary>
        protected internal virtual void SetFilterOptions(TFilterOptions Value) {
            CheckBiDirectional();
            FFilterOptions = Value;
        }
        protected internal virtual void SetFilterText([In] string Value) {
            CheckBiDirectional();
            FFilterText = Value;
        }
        protected internal void SetFound([In] bool Value) {
            FFound = Value;
        }
        protected internal void SetModified(bool Value) {
            FModified = Value;
        }
        /// <summary>
        /// Applies the new name, and in the designer also renames the dataset's fields and
        /// aggregate fields whose names begin with the old dataset name. Example: renaming Orders
        /// to Sales turns a field named OrdersID into SalesID. The work is skipped when the name
        /// did not change by ordinal comparison.
        /// </summary>
        protected internal virtual void SetName([In] [TComponentName]  string Value) {
            var vLocalFI = new i();
            vLocalFI.Value = Value;
            vLocalFI.OldName = Name;
            TComponentHelper.SetName(this, vLocalFI.Value);
            if ((((int)(TComponentHelper.get_ComponentState(this)) & (int)TComponentState.csDesigning) != 0)) {
                if ((System.String.Compare(Name, vLocalFI.OldName, System.StringComparison.Ordinal)) != 0) {
                    RenameFields(ref vLocalFI, this, Fields);
                    RenameFields(ref vLocalFI, this, AggFields);
                }
            }
        }
        void Elrevia.Vcl.__n9de0807717f490d4afbefe37.SetName(string Value) {
            this.SetName(Value);
        }
        protected internal void SetObjectView([In] bool Value) {
            CheckInactive();
            FObjectView = Value;
        }
        protected internal virtual void SetOnFilterRecord([In] TFilterRecordEvent Value) {
            CheckBiDirectional();
            FOnFilterRecord = Value;
        }
        protected internal virtual void SetRecNo(int Value) {
        }
        /// <summary>
        /// Ignores a state that is already current. A real change clears FModified and broadcasts
        /// deUpdateState, which DataEvent converts while controls are disabled.
        /// </summary>
        protected internal void SetState(TDataSetState Value) {
            if ((FState != Value)) {
                FState = Value;
                FModified = false;
                DataEvent(TDataEvent.deUpdateState, null);
            }
        }
        /// <summary>
        /// Writes a stored field while State temporarily reports the requested state, restoring it
        /// in finally. Other field kinds are ignored.
        /// </summary>
        protected internal virtual void SetStateFieldValue(TDataSetState State, TField Field, [In] [Variant]  object Value) {
            if (Field.FieldKind == TFieldKind.fkData) {
                TDataSetState SaveState = FState;
                FState = State;
                try {
                    Field.AsVariant = Value;
                }
                finally {
                    FState = SaveState;
                }
            }
        }
        /// <summary>
        /// Switches state without notifying anyone and returns the previous state. Raising
        /// FDisableCount makes ControlsDisabled true, so DataEvent passes nothing to sources until
        /// RestoreState is called with the returned value.
        /// </summary>
        protected internal TDataSetState SetTempState([In] TDataSetState Value) {
            TDataSetState result = FState;
            FState = Value;
            FDisableCount ++;
            FModified = false;
            return result;
        }
        protected internal void SetUniDirectional([In] bool Value) {
            FIsUniDirectional = Value;
        }
        protected internal void SetIsManaged([In] bool Value) {
            FIsManaged = Value;
        }
        /// <summary>
        /// Returns the spare buffer one past the last used row; it stays free because the list
        /// always holds one buffer more than the window.
        /// </summary>
        protected internal System.IntPtr TempBuffer() {
            int vTmp = FRecordCount;
            return FBuffers[vTmp];
        }
        /// <summary>
        /// Rebuilds the chain of every data link across all sources through FNext, and sets the
        /// window to the largest buffer count any link requests, never below 1. Sources and links
        /// are walked from last to first and each link is prepended, so the chain ends up in
        /// forward order. Example: links asking for 1, 5 and 3 give 5 buffers.
        /// </summary>
        protected internal void UpdateBufferCount() {
            if ((IsCursorOpen())) {
                int BufferCount = 1;
                FFirstDataLink = null;
                {
                    int i = (FDataSources.Count - 1);
                    if (i >= 0) {
                        do  {
                            TDataSource DS = FDataSources.get_Items(i) as TDataSource;
                            {
                                int j = (DS.FDataLinks.Count - 1);
                                if (j >= 0) {
                                    do  {
                                        TDataLink DL = (TDataLink)(DS.FDataLinks.get_Items(j));
                                        DL.FNext = FFirstDataLink;
                                        FFirstDataLink = DL;
                                        if ((DL.FBufferCount) > BufferCount) BufferCount = DL.FBufferCount;
                                    }
                                    while (--j != -1);
                                }
                            }
                        }
                        while (--i != -1);
                    }
                }
                SetBufferCount(BufferCount);
            }
        }
        protected internal virtual void UpdateIndexDefs() {
        }
        protected internal int ActiveRecord {
            get {
                return FActiveRecord;
            }
        }
        protected internal int CurrentRecord {
            get {
                return FCurrentRecord;
            }
        }
        protected internal int BlobFieldCount {
            get {
                return FBlobFieldCount;
            }
        }
        protected internal int BookmarkSize {
            get {
                return FBookmarkSize;
            }
            set {
                FBookmarkSize = value;
            }
        }
        /// <summary>
        /// Exposes buffer pointers by window index through GetBuffer, so an index past the end
        /// yields IntPtr.Zero instead of throwing.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Buffers")]
        protected internal System.IntPtr this[int Index] {
            get {
                return GetBuffer(Index);
            }
        }
        protected internal int BufferCount {
            get {
                return FBufferCount;
            }
        }
        protected internal System.IntPtr CalcBuffer {
            get {
                return FCalcBuffer;
            }
        }
        protected internal int CalcFieldsSize {
            get {
                return FCalcFieldsSize;
            }
        }
        protected internal TCheckConstraints Constraints {
            get {
                return FConstraints;
            }
            set {
                SetConstraints(value);
            }
        }
        /// <summary>
        /// Added to a definition's index in FieldDefList to form field numbers. The constructor
        /// sets 1, so the first definition becomes field number 1.
        /// </summary>
        protected internal int FieldNoOfs {
            get {
                return FFieldNoOfs;
            }
            set {
                FFieldNoOfs = value;
            }
        }
        protected internal bool InternalCalcFields {
            get {
                return FInternalCalcFields;
            }
        }
        protected internal TObjectList NestedDataSets {
            get {
                return GetNestedDataSets();
            }
        }
        protected internal TDataSet.ae NestedDataSetClass {
            get {
                return FNestedDatasetClass;
            }
            set {
                FNestedDatasetClass = value;
            }
        }
        protected internal object Reserved {
            get {
                return FReserved;
            }
            set {
                FReserved = value;
            }
        }
        /// <summary>
        /// Record-buffer and bookmark hooks with empty base behaviour: no buffer is allocated
        /// (IntPtr.Zero), nothing is freed, and every buffer reports bfCurrent. Descendants that
        /// keep real records override them together.
        /// </summary>
        protected internal virtual System.IntPtr AllocRecordBuffer() {
            return System.IntPtr.Zero;
        }
        protected internal virtual void FreeRecordBuffer(ref System.IntPtr Buffer) {
        }
        protected internal virtual void GetBookmarkData(System.IntPtr Buffer, ref System.IntPtr Bookmark) {
        }
        protected internal virtual TBookmarkFlag GetBookmarkFlag(System.IntPtr Buffer) {
            return TBookmarkFlag.bfCurrent;
        }
        protected internal virtual ushort GetRecordSize() {
            return (0);
        }
        protected internal virtual void InternalAddRecord(System.IntPtr Buffer, bool Append) {
        }
        protected internal virtual void InternalDelete() {
        }
        protected internal virtual void InternalFirst() {
        }
        protected internal virtual void InternalGotoBookmark([In] System.IntPtr Bookmark) {
        }
        protected internal virtual void InternalHandleException() {
            if (Classes.ApplicationHandleException != null) {
                Classes.ApplicationHandleException.Invoke(this);
            }
        }
        protected internal virtual void InternalInitRecord(System.IntPtr Buffer) {
        }
        protected internal virtual void InternalLast() {
        }
        /// <summary>
        /// The base post only validates required fields; Post runs this through CheckOperation, so
        /// OnPostError can retry it.
        /// </summary>
        protected internal virtual void InternalPost() {
            CheckRequiredFields();
        }
        protected internal virtual void InternalSetToRecord(System.IntPtr Buffer) {
        }
        protected internal virtual void SetBookmarkFlag(System.IntPtr Buffer, TBookmarkFlag Value) {
        }
        protected internal virtual void SetBookmarkData(System.IntPtr Buffer, [In] System.IntPtr Bookmark) {
        }
        /// <summary>
        /// Marshals the bookmark string into temporary ANSI memory for SetBookmarkData, which
        /// Insert uses to tag a new row with its neighbour's bookmark. The memory is freed even if
        /// the call throws.
        /// </summary>
        protected internal virtual void SetBookmarkStrData(System.IntPtr Buffer, [In] string BookmarkStr) {
            System.IntPtr p = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(BookmarkStr);
            try {
                SetBookmarkData(Buffer, p);
            }
            finally {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(p);
            }
        }
        protected internal virtual void SetFieldData(TField Field, System.IntPtr Buffer) {
        }
        /// <summary>
        /// Writes directly when the caller already has native bytes or the field has no data size.
        /// Otherwise the value is converted into a temporary block of DataSize bytes with
        /// DataConvert (ToNative true), written from there, and the block is freed in finally.
        /// </summary>
        protected internal virtual void SetFieldData(TField Field, System.IntPtr Buffer, bool NativeFormat) {
            if (Field.DataSize == 0 || NativeFormat) {
                SetFieldData(Field, Buffer);
            }
            else {
                System.IntPtr P = System.Runtime.InteropServices.Marshal.AllocHGlobal(Field.DataSize);
                try {
                    DataConvert(Field, Buffer, P, true);
                    SetFieldData(Field, P);
                }
                finally {
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(P);
                }
            }
        }
        protected internal virtual void SetFieldData(TField Field, [Variant]  object Buffer) {
        }
        /// <summary>
        /// Same routing for variant values: non-native input goes through the variant DataConvert,
        /// which in the base class returns the value unchanged.
        /// </summary>
        protected internal virtual void SetFieldData(TField Field, [Variant]  object Buffer, bool NativeFormat) {
            if (Field.DataSize == 0 || NativeFormat) {
                SetFieldData(Field, Buffer);
            }
            else {
                object p = default(object);
                DataConvert(Field, Buffer, out(p), true);
                SetFieldData(Field, p);
            }
        }
        /// <summary>
        /// Class factories for the collections the constructor creates; overriding one makes a
        /// descendant build its own collection type. Aggregate fields reuse the fields class unless
        /// overridden.
        /// </summary>
        protected internal virtual TFieldDefs.aj GetFieldDefsClass() {
            return (Db.DefaultFieldDefsClass);
        }
        protected internal virtual TFieldDefList.aq GetFieldDefListClass() {
            return (Db.DefaultFieldDefListClass);
        }
        protected internal virtual TFields.af GetFieldsClass() {
            return (Db.DefaultFieldsClass);
        }
        protected internal virtual TFieldList.at GetFieldListClass() {
            return (Db.DefaultFieldListClass);
        }
        protected internal virtual TCheckConstraints.ax GetCheckConstraintsClass() {
            return (Db.DefaultCheckConstraintsClass);
        }
        protected internal virtual TFields.af GetAggFieldsClass() {
            return (GetFieldsClass());
        }
        protected internal virtual TIndexDefs.bf GetIndexDefsClass() {
            return (Db.DefaultIndexDefsClass);
        }
        protected internal virtual TParams.az GetParamsClass() {
            return (Db.DefaultParamsClass);
        }
        /// <summary>
        /// Builds the collections through the overridable class factories, so descendant overrides
        /// take effect at construction. The nested dataset class defaults to this dataset's own
        /// class, the aggregate collection accepts only fkAggregate fields, field numbers start at
        /// 1, and ClearBuffers leaves an empty window with an unknown cursor position.
        /// </summary>
        public TDataSet(System.ComponentModel.Component AOwner) {
            TComponentHelper.Create(this, AOwner);
            FIsUniDirectional = false;
            FIsManaged = false;
            FFieldDefs = GetFieldDefsClass().__n44d8890f883820620ec58307((this)) as TFieldDefs;
            FFieldDefList = GetFieldDefListClass().__n44d8890f883820620ec58307(this) as TFieldDefList;
            FFields = GetFieldsClass().__n44d8890f883820620ec58307(this) as TFields;
            FFieldList = GetFieldListClass().__n44d8890f883820620ec58307(this) as TFieldList;
            FDataSources = new TObjectList(false);
            FAutoCalcFields = true;
            FConstraints = GetCheckConstraintsClass().__n44d8890f883820620ec58307((this)) as TCheckConstraints;
            FNestedDatasetClass = ((object)(ClassType())) as TDataSet.ae;
            FAggFields = GetAggFieldsClass().__n44d8890f883820620ec58307(this) as TFields;
            FAggFields.ValidFieldKinds = TFieldKinds.fkAggregate;
            FFieldNoOfs = 1;
            ClearBuffers();
            Db.RPR();
        }
        [Elrevia.Delphi.TIdentifierAttribute("Destroy")]
        public virtual void Dispose() {
            if ((Disposed_ == false)) {
                Destroying();
                Close();
                SetDataSetField(null);
                {
                    // FreeAndNil takes an object by reference, so each field is copied to a local,
                    // freed and nulled there, then written back.
                    object vDesigner = FDesigner;
                    SysUtils.FreeAndNil(ref vDesigner);
                    FDesigner = vDesigner as TDataSetDesigner;
                }
                if ((FDataSources != null)) {
                    while (FDataSources.Count > 0) {
                        RemoveDataSource((TDataSource)(FDataSources.Last()));
                    }
                }
                {
                    object vDataSources = FDataSources;
                    SysUtils.FreeAndNil(ref vDataSources);
                    FDataSources = vDataSources as TObjectList;
                }
                {
                    object vFields = FFields;
                    SysUtils.FreeAndNil(ref vFields);
                    FFields = vFields as TFields;
                }
                {
                    object vAggFields = FAggFields;
                    SysUtils.FreeAndNil(ref vAggFields);
                    FAggFields = vAggFields as TFields;
                }
                {
                    object vFieldList = FFieldList;
                    SysUtils.FreeAndNil(ref vFieldList);
                    FFieldList = vFieldList as TFieldList;
                }
                {
                    object vFieldDefList = FFieldDefList;
                    SysUtils.FreeAndNil(ref vFieldDefList);
                    FFieldDefList = vFieldDefList as TFieldDefList;
                }
                {
                    object vFieldDefs = FFieldDefs;
                    SysUtils.FreeAndNil(ref vFieldDefs);
                    FFieldDefs = vFieldDefs as TFieldDefs;
                }
                {
                    object vConstraints = FConstraints;
                    SysUtils.FreeAndNil(ref vConstraints);
                    FConstraints = vConstraints as TCheckConstraints;
                }
                {
                    object vNestedDataSets = FNestedDataSets;
                    SysUtils.FreeAndNil(ref vNestedDataSets);
                    FNestedDataSets = vNestedDataSets as TObjectList;
                }
                base.Dispose();
                Disposed_ = true;
            }
        }
        /// <summary>
        /// Returns the buffer of the active row, or IntPtr.Zero before any buffers exist.
        /// </summary>
        public System.IntPtr ActiveBuffer() {
            if ((FBuffers != null))
                return FBuffers[FActiveRecord];
            else
                return System.IntPtr.Zero;
        }
        /// <summary>
        /// Starts a new record at the end of the data. The window is cleared and buffer 0 becomes
        /// the new row, flagged bfEOF, so positioning on it runs InternalLast. GetPriorRecords then
        /// fills earlier records in front of it. Each prior fetch shifts the new row and
        /// FActiveRecord down together, so it ends as the active bottom row.
        /// </summary>
        public void Append() {
            BeginInsertAppend();
            ClearBuffers();
            System.IntPtr vBuffer = System.IntPtr.Zero;
            if (IsManaged == false) vBuffer = FBuffers[0];
            InitRecord(vBuffer);
            SetBookmarkFlag(vBuffer, TBookmarkFlag.bfEOF);
            FRecordCount = 1;
            FBOF = false;
            GetPriorRecords();
            InternalInsert();
            EndInsertAppend();
        }
        /// <summary>
        /// Appends a whole record from positional values in one step, through AddRecord.
        /// </summary>
        public void AppendRecord([In] params object[] Values) {
            AddRecord(Values, (true));
        }
        public virtual bool BookmarkValid([In] System.IntPtr Bookmark) {
            return false;
        }
        /// <summary>
        /// Only edit and insert states are affected. Active nested datasets are cancelled first and
        /// pending control edits flushed. Cancelling an insert removes a row, so it also fires
        /// BeforeScroll and AfterScroll. The cursor is aligned before InternalCancel, and the
        /// window is re-read afterwards.
        /// </summary>
        public virtual void Cancel() {
            TDataSetState vState = State;
            switch (vState) {
                case TDataSetState.dsEdit: 
                case TDataSetState.dsInsert: {
                    CancelNestedDataSets(this);
                    DataEvent(TDataEvent.deCheckBrowseMode, null);
                    DoBeforeCancel();
                    bool vInserting = (State == TDataSetState.dsInsert);
                    if ((vInserting)) {
                        DoBeforeScroll();
                    }
                    UpdateCursorPos();
                    InternalCancel();
                    FreeFieldBuffers();
                    SetState(TDataSetState.dsBrowse);
                    Resync(default(TResyncMode));
                    DoAfterCancel();
                    if ((vInserting)) {
                        DoAfterScroll();
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// Brings the dataset back to browse mode, and an inactive dataset is reported through
        /// CheckActive. Edit and insert states are flushed from controls, then posted when modified
        /// and cancelled when not, so an untouched new row disappears. dsSetKey is always posted.
        /// </summary>
        public void CheckBrowseMode() {
            CheckActive();
            DataEvent(TDataEvent.deCheckBrowseMode, null);
            switch (State) {
                case TDataSetState.dsEdit: 
                case TDataSetState.dsInsert: {
                    UpdateRecord();
                    if ((Modified)) {
                        Post();
                    }
                    else {
                        Cancel();
                    }
                    break;
                }
                case TDataSetState.dsSetKey: {
                    Post();
                    break;
                }
            }
        }
        /// <summary>
        /// Allowed only in edit, insert or set-key state. It frees field buffers and lets the
        /// descendant re-initialize the active record. Calculated fields are recomputed except in
        /// dsSetKey, and controls are told the record changed.
        /// </summary>
        public void ClearFields() {
            TDataSetState vState = State;
            if (vState != TDataSetState.dsEdit && vState != TDataSetState.dsInsert && vState != TDataSetState.dsSetKey) {
                Db.DatabaseError(DBConsts.SNotEditing, this);
            }
            DataEvent(TDataEvent.deCheckBrowseMode, null);
            FreeFieldBuffers();
            InternalInitRecord(ActiveBuffer());
            if (State != TDataSetState.dsSetKey) {
                GetCalcFields(ActiveBuffer());
            }
            DataEvent(TDataEvent.deRecordChange, null);
        }
        public void Close() {
            Active = false;
        }
        public bool ControlsDisabled() {
            return FDisableCount != 0;
        }
        public virtual int CompareBookmarks([In] System.IntPtr Bookmark1, [In] System.IntPtr Bookmark2) {
            return 0;
        }
        /// <summary>
        /// Marshals both bookmark strings to ANSI memory and compares them with CompareBookmarks,
        /// which the base class answers with 0. BM2 is freed only when its allocation succeeded.
        /// </summary>
        public virtual int CompareBookmarkStr([In] string Item1, [In] string Item2) {
            int result;
            System.IntPtr BM1 = default(System.IntPtr);
            System.IntPtr BM2 = System.IntPtr.Zero;
            try {
                BM1 = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(Item1);
                BM2 = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(Item2);
                result = CompareBookmarks(BM1, BM2);
            }
            finally {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(BM1);
                if (BM2 != System.IntPtr.Zero) {
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(BM2);
                }
            }
            return result;
        }
        public virtual TStream CreateBlobStream(TField Field, TBlobStreamMode Mode) {
            return null;
        }
        /// <summary>
        /// Setting -1 makes the next SetCurrentRecord reposition the cursor, whatever index it is
        /// given.
        /// </summary>
        public void CursorPosChanged() {
            FCurrentRecord = -1;
        }
        /// <summary>
        /// Deleting while inserting or setting a key just cancels the unsaved row. An empty window
        /// is reported as SDataSetEmpty. InternalDelete runs under CheckOperation, so OnDeleteError
        /// can retry or abort, and the window is then re-read around the new position.
        /// </summary>
        public void Delete() {
            CheckActive();
            switch (State) {
                case TDataSetState.dsInsert: 
                case TDataSetState.dsSetKey: {
                    Cancel();
                    return;
                }
            }
            if ((FRecordCount == 0)) {
                Db.DatabaseError(DBConsts.SDataSetEmpty, this);
            }
            DataEvent(TDataEvent.deCheckBrowseMode, null);
            DoBeforeDelete();
            DoBeforeScroll();
            CheckOperation(new TDataOperation(InternalDelete), FOnDeleteError);
            FreeFieldBuffers();
            SetState(TDataSetState.dsBrowse);
            Resync(default(TResyncMode));
            DoAfterDelete();
            DoAfterScroll();
        }
        /// <summary>
        /// Calls nest; only the outermost call records the current state and sets deDataSetChange
        /// as the event to send when controls are enabled again.
        /// </summary>
        public void DisableControls() {
            if ((FDisableCount == 0)) {
                FDisableState = FState;
                FEnableEvent = TDataEvent.deDataSetChange;
            }
            FDisableCount ++;
        }
        /// <summary>
        /// No-op while already editing or inserting. An empty dataset turns an edit into an insert.
        /// Otherwise pending changes are settled, modification and parent state checked, and
        /// InternalEdit run under CheckOperation with OnEditError. Calculated fields are refreshed
        /// before the state switches to dsEdit.
        /// </summary>
        public void Edit() {
            switch (State) {
                case TDataSetState.dsEdit: 
                case TDataSetState.dsInsert: {
                    return;
                }
            }
            if ((FRecordCount == 0)) {
                Insert();
            }
            else {
                CheckBrowseMode();
                CheckCanModify();
                DoBeforeEdit();
                CheckParentState();
                CheckOperation(new TDataOperation(InternalEdit), FOnEditError);
                GetCalcFields(ActiveBuffer());
                SetState(TDataSetState.dsEdit);
                DataEvent(TDataEvent.deRecordChange, null);
                DoAfterEdit();
            }
        }
        /// <summary>
        /// Unmatched calls are ignored. When the outermost call is undone, a state that changed
        /// while disabled is broadcast first. The recorded event (deDataSetChange, or
        /// deLayoutChange if upgraded) follows only when the dataset was active both before and
        /// now.
        /// </summary>
        public void EnableControls() {
            if ((FDisableCount) != 0) {
                FDisableCount --;
                if ((FDisableCount == 0)) {
                    if ((FDisableState != FState)) {
                        DataEvent(TDataEvent.deUpdateState, null);
                    }
                    if ((FDisableState != TDataSetState.dsInactive) && FState != TDataSetState.dsInactive) {
                        DataEvent(FEnableEvent, 0);
                    }
                }
            }
        }
        /// <summary>
        /// Unlike FindField, a missing name is reported as SFieldNotFound instead of yielding null.
        /// </summary>
        public TField FieldByName([In] string FieldName) {
            TField result = FindField(FieldName);
            if ((result == null)) {
                Db.DatabaseErrorFmt(DBConsts.SFieldNotFound, new object[]{FieldName}, this);
            }
            return result;
        }
        /// <summary>
        /// Searches top-level fields first, then, in object view, the flattened field list that
        /// includes nested fields, and finally the aggregate fields. Null means no match anywhere.
        /// </summary>
        public TField FindField([In] string FieldName) {
            TField result = FFields.FindField(FieldName);
            if ((result == null) && ObjectView) {
                result = FieldList.Find(FieldName);
            }
            if ((result == null)) result = FAggFields.FindField(FieldName);
            return result;
        }
        public bool FindFirst() {
            return FindRecord((true), (true));
        }
        public bool FindLast() {
            return FindRecord((true), (false));
        }
        public bool FindNext() {
            return FindRecord((false), (true));
        }
        public bool FindPrior() {
            return FindRecord((false), (false));
        }
        /// <summary>
        /// Moves to the first record. A unidirectional dataset cannot move backward, so unless it
        /// is already at BOF it is closed and reopened, and the fetch calls are skipped. Otherwise
        /// the window is cleared and refilled from the start. BOF, the change event and AfterScroll
        /// happen in finally, even if fetching throws.
        /// </summary>
        public void First() {
            CheckBrowseMode();
            DoBeforeScroll();
            bool FirstDone = false;
            if ((IsUniDirectional)) {
                if ((Bof == false)) {
                    Active = false;
                    Active = true;
                }
                FirstDone = true;
            }
            else {
                ClearBuffers();
            }
            try {
                InternalFirst();
                if ((FirstDone == false)) {
                    GetNextRecord();
                    GetNextRecords();
                }
            }
            finally {
                FBOF = true;
                DataEvent(TDataEvent.deDataSetChange, 0);
                DoAfterScroll();
            }
        }
        /// <summary>
        /// Releases memory allocated by GetBookmark; callers own each bookmark and must free it
        /// here.
        /// </summary>
        public virtual void FreeBookmark(ref System.IntPtr Bookmark) {
            Db.NativeBuffers().FreeHGlobal((Bookmark));
        }
        /// <summary>
        /// Reports to the streaming system only the fields and aggregate fields owned by Root, data
        /// fields first.
        /// </summary>
        public virtual void GetChildren(TGetChildProc Proc, System.ComponentModel.Component Root) {
            {
                int stop32 = (FFields.Count - 1);
                for (int I = 0; I <= stop32; I ++) {
                    TField F = FFields[I];
                    if (System.Object.Equals(TComponentHelper.get_Owner(F), Root)) {
                        Proc.Invoke(F);
                    }
                }
            }
            {
                int stop33 = (FAggFields.Count - 1);
                for (int I = 0; I <= stop33; I ++) {
                    TField F = FAggFields[I];
                    if (System.Object.Equals(TComponentHelper.get_Owner(F), Root)) {
                        Proc.Invoke(F);
                    }
                }
            }
        }
        /// <summary>
        /// Returns a newly allocated bookmark of BookmarkSize bytes for the active record, or
        /// IntPtr.Zero when none is available. The caller frees it with FreeBookmark.
        /// </summary>
        public virtual System.IntPtr GetBookmark() {
            System.IntPtr result;
            if ((BookmarkAvailable())) {
                result = Db.NativeBuffers().AllocHGlobal((BookmarkSize));
                GetBookmarkData(ActiveBuffer(), ref(result));
            }
            else
                result = System.IntPtr.Zero;
            return result;
        }
        public virtual bool GetCurrentRecord(System.IntPtr Buffer) {
            return false;
        }
        /// <summary>
        /// Rebuilds List with the detail datasets of every TDetailDataLink on this dataset's
        /// sources. Nested datasets, those with a DataSetField, are excluded. Sources and links are
        /// walked from last to first.
        /// </summary>
        public virtual void GetDetailDataSets(TObjectList List) {
            List.Clear();
            {
                int i = (FDataSources.Count - 1);
                if (i >= 0) {
                    do  {
                        TDataSource DataSource = FDataSources.get_Items(i) as TDataSource;
                        {
                            int j = (DataSource.FDataLinks.Count - 1);
                            if (j >= 0) {
                                do  {
                                    TDetailDataLink vLink = (DataSource.FDataLinks).get_Items(j) as TDetailDataLink;
                                    if (vLink != null && vLink.DetailDataSet != null && vLink.DetailDataSet.DataSetField == null) {
                                        List.Add(vLink.DetailDataSet);
                                    }
                                }
                                while (--j != -1);
                            }
                        }
                    }
                    while (--i != -1);
                }
            }
        }
        public virtual void GetDetailLinkFields(TObjectList MasterFields, TObjectList DetailFields) {
        }
        /// <summary>
        /// Reads a blob field through a read stream into Buffer and returns its size. When Buffer
        /// is null or not longer than the blob, it is replaced by one a quarter larger, with old
        /// contents kept. Example: a 100-byte blob with an 80-byte buffer gives a new buffer of 125
        /// bytes. A size of 0 reads nothing. The stream is freed in all cases.
        /// </summary>
        public virtual int GetBlobFieldData(int FieldNo, ref byte[] Buffer) {
            int result = 0;
            TStream Stream = CreateBlobStream((TBlobField)(FieldByNumber(FieldNo)), TBlobStreamMode.bmRead);
            try {
                result = (int)(Stream.Size);
                if ((result) > 0) {
                    if ((((Buffer != null ? Buffer.Length : 0)) <= (result))) {
                        byte[] vNewBuffer = new byte[result + result / 4];
                        if (Buffer != null) {
                            System.Array.Copy(Buffer, vNewBuffer, System.Math.Min(Buffer.Length, vNewBuffer.Length));
                        }
                        Buffer = vNewBuffer;
                    }
                    Stream.Read(ref(Buffer), result);
                }
            }
            finally {
                Stream.Free();
            }
            return result;
        }
        public virtual bool GetFieldData(TField Field, System.IntPtr Buffer) {
            return false;
        }
        public virtual bool GetFieldData(int FieldNo, System.IntPtr Buffer) {
            return GetFieldData((FieldByNumber(FieldNo)), Buffer);
        }
        /// <summary>
        /// For non-native requests, the raw value is read into a temporary DataSize block and
        /// converted with DataConvert (ToNative false) into Buffer. Buffer is written only when the
        /// read succeeds, and the block is freed in finally.
        /// </summary>
        public virtual bool GetFieldData(TField Field, System.IntPtr Buffer, bool NativeFormat) {
            bool result;
            if (Field.DataSize == 0 || NativeFormat) {
                result = GetFieldData(Field, Buffer);
            }
            else {
                System.IntPtr B = System.Runtime.InteropServices.Marshal.AllocHGlobal(Field.DataSize);
                try {
                    result = GetFieldData(Field, B);
                    if ((result)) {
                        DataConvert(Field, B, Buffer, false);
                    }
                }
                finally {
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(B);
                }
            }
            return result;
        }
        public virtual bool GetFieldData(TField Field, [Variant, Out]  out object Buffer) {
            Buffer = null;
            return false;
        }
        public virtual bool GetFieldData(int FieldNo, [Variant, Out]  out object Buffer) {
            return GetFieldData((FieldByNumber(FieldNo)), out(Buffer));
        }
        /// <summary>
        /// Variant counterpart: when conversion is needed, DataConvert runs on whatever the read
        /// produced, whatever the result, and the result still reports whether the read succeeded.
        /// </summary>
        public virtual bool GetFieldData(TField Field, [Variant, Out]  out object Buffer, bool NativeFormat) {
            bool result;
            if (Field.DataSize == 0 || NativeFormat) {
                result = GetFieldData(Field, out(Buffer));
            }
            else {
                object B = default(object);
                result = GetFieldData(Field, out(B));
                DataConvert(Field, B, out(Buffer), false);
            }
            return result;
        }
        /// <summary>
        /// Parses a ';'-separated list with a 1-based position that Db.ExtractFieldName advances,
        /// resolving each name through FieldByName, so an unknown name is reported. A null List
        /// only validates; null or empty FieldNames does nothing.
        /// </summary>
        public void GetFieldList(TObjectList List, [In] string FieldNames) {
            int pos = 1;
            {
                int stop34 = (FieldNames != null ? FieldNames.Length : 0);
                while (pos <= stop34) {
                    TField Field = FieldByName((Db.ExtractFieldName(FieldNames, ref(pos))));
                    if ((List != null)) {
                        List.Add(Field);
                    }
                }
            }
        }
        /// <summary>
        /// With persistent fields present, their list is used. Otherwise the field definitions are
        /// refreshed and their flattened list is used.
        /// </summary>
        public virtual void GetFieldNames(TStrings List) {
            if ((FFields.Count > 0)) {
                List.Assign(FieldList);
            }
            else {
                FieldDefs.Update();
                List.Assign(FieldDefList);
            }
        }
        /// <summary>
        /// A zero bookmark is ignored. Otherwise pending edits are settled, the cursor moves, and
        /// Resync with rmExact and rmCenter re-reads the exact record, reporting SRecordNotFound if
        /// it is gone, and centers it in the window.
        /// </summary>
        public void GotoBookmark(System.IntPtr Bookmark) {
            if (Bookmark != System.IntPtr.Zero) {
                CheckBrowseMode();
                DoBeforeScroll();
                InternalGotoBookmark(Bookmark);
                Resync(TResyncMode.rmExact | TResyncMode.rmCenter);
                DoAfterScroll();
            }
        }
        /// <summary>
        /// Inserts a new row before the active one. The active record's bookmark is captured before
        /// the buffers move, because afterwards the active slot holds the blank row. A dataset with
        /// no records gets a bfBOF marker, and otherwise the new row carries its neighbour's
        /// bookmark so the cursor can be placed beside it.
        /// </summary>
        public void Insert() {
            BeginInsertAppend();
            string SaveBookmark = Bookmark;
            MoveBuffer(FRecordCount, FActiveRecord);
            System.IntPtr vBuffer = ActiveBuffer();
            InitRecord(vBuffer);
            if ((FRecordCount) == 0) {
                SetBookmarkFlag(vBuffer, TBookmarkFlag.bfBOF);
            }
            else
                SetBookmarkStrData(vBuffer, SaveBookmark);
            // A full window does not grow: the rotation has already pushed the last row into the
            // spare slot, so it drops out of view.
            if ((FRecordCount) < FBufferCount) {
                FRecordCount ++;
            }
            InternalInsert();
            EndInsertAppend();
        }
        public void InsertRecord([In] params object[] Values) {
            AddRecord(Values, (false));
        }
        /// <summary>
        /// True when the active index is not inside the window; after ClearBuffers both are 0, so
        /// an empty or closed dataset reports empty.
        /// </summary>
        public bool IsEmpty() {
            return FActiveRecord >= FRecordCount;
        }
        /// <summary>
        /// Follows the master chain from DataSource through each dataset's own DataSource. It
        /// answers true if any dataset on the chain is this one or is nested directly inside this
        /// one, and stops when a source has no dataset.
        /// </summary>
        public bool IsLinkedTo(TDataSource DataSource) {
            if ((DataSource != null)) {
                do  {
                    TDataSet DataSet = DataSource.DataSet;
                    if ((DataSet == null)) {
                        break;
                    }
                    if ((System.Object.Equals(DataSet, this)) || (DataSet.DataSetField != null && System.Object.Equals(DataSet.DataSetField.DataSet, this))) {
                        return true;
                    }
                    DataSource = DataSet.DataSource;
                }
                while((DataSource != null));
            }
            return false;
        }
        public virtual bool IsSequenced() {
            return true;
        }
        /// <summary>
        /// Mirror of First for the end of the data. It needs a bidirectional dataset, refills the
        /// window backward from InternalLast, and sets EOF, the change event and AfterScroll in
        /// finally.
        /// </summary>
        public void Last() {
            CheckBiDirectional();
            CheckBrowseMode();
            DoBeforeScroll();
            ClearBuffers();
            try {
                InternalLast();
                GetPriorRecord();
                GetPriorRecords();
            }
            finally {
                FEOF = true;
                DataEvent(TDataEvent.deDataSetChange, 0);
                DoAfterScroll();
            }
        }
        /// <summary>
        /// The base class cannot search: Locate answers false and Lookup returns a false value;
        /// descendants override both.
        /// </summary>
        public virtual bool Locate([In] string KeyFields, [In] [Variant]  object KeyValues, TLocateOptions Options) {
            return false;
        }
        [return: Variant]
        public virtual object Lookup([In] string KeyFields, [In] [Variant]  object KeyValues, [In] string ResultFields) {
            return (VariantHelper.op_Implicit(false));
        }
        /// <summary>
        /// Moves the active row by Distance records and returns the signed number actually moved,
        /// which is less than Distance when BOF or EOF is hit. BeforeScroll fires even when no move
        /// happens. Inside the window only FActiveRecord changes; at an edge a fetch extends or
        /// rotates the window.
        /// </summary>
        public int MoveBy(int Distance) {
            CheckBrowseMode();
            int result = 0;
            DoBeforeScroll();
            // BOF and EOF are cleared only when a move in the requested direction is possible; a
            // move toward an edge that is already set returns 0 without events beyond
            // BeforeScroll.
            if (((Distance > 0) && (FEOF == false)) || ((Distance < 0) && (FBOF == false))) {
                FBOF = false;
                FEOF = false;
                // The record count before moving decides the final notification: if fetching grew
                // the window, controls need a full data-set change instead of a scroll by
                // scrollShift.
                int CalcBookmarks = FRecordCount;
                int scrollShift = 0;
                try {
                    if ((Distance) > 0) {
                        do  {
                            if ((FActiveRecord) < FRecordCount - 1) {
                                FActiveRecord ++;
                            }
                            else {
                                int GetInc;
                                // In a full window the fetch rotates the buffers, so the active
                                // index already points at the next record and the window has
                                // shifted by one (GetInc 1). With room left, the window only grows
                                // (GetInc 0), and the active index is advanced below. Example: 2
                                // of 3 rows filled, active 1, MoveBy(1) fetches a third row and
                                // moves the active index to 2.
                                if (FRecordCount < FBufferCount) {
                                    GetInc = 0;
                                }
                                else GetInc = 1;
                                if ((GetNextRecord())) {
                                    // scrollShift collects the net window shift reported to links with
                                    // deDataSetScroll. For example, with 3 buffers full and 2
                                    // fetches forward, scrollShift ends at -2.
                                    scrollShift -= (GetInc);
                                    if ((FActiveRecord) < FRecordCount - 1) {
                                        FActiveRecord ++;
                                    }
                                }
                                else {
                                    FEOF = true;
                                    break;
                                }
                            }
                            Distance --;
                            result++;
                        }
                        while((Distance) > 0);
                    }
                    if ((Distance) < 0) {
                        do  {
                            if ((FActiveRecord) > 0) {
                                FActiveRecord --;
                            }
                            else {
                                int GetInc;
                                if (FRecordCount < FBufferCount) {
                                    GetInc = 0;
                                }
                                else GetInc = 1;
                                // Backward mirror: a prior fetch in a full window shifts rows down
                                // one, adding 1 to scrollShift. With room left, FActiveRecord was
                                // already raised by GetPriorRecord, so it is lowered here to land
                                // on the prior record.
                                if ((GetPriorRecord())) {
                                    scrollShift += (GetInc);
                                    if ((FActiveRecord) > 0) {
                                        FActiveRecord --;
                                    }
                                }
                                else {
                                    FBOF = true;
                                    break;
                                }
                            }
                            Distance ++;
                            result--;
                        }
                        while((Distance) < 0);
                    }
                }
                finally {
                    if ((FRecordCount) != CalcBookmarks) {
                        DataEvent(TDataEvent.deDataSetChange, 0);
                    }
                    else
                        DataEvent(TDataEvent.deDataSetScroll, scrollShift);
                    DoAfterScroll();
                }
            }
            return result;
        }
        /// <summary>
        /// In block-read mode the move goes through the overridable BlockReadNext, whose base
        /// behaviour is the same one-record MoveBy.
        /// </summary>
        public void Next() {
            if ((BlockReadSize) > 0) {
                BlockReadNext();
            }
            else
                MoveBy(1);
        }
        public void Open() {
            Active = true;
        }
        /// <summary>
        /// UpdateRecord first, which reports SNotEditing outside edit, insert and set-key states.
        /// In edit or insert, pending control values are flushed, BeforePost fires, InternalPost
        /// runs under CheckOperation with OnPostError, and the window is re-read after returning to
        /// browse. In dsSetKey nothing follows the flush here.
        /// </summary>
        public virtual void Post() {
            UpdateRecord();
            TDataSetState vState = State;
            switch (vState) {
                case TDataSetState.dsEdit: 
                case TDataSetState.dsInsert: {
                    DataEvent(TDataEvent.deCheckBrowseMode, null);
                    DoBeforePost();
                    CheckOperation(new TDataOperation(InternalPost), FOnPostError);
                    FreeFieldBuffers();
                    SetState(TDataSetState.dsBrowse);
                    Resync(default(TResyncMode));
                    DoAfterPost();
                    break;
                }
            }
        }
        public void Prior() {
            MoveBy(-(1));
        }
        /// <summary>
        /// BeforeRefresh fires before pending edits are settled. The window is resynced and
        /// AfterRefresh fired in finally, even when InternalRefresh throws.
        /// </summary>
        public void Refresh() {
            DoBeforeRefresh();
            CheckBrowseMode();
            UpdateCursorPos();
            try {
                InternalRefresh();
            }
            finally {
                Resync(default(TResyncMode));
                DoAfterRefresh();
            }
        }
        /// <summary>
        /// Rebuilds the window around the cursor's record. The record is re-read into the spare
        /// buffer, moved to slot 0, and then enough earlier records are fetched to put it back on
        /// its old row, or the middle row with rmCenter. The rest of the window is filled after
        /// that. Unidirectional datasets are left alone.
        /// </summary>
        public virtual void Resync(TResyncMode Mode) {
            if (IsUniDirectional == false) {
                // rmExact requires the current record itself to be re-read, and reports
                // SRecordNotFound otherwise. Without it, the current, next and then prior records
                // are tried, and if none can be read the window is emptied and controls told.
                if ((Mode & TResyncMode.rmExact) != 0) {
                    CursorPosChanged();
                    if (IsManaged == false && GetRecord(FBuffers[FRecordCount], TGetMode.gmCurrent, true) != TGetResult.grOK) {
                        Db.DatabaseError(DBConsts.SRecordNotFound, this);
                    }
                }
                else
                    if (IsManaged == false && GetRecord(FBuffers[FRecordCount], TGetMode.gmCurrent, false) != TGetResult.grOK && GetRecord(FBuffers[FRecordCount], TGetMode.gmNext, false) != TGetResult.grOK && GetRecord(FBuffers[FRecordCount], TGetMode.gmPrior, false) != TGetResult.grOK) {
                        ClearBuffers();
                        DataEvent(TDataEvent.deDataSetChange, 0);
                        return;
                    }
                int CalcBookmarks;
                // The target row is taken before ActivateBuffers resets FActiveRecord to 0.
                // Example: 5 buffers with rmCenter give (5 - 1) / 2 = 2, so up to two earlier
                // records go above the current one.
                if ((Mode & TResyncMode.rmCenter) != 0) {
                    CalcBookmarks = (FBufferCount - 1) / 2;
                }
                else
                    CalcBookmarks = FActiveRecord;
                if (IsManaged == false) {
                    MoveBuffer(FRecordCount, 0);
                    ActivateBuffers();
                }
                try {
                    while ((CalcBookmarks) > 0 && GetPriorRecord()) CalcBookmarks--;
                    GetNextRecords();
                    GetPriorRecords();
                }
                finally {
                    DataEvent(TDataEvent.deDataSetChange, 0);
                }
            }
        }
        /// <summary>
        /// Assigns values by position: Values[0] to the first field, and so on. A null or empty
        /// array changes nothing.
        /// </summary>
        public void SetFields([In] params object[] Values) {
            {
                int stop35 = ((Values != null ? Values.Length : 0) - 1);
                for (int I = 0; I <= stop35; I ++) {
                    Fields[I].AssignValue(Values[I]);
                }
            }
        }
        /// <summary>
        /// Copies values from Source into fields of this dataset with the same names and returns
        /// how many names matched. A nested dataset field is copied row by row: the destination's
        /// rows are deleted, then each source row is appended, filled by a recursive CopyFields
        /// call and posted.
        /// </summary>
        public int CopyFields(TDataSet Source) {
            int result = 0;
            {
                int stop36 = (Source.FieldCount - 1);
                for (int i = 0; i <= stop36; i ++) {
                    TField Field = Source.Fields[i];
                    TField DestField = FindField(Field.FieldName);
                    if ((DestField != null)) {
                        // Matches the exact TDataSetField type, so subclasses of it take the plain
                        // value-assignment branch.
                        if (DestField.GetType() == typeof(TDataSetField)) {
                            while ((DestField as TDataSetField).NestedDataSet.RecordCount > 0) {
                                (DestField as TDataSetField).NestedDataSet.Delete();
                            }
                            (Field as TDataSetField).NestedDataSet.First();
                            while ((Field as TDataSetField).NestedDataSet.Eof == false) {
                                (DestField as TDataSetField).NestedDataSet.Append();
                                (DestField as TDataSetField).NestedDataSet.CopyFields((Field as TDataSetField).NestedDataSet);
                                (DestField as TDataSetField).NestedDataSet.Post();
                                (Field as TDataSetField).NestedDataSet.Next();
                            }
                        }
                        else {
                            DestField.Value = Field.Value;
                        }
                        result ++;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Copies Src into Dest unless they are already the same string object. It returns the byte
        /// count under Encoding.Default of the text with leading and trailing NUL characters
        /// trimmed. Null or empty Src returns 0 and leaves Dest untouched.
        /// </summary>
        public virtual int Translate([In] string Src, ref string Dest, bool ToOem) {
            int result;
            if (((Src != null ? Src.Length : 0)) != 0) {
                if (object.ReferenceEquals(Src, Dest) == false) {
                    Dest = Src;
                }
                string Temp = Dest.Trim(new[]{'\0'});
                result = System.Text.Encoding.Default.GetByteCount(Temp);
            }
            else
                result = 0;
            return result;
        }
        /// <summary>
        /// Aligns the underlying cursor with the active row; an empty window leaves the cursor
        /// where it is.
        /// </summary>
        public void UpdateCursorPos() {
            if ((FRecordCount) > 0) {
                SetCurrentRecord(FActiveRecord);
            }
        }
        /// <summary>
        /// Allowed in edit, insert and set-key states and reported as SNotEditing otherwise. It
        /// then broadcasts deUpdateRecord, so bound controls write their pending values into fields
        /// before a post or check.
        /// </summary>
        public void UpdateRecord() {
            TDataSetState vState = State;
            switch (vState) {
                case TDataSetState.dsEdit: 
                case TDataSetState.dsInsert: {
                    break;
                }
                case TDataSetState.dsSetKey: {
                    break;
                }
                default: {
                    Db.DatabaseError(DBConsts.SNotEditing, this);
                    break;
                }
            }
            DataEvent(TDataEvent.deUpdateRecord, null);
        }
        /// <summary>
        /// The base class keeps no cached updates, so every record reports usUnmodified.
        /// </summary>
        public virtual TUpdateStatus UpdateStatus() {
            return TUpdateStatus.usUnmodified;
        }
        [Browsable(false)]
        public TFields AggFields {
            get {
                return FAggFields;
            }
        }
        [Browsable(false)]
        public bool Bof {
            get {
                return FBOF;
            }
        }
        /// <summary>
        /// String form of the active record's bookmark. Reading allocates and frees a temporary
        /// block; assigning moves the cursor as GotoBookmark does.
        /// </summary>
        [Browsable(false)]
        public string Bookmark {
            get {
                return GetBookmarkStr();
            }
            [param: In]
            set {
                SetBookmarkStr(value);
            }
        }
        [Browsable(false)]
        public bool CanModify {
            get {
                return GetCanModify();
            }
        }
        [Browsable(false)]
        public TDataSetField DataSetField {
            get {
                return FDataSetField;
            }
            [param: In]
            set {
                SetDataSetField(value);
            }
        }
        [Browsable(false)]
        public TDataSource DataSource {
            get {
                return GetDataSource();
            }
        }
        [Browsable(false)]
        public bool DefaultFields {
            get {
                return FDefaultFields;
            }
        }
        [Browsable(false)]
        public TDataSetDesigner Designer {
            get {
                return FDesigner;
            }
        }
        [Browsable(false)]
        public bool Eof {
            get {
                return FEOF;
            }
        }
        /// <summary>
        /// Assigning switches block-read mode on or off through SetBlockReadSize, which needs an
        /// active dataset for positive sizes.
        /// </summary>
        [Browsable(false)]
        public int BlockReadSize {
            get {
                return FBlockReadSize;
            }
            set {
                SetBlockReadSize(value);
            }
        }
        [Browsable(false)]
        public int FieldCount {
            get {
                return GetFieldCount();
            }
        }
        [Browsable(false)]
        public TFieldDefs FieldDefs {
            get {
                return FFieldDefs;
            }
            set {
                SetFieldDefs(value);
            }
        }
        [Browsable(false)]
        public TFieldDefList FieldDefList {
            get {
                return FFieldDefList;
            }
        }
        [Browsable(false)]
        public TFields Fields {
            get {
                return FFields;
            }
        }
        [Browsable(false)]
        public TFieldList FieldList {
            get {
                return FFieldList;
            }
        }
        /// <summary>
        /// Indexed-property accessors for field values by name. A ';' list reads or writes several
        /// fields at once through an array.
        /// </summary>
        [return: Variant]
        public object get_FieldValues([In] string FieldName) {
            return GetFieldValue(FieldName);
        }
        public void set_FieldValues([In] string FieldName, [In] [Variant] object Value) {
            SetFieldValue(FieldName, Value);
        }
        [Browsable(false)]
        public bool Found {
            get {
                return GetFound();
            }
        }
        [Browsable(false)]
        public bool IsUniDirectional {
            get {
                return FIsUniDirectional;
            }
        }
        [Browsable(false)]
        public bool IsManaged {
            get {
                return FIsManaged;
            }
        }
        [Browsable(false)]
        public bool Modified {
            get {
                return FModified;
            }
        }
        [Browsable(false)]
        public bool ObjectView {
            get {
                return FObjectView;
            }
            [param: In]
            set {
                SetObjectView(value);
            }
        }
        [Browsable(false)]
        public int RecordCount {
            get {
                return GetRecordCount();
            }
        }
        [Browsable(false)]
        public int RecNo {
            get {
                return GetRecNo();
            }
            set {
                SetRecNo(value);
            }
        }
        [Browsable(false)]
        public ushort RecordSize {
            get {
                return GetRecordSize();
            }
        }
        [Browsable(false)]
        public bool SparseArrays {
            get {
                return FSparseArrays;
            }
            set {
                SetSparseArrays(value);
            }
        }
        /// <summary>
        /// Read-only; changes go through SetState, which notifies links, or the silent SetTempState
        /// and RestoreState pair.
        /// </summary>
        [Browsable(false)]
        public TDataSetState State {
            get {
                return FState;
            }
        }
        /// <summary>
        /// The filter text, options and Filtered flag are only stored here. Their setters require a
        /// bidirectional dataset, and the base class does not apply filtering itself.
        /// </summary>
        [Browsable(false)]
        public string Filter {
            get {
                return FFilterText;
            }
            [param: In]
            set {
                SetFilterText(value);
            }
        }
        [Browsable(false)]
        public bool Filtered {
            get {
                return FFiltered;
            }
            set {
                SetFiltered(value);
            }
        }
        [Browsable(false)]
        public TFilterOptions FilterOptions {
            get {
                return FFilterOptions;
            }
            set {
                SetFilterOptions(value);
            }
        }
        /// <summary>
        /// Reading is true only outside dsInactive and dsOpening; assigning runs the whole open or
        /// close sequence in SetActive.
        /// </summary>
        [Browsable(false)]
        public bool Active {
            get {
                return GetActive();
            }
            set {
                SetActive(value);
            }
        }
        [Browsable(false)]
        public bool AutoCalcFields {
            get {
                return FAutoCalcFields;
            }
            set {
                FAutoCalcFields = value;
            }
        }
        /// <summary>
        /// Each dataset event has one handler slot with synchronized get and set accessors, which
        /// lock on the instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TDataSetNotifyEvent get_BeforeOpen() {
            return FBeforeOpen;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_BeforeOpen(TDataSetNotifyEvent Value) {
            FBeforeOpen = Value;
        }
        /// <summary>
        /// The event holds a single handler: adding replaces whatever was set, and removing clears
        /// the slot only when the given delegate equals the current one. All the events below
        /// follow this pattern.
        /// </summary>
        [Browsable(false)]
        public event TDataSetNotifyEvent BeforeOpen {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                set_BeforeOpen(value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if (get_BeforeOpen() == value) set_BeforeOpen(null);
            }
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TDataSetNotifyEvent get_AfterOpen() {
            return FAfterOpen;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_AfterOpen(TDataSetNotifyEvent Value) {
            FAfterOpen = Value;
        }
        [Browsable(false)]
        public event TDataSetNotifyEvent AfterOpen {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                set_AfterOpen(value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if (get_AfterOpen() == value) set_AfterOpen(null);
            }
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TDataSetNotifyEvent get_BeforeClose() {
            return FBeforeClose;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_BeforeClose(TDataSetNotifyEvent Value) {
            FBeforeClose = Value;
        }
        [Browsable(false)]
        public event TDataSetNotifyEvent BeforeClose {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                set_BeforeClose(value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if (get_BeforeClose() == value) set_BeforeClose(null);
            }
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TDataSetNotifyEvent get_AfterClose() {
            return FAfterClose;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_AfterClose(TDataSetNotifyEvent Value) {
            FAfterClose = Value;
        }
        [Browsable(false)]
        public event TDataSetNotifyEvent AfterClose {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                set_AfterClose(value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if (get_AfterClose() == value) set_AfterClose(null);
            }
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TDataSetNotifyEvent get_BeforeInsert() {
            return FBeforeInsert;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_BeforeInsert(TDataSetNotifyEvent Value) {
            FBeforeInsert = Value;
        }
        [Browsable(false)]
        public event TDataSetNotifyEvent BeforeInsert {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                set_BeforeInsert(value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if (get_BeforeInsert() == value) set_BeforeInsert(null);
            }
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TDataSetNotifyEvent get_AfterInsert() {
            return FAfterInsert;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_AfterInsert(TDataSetNotifyEvent Value) {
            FAfterInsert = Value;
        }
        [Browsable(false)]
        public event TDataSetNotifyEvent AfterInsert {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                set_AfterInsert(value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if (get_AfterInsert() == value) set_AfterInsert(null);
            }
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TDataSetNotifyEvent get_BeforeEdit() {
            return FBeforeEdit;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_BeforeEdit(TDataSetNotifyEvent Value) {
            FBeforeEdit = Value;
        }
        [Browsable(false)]
        public event TDataSetNotifyEvent BeforeEdit {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                set_BeforeEdit(value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if (get_BeforeEdit() == value) set_BeforeEdit(null);
            }
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TDataSetNotifyEvent get_AfterEdit() {
            return FAfterEdit;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_AfterEdit(TDataSetNotifyEvent Value) {
            FAfterEdit = Value;
        }
        [Browsable(false)]
        public event TDataSetNotifyEvent AfterEdit {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                set_AfterEdit(value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if (get_AfterEdit() == value) set_AfterEdit(null);
            }
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TDataSetNotifyEvent get_BeforePost() {
            return FBeforePost;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_BeforePost(TDataSetNotifyEvent Value) {
            FBeforePost = Value;
        }
        [Browsable(false)]
        public event TDataSetNotifyEvent BeforePost {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                set_BeforePost(value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if (get_BeforePost() == value) set_BeforePost(null);
            }
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TDataSetNotifyEvent get_AfterPost() {
            return FAfterPost;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_AfterPost(TDataSetNotifyEvent Value) {
            FAfterPost = Value;
        }
        [Browsable(false)]
        public event TDataSetNotifyEvent AfterPost {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                set_AfterPost(value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if (get_AfterPost() == value) set_AfterPost(null);
            }
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TDataSetNotifyEvent get_BeforeCancel() {
            return FBeforeCancel;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_BeforeCancel(TDataSetNotifyEvent Value) {
            FBeforeCancel = Value;
        }
        [Browsable(false)]
        public event TDataSetNotifyEvent BeforeCancel {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                set_BeforeCancel(value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if (get_BeforeCancel() == value) set_BeforeCancel(null);
            }
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TDataSetNotifyEvent get_AfterCancel() {
            return FAfterCancel;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_AfterCancel(TDataSetNotifyEvent Value) {
            FAfterCancel = Value;
        }
        [Browsable(false)]
        public event TDataSetNotifyEvent AfterCancel {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                set_AfterCancel(value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if (get_AfterCancel() == value) set_AfterCancel(null);
            }
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TDataSetNotifyEvent get_BeforeDelete() {
            return FBeforeDelete;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_BeforeDelete(TDataSetNotifyEvent Value) {
            FBeforeDelete = Value;
        }
        [Browsable(false)]
        public event TDataSetNotifyEvent BeforeDelete {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                set_BeforeDelete(value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if (get_BeforeDelete() == value) set_BeforeDelete(null);
            }
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TDataSetNotifyEvent get_AfterDelete() {
            return FAfterDelete;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_AfterDelete(TDataSetNotifyEvent Value) {
            FAfterDelete = Value;
        }
        [Browsable(false)]
        public event TDataSetNotifyEvent AfterDelete {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                set_AfterDelete(value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if (get_AfterDelete() == value) set_AfterDelete(null);
            }
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TDataSetNotifyEvent get_BeforeScroll() {
            return FBeforeScroll;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_BeforeScroll(TDataSetNotifyEvent Value) {
            FBeforeScroll = Value;
        }
        [Browsable(false)]
        public event TDataSetNotifyEvent BeforeScroll {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                set_BeforeScroll(value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if (get_BeforeScroll() == value) set_BeforeScroll(null);
            }
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TDataSetNotifyEvent get_AfterScroll() {
            return FAfterScroll;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_AfterScroll(TDataSetNotifyEvent Value) {
            FAfterScroll = Value;
        }
        [Browsable(false)]
        public event TDataSetNotifyEvent AfterScroll {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                set_AfterScroll(value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if (get_AfterScroll() == value) set_AfterScroll(null);
            }
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TDataSetNotifyEvent get_BeforeRefresh() {
            return FBeforeRefresh;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_BeforeRefresh(TDataSetNotifyEvent Value) {
            FBeforeRefresh = Value;
        }
        [Browsable(false)]
        public event TDataSetNotifyEvent BeforeRefresh {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                set_BeforeRefresh(value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if (get_BeforeRefresh() == value) set_BeforeRefresh(null);
            }
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TDataSetNotifyEvent get_AfterRefresh() {
            return FAfterRefresh;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_AfterRefresh(TDataSetNotifyEvent Value) {
            FAfterRefresh = Value;
        }
        [Browsable(false)]
        public event TDataSetNotifyEvent AfterRefresh {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                set_AfterRefresh(value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if (get_AfterRefresh() == value) set_AfterRefresh(null);
            }
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TDataSetNotifyEvent get_OnCalcFields() {
            return FOnCalcFields;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnCalcFields(TDataSetNotifyEvent Value) {
            FOnCalcFields = Value;
        }
        [Browsable(false)]
        public event TDataSetNotifyEvent OnCalcFields {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                set_OnCalcFields(value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if (get_OnCalcFields() == value) set_OnCalcFields(null);
            }
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TDataSetErrorEvent get_OnDeleteError() {
            return FOnDeleteError;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnDeleteError(TDataSetErrorEvent Value) {
            FOnDeleteError = Value;
        }
        [Browsable(false)]
        public event TDataSetErrorEvent OnDeleteError {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                set_OnDeleteError(value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if (get_OnDeleteError() == value) set_OnDeleteError(null);
            }
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TDataSetErrorEvent get_OnEditError() {
            return FOnEditError;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnEditError(TDataSetErrorEvent Value) {
            FOnEditError = Value;
        }
        [Browsable(false)]
        public event TDataSetErrorEvent OnEditError {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                set_OnEditError(value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if (get_OnEditError() == value) set_OnEditError(null);
            }
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TFilterRecordEvent get_OnFilterRecord() {
            return FOnFilterRecord;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnFilterRecord([In] TFilterRecordEvent Value) {
            SetOnFilterRecord(Value);
        }
        /// <summary>
        /// Unlike the other events, adding or removing a filter handler goes through
        /// SetOnFilterRecord, so it needs a bidirectional dataset even to clear.
        /// </summary>
        [Browsable(false)]
        public event TFilterRecordEvent OnFilterRecord {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                set_OnFilterRecord(value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if (get_OnFilterRecord() == value) set_OnFilterRecord(null);
            }
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TDataSetNotifyEvent get_OnNewRecord() {
            return FOnNewRecord;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnNewRecord(TDataSetNotifyEvent Value) {
            FOnNewRecord = Value;
        }
        [Browsable(false)]
        public event TDataSetNotifyEvent OnNewRecord {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                set_OnNewRecord(value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if (get_OnNewRecord() == value) set_OnNewRecord(null);
            }
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TDataSetErrorEvent get_OnPostError() {
            return FOnPostError;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnPostError(TDataSetErrorEvent Value) {
            FOnPostError = Value;
        }
        [Browsable(false)]
        public event TDataSetErrorEvent OnPostError {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                set_OnPostError(value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                if (get_OnPostError() == value) set_OnPostError(null);
            }
        }
        /// <summary>
        /// Name, tag, streaming, ownership and notification members delegate to TComponentHelper,
        /// keeping the component behaviour in one shared helper. The explicit interface members
        /// only forward to the protected virtuals, so overrides take effect on both paths.
        /// </summary>
        [return: TComponentName]
        protected internal string GetName() {
            return TComponentHelper.GetName(this);
        }
        [TComponentName]
        public string Name {
            [return: TComponentName]
            get {
                return GetName();
            }
            [param: In]
            [param: TComponentName]
            set {
                SetName(value);
            }
        }
        public bool stored_Name() {
            return TComponentHelper.stored_Name(this);
        }
        [return: Variant]
        protected internal object GetTag() {
            return TComponentHelper.GetTag(this);
        }
        [Browsable(true)]
        [Variant]
        public object Tag {
            [return: Variant]
            get {
                return GetTag();
            }
            [param: Variant]
            set {
                SetTag(value);
            }
        }
        protected internal void SetTag([Variant]  object Value) {
            TComponentHelper.SetTag(this, Value);
        }
        protected internal void ChangeName([In] [TComponentName]  string NewName) {
            TComponentHelper.ChangeName(this, NewName);
        }
        protected internal virtual void DefineProperties(TFiler Filer) {
            TComponentHelper.DefineProperties(this, Filer);
        }
        void Elrevia.Vcl.__neb70b04d85fa9a24b0641a1a.DefineProperties(TFiler Filer) {
            this.DefineProperties(Filer);
        }
        protected internal virtual System.ComponentModel.Component GetChildOwner() {
            return (TComponentHelper.GetChildOwner(this));
        }
        System.ComponentModel.Component Elrevia.Vcl.__n9de0807717f490d4afbefe37.GetChildOwner() {
            return this.GetChildOwner();
        }
        protected internal virtual System.ComponentModel.Component GetChildParent() {
            return (TComponentHelper.GetChildParent(this));
        }
        System.ComponentModel.Component Elrevia.Vcl.__n9de0807717f490d4afbefe37.GetChildParent() {
            return this.GetChildParent();
        }
        protected internal virtual System.MarshalByRefObject GetOwner() {
            return (TComponentHelper.GetOwner(this));
        }
        System.MarshalByRefObject Elrevia.Vcl.__neb70b04d85fa9a24b0641a1a.GetOwner() {
            return this.GetOwner();
        }
        protected internal TComponentSite GetSiteObject() {
            return (TComponentHelper.GetSiteObject(this));
        }
        protected internal void HandleDisposed(object Sender, System.EventArgs Args) {
            TComponentHelper.HandleDisposed(this, Sender, Args);
        }
        protected internal virtual void Notification(System.ComponentModel.Component AComponent, TOperation Operation) {
            TComponentHelper.Notification(this, AComponent, Operation);
        }
        void Elrevia.Vcl.__n9de0807717f490d4afbefe37.Notification(System.ComponentModel.Component AComponent, TOperation Operation) {
            this.Notification(AComponent, Operation);
        }
        protected internal virtual void PaletteCreated() {
            TComponentHelper.PaletteCreated(this);
        }
        void Elrevia.Vcl.__n9de0807717f490d4afbefe37.PaletteCreated() {
            this.PaletteCreated();
        }
        protected internal virtual void ReadState(TReader Reader) {
            TComponentHelper.ReadState(this, Reader);
        }
        void Elrevia.Vcl.__n9de0807717f490d4afbefe37.ReadState(TReader Reader) {
            this.ReadState(Reader);
        }
        protected internal void SetAncestor(bool Value) {
            TComponentHelper.SetAncestor(this, Value);
        }
        protected internal void SetDesigning(bool Value, [DefaultParameterValueAttribute(true)] bool SetChildren) {
            TComponentHelper.SetDesigning(this, Value, SetChildren);
        }
        protected internal void SetInline(bool Value) {
            TComponentHelper.SetInline(this, Value);
        }
        protected internal void SetDesignInstance(bool Value) {
            TComponentHelper.SetDesignInstance(this, Value);
        }
        protected internal virtual void Updating() {
            TComponentHelper.Updating(this);
        }
        void Elrevia.Vcl.__n9de0807717f490d4afbefe37.Updating() {
            this.Updating();
        }
        protected internal virtual void Updated() {
            TComponentHelper.Updated(this);
        }
        void Elrevia.Vcl.__n9de0807717f490d4afbefe37.Updated() {
            this.Updated();
        }
        protected internal virtual void ValidateRename(System.ComponentModel.Component AComponent, [In] string CurName, [In] string NewName) {
            TComponentHelper.ValidateRename(this, AComponent, CurName, NewName);
        }
        void Elrevia.Vcl.__n9de0807717f490d4afbefe37.ValidateRename(System.ComponentModel.Component AComponent, string CurName, string NewName) {
            this.ValidateRename(AComponent, CurName, NewName);
        }
        protected internal virtual void ValidateContainer(System.ComponentModel.Component AComponent) {
            TComponentHelper.ValidateContainer(this, AComponent);
        }
        void Elrevia.Vcl.__n9de0807717f490d4afbefe37.ValidateContainer(System.ComponentModel.Component AComponent) {
            this.ValidateContainer(AComponent);
        }
        protected internal virtual void ValidateInsert(System.ComponentModel.Component AComponent) {
            TComponentHelper.ValidateInsert(this, AComponent);
        }
        void Elrevia.Vcl.__n9de0807717f490d4afbefe37.ValidateInsert(System.ComponentModel.Component AComponent) {
            this.ValidateInsert(AComponent);
        }
        protected internal virtual void WriteState(TWriter Writer) {
            TComponentHelper.WriteState(this, Writer);
        }
        void Elrevia.Vcl.__n9de0807717f490d4afbefe37.WriteState(TWriter Writer) {
            this.WriteState(Writer);
        }
        public void DestroyComponents() {
            TComponentHelper.DestroyComponents(this);
        }
        public void Destroying() {
            TComponentHelper.Destroying(this);
        }
        public virtual bool ExecuteAction(TBasicAction Action) {
            return TComponentHelper.ExecuteAction(this, Action);
        }
        public System.ComponentModel.Component FindComponent([In] string AName) {
            return (TComponentHelper.FindComponent(this, AName));
        }
        public void FreeNotification(System.ComponentModel.Component AComponent) {
            TComponentHelper.FreeNotification(this, AComponent);
        }
        public void RemoveFreeNotification(System.ComponentModel.Component AComponent) {
            TComponentHelper.RemoveFreeNotification(this, AComponent);
        }
        public TComponentEnumerator GetEnumerator() {
            return TComponentHelper.GetEnumerator(this);
        }
        public virtual System.ComponentModel.Component GetParentComponent() {
            return (TComponentHelper.GetParentComponent(this));
        }
        public virtual string GetNamePath() {
            return TComponentHelper.GetNamePath(this);
        }
        public virtual bool HasParent() {
            return TComponentHelper.HasParent(this);
        }
        public void InsertComponent(System.ComponentModel.Component AComponent) {
            TComponentHelper.InsertComponent(this, AComponent);
        }
        public void RemoveComponent(System.ComponentModel.Component AComponent) {
            TComponentHelper.RemoveComponent(this, AComponent);
        }
        public virtual void SetParentComponent(System.ComponentModel.Component Value) {
            TComponentHelper.SetParentComponent(this, Value);
        }
        public void SetSubComponent(bool IsSubComponent) {
            TComponentHelper.SetSubComponent(this, IsSubComponent);
        }
        public virtual bool UpdateAction(TBasicAction Action) {
            return TComponentHelper.UpdateAction(this, Action);
        }
        public bool IsImplementorOf([In] [IInterface]  System.Object I) {
            return TComponentHelper.IsImplementorOf(this, I);
        }
        public bool ReferenceInterface([In] [IInterface]  object I, TOperation Operation) {
            return TComponentHelper.ReferenceInterface(this, I, Operation);
        }
        public static void ChangeComponentName(System.ComponentModel.Component Instance, [In] string NewName) {
            TComponentHelper.ChangeComponentName(Instance, NewName);
        }
        public static void SetComponentParent(System.ComponentModel.Component Instance, System.ComponentModel.Component Parent) {
            TComponentHelper.SetComponentParent(Instance, Parent);
        }
        /// <summary>
        /// Assign and AssignTo delegate to TPersistentHelper; the base dataset adds no copying of
        /// its own.
        /// </summary>
        protected internal virtual void AssignTo(System.MarshalByRefObject Dest) {
            TPersistentHelper.AssignTo(this, Dest);
        }
        void Elrevia.Vcl.__neb70b04d85fa9a24b0641a1a.AssignTo(System.MarshalByRefObject Dest) {
            this.AssignTo(Dest);
        }
        public virtual void Assign(System.MarshalByRefObject Source) {
            TPersistentHelper.Assign(this, Source);
        }
        public virtual IDesignerNotify GetRootDesigner() {
            return (TPersistentHelper.GetRootDesigner(this));
        }
        public void Free() {
            TObjectHelper.Free(this);
        }
        [return: TAliasType(typeof(__na21253d601aa31a4612b438b))]
        public __na21253d601aa31a4612b438b ClassType() {
            return (__na21253d601aa31a4612b438b)TObjectHelper.ClassType(this);
        }
        /// <summary>
        /// Class-level queries take the metaclass instance as Self and forward to TObjectHelper;
        /// SetDataSetField uses InheritsFrom to check nested dataset classes.
        /// </summary>
        [TMethod(4u)]
        public static string ClassName(TDataSet.ae Self) {
            return TObjectHelper.ClassName(Self);
        }
        [TMethod(4u)]
        public static bool ClassNameIs(TDataSet.ae Self, [In] string Name) {
            return TObjectHelper.ClassNameIs(Self, Name);
        }
        [TMethod(4u)]
        [return: TAliasType(typeof(__na21253d601aa31a4612b438b))]
        public static __na21253d601aa31a4612b438b ClassParent(TDataSet.ae Self) {
            return (__na21253d601aa31a4612b438b)TObjectHelper.ClassParent(Self);
        }
        [TMethod(4u)]
        public static System.Type ClassInfo(TDataSet.ae Self) {
            return TObjectHelper.ClassInfo(Self);
        }
        [TMethod(4u)]
        public static bool InheritsFrom(TDataSet.ae Self, __na21253d601aa31a4612b438b AClass) {
            return TObjectHelper.InheritsFrom(Self, AClass);
        }
        [TMethod(4u)]
        public static System.Reflection.MemberInfo MethodAddress(TDataSet.ae Self, [In] string AName) {
            return TObjectHelper.MethodAddress(Self, AName);
        }
        [TMethod(4u)]
        public static string MethodName(TDataSet.ae Self, System.Reflection.MemberInfo ACode) {
            return TObjectHelper.MethodName(Self, ACode);
        }
        public object FieldAddress([In] string AName) {
            return TObjectHelper.FieldAddress(this, AName);
        }
        public void Dispatch(ref object Message) {
            TObjectHelper.Dispatch(this, ref(Message));
        }
        /// <summary>
        /// Forces Db's static constructor to run before TDataSet is used, so the Db tables used
        /// here, such as BaseFieldTypes and DefaultFieldClasses, are initialized first.
        /// </summary>
        static TDataSet() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Db).TypeHandle);
        }
        /// <summary>
        /// Renames fields that share the dataset's owner and whose names start with the old dataset
        /// name, compared case-insensitively. The name must be strictly longer than the old name,
        /// so a field named exactly like the dataset keeps its name. Example: OrdersID becomes
        /// SalesID when Orders is renamed to Sales.
        /// </summary>
        private static void RenameFields([In] ref i p, [In] TDataSet Self, TFields Fields) {
            {
                int stop37 = (Fields.Count - 1);
                for (int I = 0; I <= stop37; I ++) {
                    TField F = Fields[I];
                    if (System.Object.Equals(TComponentHelper.get_Owner(F), TComponentHelper.get_Owner(Self))) {
                        string FullName = F.Name;
                        int OldNameLength = p.OldName != null ? p.OldName.Length : 0;
                        if ((FullName != null ? FullName.Length : 0) > OldNameLength) {
                            string Prefix = FullName.Substring(0, OldNameLength);
                            if ((SysUtils.CompareText(p.OldName, Prefix)) == 0) {
                                // The prefix is cut from 1-based position 1 and the new name
                                // inserted there. A rename rejected with EComponentError is
                                // skipped silently, so one clashing field does not stop the rest.
                                Db.StrDelete(ref(FullName), 1, OldNameLength);
                                Db.StrInsert(p.Value, ref(FullName), 1);
                                try {
                                    F.Name = FullName;
                                }
                                catch (EComponentError) {
                                }
                            }
                        }
                        // Children of ADT and array fields are visited whatever their own name,
                        // because their names may carry the prefix even when the parent's does
                        // not.
                        if ((F.DataType == TFieldType.ftADT || F.DataType == TFieldType.ftArray)) {
                            RenameFields(ref p, Self, (F as TObjectField).Fields);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Creates one definition per stored field, copying name, type and size. Required and
        /// read-only flags become attributes, with read-only added to required by OR. BCD and
        /// FMTBcd precision is taken from the typed field class. Object fields recurse into their
        /// children's definitions.
        /// </summary>
        private static void AddFieldDefs(TFields Fields, TFieldDefs FieldDefs) {
            {
                int stop38 = (Fields.Count - 1);
                for (int I = 0; I <= stop38; I ++) {
                    TField F = Fields[I];
                    if (F.FieldKind == TFieldKind.fkData) {
                        TFieldDef FieldDef = FieldDefs.AddFieldDef();
                        FieldDef.Name = F.FieldName;
                        FieldDef.DataType = F.DataType;
                        FieldDef.Size = F.Size;
                        if (F.Required) FieldDef.Attributes = TFieldAttributes.faRequired;
                        if ((F.ReadOnly)) {
                            FieldDef.Attributes = FieldDef.Attributes | TFieldAttributes.faReadonly;
                        }
                        if (F.DataType == TFieldType.ftBCD && F is TBCDField) {
                            FieldDef.Precision = (F as TBCDField).Precision;
                        }
                        else
                            if (F.DataType == TFieldType.ftFMTBcd && F is TFMTBCDField) {
                                FieldDef.Precision = (F as TFMTBCDField).Precision;
                            }
                        if (F is TObjectField) {
                            AddFieldDefs((F as TObjectField).Fields, FieldDef.get_ChildDefs());
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds pfInKey to every field named in PSGetKeyFields, matched case-insensitively with
        /// WideCompareText. The list is parsed with a 1-based position that ExtractFieldName
        /// advances, and each name flags only the first field that matches it.
        /// </summary>
        private static void MarkKeyFields([In] TDataSet Self) {
            string StrFields = Self.PSGetKeyFields();
            int i = 1;
            while (i <= (StrFields != null ? StrFields.Length : 0)) {
                string FieldName = Db.ExtractFieldName(StrFields, ref(i));
                {
                    int stop39 = (Self.FieldCount - 1);
                    for (int I = 0; I <= stop39; I ++) {
                        if ((SysUtils.WideCompareText(FieldName, Self.Fields[I].FieldName)) == 0) {
                            Self.Fields[I].ProviderFlags = Self.Fields[I].ProviderFlags | TProviderFlags.pfInKey;
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Binds or unbinds every field, recursing into ADT and array fields. Binding gives each
        /// field its field number and its offset in the calculated or blob area. Unbinding calls
        /// Bind(false) and resets the field number to 0.
        /// </summary>
        private static void BindFieldList([In] TDataSet Self, [In] ref g p, TFields Fields) {
            {
                int stop40 = (Fields.Count - 1);
                for (int I = 0; I <= stop40; I ++) {
                    TField F = Fields[I];
                    if ((p.Binding)) {
                        // Calculated and lookup fields must have a scalar type from this list;
                        // other types are reported as SInvalidCalcType.
                        if (F.FieldKind == TFieldKind.fkCalculated || F.FieldKind == TFieldKind.fkLookup) {
                            switch (F.DataType) {
                                case TFieldType.ftString: 
                                case TFieldType.ftSmallint: 
                                case TFieldType.ftInteger: 
                                case TFieldType.ftWord: 
                                case TFieldType.ftBoolean: 
                                case TFieldType.ftFloat: 
                                case TFieldType.ftCurrency: 
                                case TFieldType.ftBCD: 
                                case TFieldType.ftDate: 
                                case TFieldType.ftTime: 
                                case TFieldType.ftDateTime: 
                                case TFieldType.ftWideString: 
                                case TFieldType.ftLargeint: 
                                case TFieldType.ftVariant: 
                                case TFieldType.ftTimeStamp: 
                                case TFieldType.ftFMTBcd: 
                                case TFieldType.ftLongWord: 
                                case TFieldType.ftShortint: 
                                case TFieldType.ftByte: 
                                case TFieldType.ftExtended: 
                                case TFieldType.ftTimeStampOffset: 
                                case TFieldType.ftSingle: {
                                    break;
                                }
                                default: {
                                    Db.DatabaseErrorFmt(DBConsts.SInvalidCalcType, new object[]{F.DisplayName}, Self);
                                    break;
                                }
                            }
                            // Each calculated field gets the next slot in the calculated area,
                            // taking DataSize + 1 bytes. Example: two fields of DataSize 4 and 8
                            // get offsets 0 and 5, and FCalcFieldsSize ends at 14.
                            F.FFieldNo = -1;
                            F.FOffset = Self.FCalcFieldsSize;
                            Self.FCalcFieldsSize += F.DataSize + 1;
                        }
                        else if (F.FieldKind == TFieldKind.fkAggregate) {
                            // Aggregate fields have no record storage, so they only get field
                            // number -1.
                            F.FFieldNo = -1;
                        }
                        else {
                            TFieldDef FieldDef = null;
                            // Stored fields are matched to their definition by full name in the
                            // flattened list; a missing definition is reported as SFieldNotFound.
                            int FieldNo = Self.FieldDefList.IndexOf(F.FullName);
                            if ((FieldNo) != -1) {
                                FieldDef = Self.FieldDefList[FieldNo];
                            }
                            else {
                                Db.DatabaseErrorFmt(DBConsts.SFieldNotFound, new object[]{F.DisplayName}, Self);
                            }
                            // Internal-calc fields keep the definition's own number. Other fields
                            // get their list index plus FFieldNoOfs, so index 0 becomes field
                            // number 1 with the default offset.
                            if ((F.FieldKind == TFieldKind.fkInternalCalc)) {
                                F.FFieldNo = FieldDef.get_FieldNo();
                            }
                            else {
                                F.FFieldNo = FieldNo + Self.FFieldNoOfs;
                            }
                            Self.CheckFieldCompatibility(Fields[I], FieldDef);
                            if ((FieldDef.InternalCalcField)) {
                                Self.FInternalCalcFields = true;
                            }
                            // Blob fields take their size from the definition, and FOffset holds
                            // their ordinal among blobs instead of a byte offset. Example: the
                            // third blob bound gets 2.
                            if ((((object)(F.ClassType())) as TField.ad).IsBlob()) {
                                F.FSize = FieldDef.Size;
                                F.FOffset = Self.FBlobFieldCount;
                                Self.FBlobFieldCount ++;
                            }
                        }
                        F.Bind((true));
                    }
                    else {
                        F.Bind((false));
                        F.FFieldNo = 0;
                    }
                    if (Fields[I].DataType == TFieldType.ftADT || Fields[I].DataType == TFieldType.ftArray) {
                        BindFieldList(Self, ref p, (Fields[I] as TObjectField).Fields);
                    }
                }
            }
        }
        /// <summary>
        /// Skipped in dsSetKey. A change to a stored field refreshes internal calculated fields
        /// when the dataset has them, and otherwise recomputes calculated fields when there are any
        /// and AutoCalcFields is on. The field's own Change notification always follows.
        /// </summary>
        private static void NotifyFieldChange([In] ref h p, [In] TDataSet Self) {
            if (Self.State != TDataSetState.dsSetKey) {
                TField F = (TField)(p.Info);
                if ((Self.FInternalCalcFields) && F.FieldKind == TFieldKind.fkData) {
                    Self.RefreshInternalCalcFields(Self.ActiveBuffer());
                }
                else
                    if ((Self.FCalcFieldsSize != 0) && Self.FAutoCalcFields && F.FieldKind == TFieldKind.fkData) {
                    Self.CalculateFields(Self.ActiveBuffer());
                }
                F.Change();
            }
        }
        /// <summary>
        /// Every active nested dataset receives deParentScroll after the parent cursor is aligned,
        /// unless the parent is inserting. In block-read mode, where DataEvent passes nothing to
        /// sources, the sources are notified here through NotifyLinkTypes.
        /// </summary>
        private static void NotifyDataSetChange([In] ref h p, [In] TDataSet Self) {
            if ((Self.FNestedDataSets != null)) {
                if (Self.State != TDataSetState.dsInsert) {
                    Self.UpdateCursorPos();
                }
                {
                    int stop41 = (Self.FNestedDataSets.Count - 1);
                    for (int I = 0; I <= stop41; I ++) {
                        TDataSet NestedDataSet = (Self.FNestedDataSets).get_Items(I) as TDataSet;
                        if ((NestedDataSet.Active)) {
                            NestedDataSet.DataEvent(TDataEvent.deParentScroll, null);
                        }
                    }
                }
            }
            if ((Self.State == TDataSetState.dsBlockRead)) {
                {
                    int stop42 = (Self.FDataSources.Count - 1);
                    for (int I = 0; I <= stop42; I ++) {
                        (Self.FDataSources.get_Items(I) as TDataSource).NotifyLinkTypes(p.Event, p.Info, false);
                    }
                }
            }
        }
        /// <summary>
        /// Puts every active nested dataset into browse mode, posting or cancelling its pending
        /// edit, before the parent's own edit ends.
        /// </summary>
        private static void CheckNestedBrowseMode([In] TDataSet Self) {
            if ((Self.FNestedDataSets != null)) {
                {
                    int stop43 = (Self.FNestedDataSets.Count - 1);
                    for (int I = 0; I <= stop43; I ++) {
                        TDataSet NestedDataSet = (Self.FNestedDataSets).get_Items(I) as TDataSet;
                        if (NestedDataSet.Active) {
                            NestedDataSet.CheckBrowseMode();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds Delta to the first visible row of every active data link in the chain built by
        /// UpdateBufferCount, keeping their views on the same records after the window shifts. A
        /// Delta of 0 does nothing.
        /// </summary>
        private static void ShiftFirstRecords([In] TDataSet Self, int Delta) {
            if ((Delta) != 0) {
                TDataLink DL = Self.FFirstDataLink;
                if ((DL != null)) {
                    do  {
                        if (DL.Active) {
                            DL.FFirstRecord += Delta;
                        }
                        DL = DL.FNext;
                    }
                    while((DL != null));
                }
            }
        }
        /// <summary>
        /// Cancels pending edits in every active nested dataset, so Cancel on the parent discards
        /// child changes too.
        /// </summary>
        private static void CancelNestedDataSets([In] TDataSet Self) {
            if ((Self.FNestedDataSets != null)) {
                {
                    int stop44 = (Self.FNestedDataSets.Count - 1);
                    for (int I = 0; I <= stop44; I ++) {
                        TDataSet NestedDataSet = (Self.FNestedDataSets).get_Items(I) as TDataSet;
                        if (NestedDataSet.Active) {
                            NestedDataSet.Cancel();
                        }
                    }
                }
            }
        }
        [ComVisible(false), CLSCompliant(false)]
        public partial class ae : __na21253d601aa31a4612b438b {
            /// <summary>
            /// Metaclass for TDataSet: each instance records TDataSet's type handle, and the static
            /// constructor creates the shared fi instance and runs TDataSet's static constructor.
            /// __n44d8890f883820620ec58307 is the factory that CreateNestedDataSet calls through
            /// NestedDataSetClass, and its base version returns null.
            /// </summary>
            public ae() {
                FInstanceTypeHandle = typeof(TDataSet).TypeHandle;
            }
            static ae() {
                fi = new TDataSet.ae();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TDataSet).TypeHandle);
            }
            public virtual object __n44d8890f883820620ec58307(System.ComponentModel.Component AOwner) {
                return (null);
            }
            protected internal virtual void UpdateRegistry(bool Register, [In] string ClassID, [In] string ProgID) {
                TComponentHelper.UpdateRegistry(this, Register, ClassID, ProgID);
            }
        }
    }
}
