using System;
using Elrevia.Delphi;

namespace Elrevia.Vcl
{
    public enum TDataSetState { dsInactive, dsBrowse, dsEdit, dsInsert, dsSetKey, dsCalcFields, dsFilter, dsNewValue, dsOldValue, dsCurValue, dsBlockRead, dsInternalCalc, dsOpening }

    public enum TDataEvent { deFieldChange, deRecordChange, deDataSetChange, deDataSetScroll, deLayoutChange, deUpdateRecord, deUpdateState, deCheckBrowseMode, dePropertyChange, deFieldListChange, deFocusControl, deParentScroll, deConnectChange, deReconcileError, deDisabledStateChange }

    public enum TFieldType { ftUnknown, ftString, ftSmallint, ftInteger, ftWord, ftBoolean, ftFloat, ftCurrency, ftBCD, ftDate, ftTime, ftDateTime, ftBytes, ftVarBytes, ftAutoInc, ftBlob, ftMemo, ftGraphic, ftFmtMemo, ftParadoxOle, ftDBaseOle, ftTypedBinary, ftCursor, ftFixedChar, ftWideString, ftLargeint, ftADT, ftArray, ftReference, ftDataSet, ftOraBlob, ftOraClob, ftVariant, ftInterface, ftIDispatch, ftGuid, ftTimeStamp, ftFMTBcd, ftFixedWideChar, ftWideMemo, ftOraTimeStamp, ftOraInterval, ftLongWord, ftShortint, ftByte, ftExtended, ftConnection, ftParams, ftStream, ftTimeStampOffset, ftObject, ftSingle }

    public enum TFieldKind { fkData, fkCalculated, fkLookup, fkInternalCalc, fkAggregate }

    [Flags]
    public enum TFieldAttributes { faHiddenCol = 1, faReadonly = 2, faRequired = 4, faLink = 8, faUnNamed = 16, faFixed = 32 }

    [Flags]
    public enum TFilterOptions { foCaseInsensitive = 1, foNoPartialCompare = 2 }

    [Flags]
    public enum TLocateOptions { loCaseInsensitive = 1, loPartialKey = 2 }

    [Flags]
    public enum TResyncMode { rmExact = 1, rmCenter = 2 }

    [Flags]
    public enum TIndexOptions { ixPrimary = 1, ixUnique = 2, ixDescending = 4, ixCaseInsensitive = 8, ixExpression = 16, ixNonMaintained = 32 }

    [Flags]
    public enum TParserOptions { poExtSyntax = 1, poAggregate = 2, poDefaultExpr = 4, poUseOrigNames = 8, poFieldNameGiven = 16, poFieldDepend = 32 }

    public enum TGetMode { gmCurrent, gmNext, gmPrior }

    public enum TGetResult { grOK, grBOF, grEOF, grError }

    public enum TBookmarkFlag { bfCurrent, bfBOF, bfEOF, bfInserted }

    public enum TUpdateKind { ukModify, ukInsert, ukDelete }

    public enum TUpdateStatus { usUnmodified, usModified, usInserted, usDeleted }

    public enum TBlobStreamMode { bmRead, bmWrite, bmReadWrite }

    public enum TDataAction { daFail, daAbort, daRetry }

    public enum TParamType { ptUnknown, ptInput, ptOutput, ptInputOutput, ptResult }

    public enum TPSCommandType { ctUnknown, ctQuery, ctTable, ctStoredProc, ctSelect, ctInsert, ctUpdate, ctDelete, ctDDL }

    [Flags]
    public enum TGroupPosInd { gbFirst = 1, gbMiddle = 2, gbLast = 4 }

    public enum TExprNodeKind { enField, enConst, enOperator, enFunc }

    public enum NODEClass { nodeNULL, nodeUNARY, nodeBINARY, nodeCOMPARE, nodeFIELD, nodeCONST, nodeTUPLE, nodeCONTINUE, nodeUDF, nodeLIST, nodeFUNC, nodeLISTELEM }

    public enum TCANOperator { coNOTDEFINED, coISBLANK, coNOTBLANK, coEQ, coNE, coGT, coLT, coGE, coLE, coNOT, coAND, coOR, coTUPLE2, coFIELD2, coCONST2, coMINUS, coADD, coSUB, coMUL, coDIV, coMOD, coREM, coSUM, coCOUNT, coMIN, coMAX, coAVG, coCONT, coUDF2, coCONTINUE2, coLIKE, coIN, coLIST2, coUPPER, coLOWER, coFUNC2, coLISTELEM2, coASSIGN }

    public delegate void TDataSetNotifyEvent(TDataSet DataSet);
    public delegate void TDataSetErrorEvent(TDataSet DataSet, EDatabaseError E, ref TDataAction Action);
    public delegate void TFilterRecordEvent(TDataSet DataSet, ref bool Accept);
    public delegate void TDataChangeEvent(object Sender, TField Field);
    public delegate void TDataOperation();
    public delegate void TFieldNotifyEvent(TField Sender);
    public delegate void TLoginEvent(object Sender, string Username, string Password);
    public delegate void TConnectChangeEvent(object Sender, bool Connecting);

    /// <summary>A database error: what the data set, its fields and definitions raise.</summary>
    public class EDatabaseError : Exception
    {
        public EDatabaseError(string Message) : base(Message) { }
    }

    /// <summary>An error of one record's update, with its context and the error it came from.</summary>
    public class EUpdateError : EDatabaseError
    {
        public EUpdateError(string Message, string Context, int ErrorCode, int PreviousError, Exception OriginalException) : base(Message)
        {
            this.Context = Context;
            this.ErrorCode = ErrorCode;
            this.PreviousError = PreviousError;
            this.OriginalException = OriginalException;
        }

        public string Context { get; private set; }
        public int ErrorCode { get; private set; }
        public int PreviousError { get; private set; }
        public Exception OriginalException { get; private set; }
    }

    /// <summary>What a provider asks of the data set it resolves through.</summary>
    public interface IProviderSupport
    {
        void PSEndTransaction(bool Commit);
        void PSExecute();
        int PSExecuteStatement(string ASQL, TParams AParams, ref object ResultSet);
        void PSGetAttributes(TList List);
        string PSGetCommandText();
        TPSCommandType PSGetCommandType();
        TIndexDef PSGetDefaultOrder();
        TIndexDefs PSGetIndexDefs(TIndexOptions IndexTypes);
        string PSGetKeyFields();
        TParams PSGetParams();
        string PSGetQuoteChar();
        string PSGetTableName();
        EUpdateError PSGetUpdateException(Exception E, EUpdateError Prev);
        bool PSInTransaction();
        bool PSIsSQLBased();
        bool PSIsSQLSupported();
        void PSReset();
        void PSSetCommandText(string CommandText);
        void PSSetParams(TParams AParams);
        void PSStartTransaction();
        bool PSUpdateRecord(TUpdateKind UpdateKind, TDataSet Delta);
    }

    public interface IParamObject
    {
    }

    public interface IParamStreamObject : IParamObject
    {
    }
}
