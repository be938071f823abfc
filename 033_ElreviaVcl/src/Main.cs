// Elrevia.VclDbRtl Main file

using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using Elrevia.Delphi;
using Elrevia.Delphi.Collections;
using Elrevia.Delphi.Units;
using Elrevia.Vcl;
using Elrevia.Vcl.Units;
using DBByteBuffer;

namespace Elrevia.Vcl
{
  // Aggregate Field Object
  // ======================
  //
  // The Aggregate field holds one aggregated value. The property
  // ResultType indicates the data type (Float, Currency, BCD or DateTime).
  // The expression property holds the aggregate for this field.

    [TUnitName("Elrevia.Vcl.Db")]
    public partial class TAggregateField : TField
    {
        
        [ComVisible(false)]
        [CLSCompliant(false)]
        public partial class MetaTAggregateField : TField.ad
        {
            public MetaTAggregateField()
            {
                FInstanceTypeHandle = typeof(TAggregateField).TypeHandle;
                FClassParent = TField.ad.fh;
            }
            static MetaTAggregateField()
            {
                hw = new TAggregateField.MetaTAggregateField();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TAggregateField).TypeHandle);
            }
            
            public override object __n44d8890f883820620ec58307(Component AOwner)
            {
                object @result = new TAggregateField(AOwner);
                return @result;
            }
        }
        
        
        internal virtual void SetHandle(object Value)
        {
            FHandle = Value;
        }
        
        /// <summary>
        /// Only a real change of Active triggers Reset; setting the current value again does
        /// nothing.
        /// </summary>
        internal void SetActive(bool Value)
        {
            if (Value != FActive)
            {
                FActive = Value;
                // FActive already holds the new value when Reset runs, so the dataset's
                // ResetAggField sees the field in its new state.
                try
                {
                    Reset();
                }
                catch (Exception Eh)
                {
                    // An object thrown that is not an Exception arrives wrapped in
                    // RuntimeWrappedException; the unwrapped object is stored in the shared static
                    // before the bare throw rethrows the original exception with its stack trace
                    // intact.
                    object E = Eh is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException) Eh).WrappedException : Eh;
                    Elrevia.Delphi.Units.System.__n27183e02080b4dd4d85181a9 = E;
                    // On failure Active always ends false rather than going back to its prior
                    // value. A failed switch to true and a failed switch to false both leave the
                    // field inactive.
                    FActive = false;
                    throw;
                }
            }
        }
        
        internal virtual object GetHandle()
        {
            return FHandle;
        }
        
        /// <summary>
        /// GroupingLevel changes roll back when Reset fails. Example: going from 0 to 2, a Reset
        /// that throws sets FGroupingLevel back to 0, and the caller still gets the exception.
        /// </summary>
        internal void SetGroupingLevel(int Value)
        {
            if (Value != FGroupingLevel)
            {
                // The old value is captured before the try block, so the catch block can always
                // restore it.
                int OldGroupingLevel = FGroupingLevel;
                try
                {
                    FGroupingLevel = Value;
                    Reset();
                }
                catch (Exception Eh)
                {
                    object E = Eh is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException) Eh).WrappedException : Eh;
                    Elrevia.Delphi.Units.System.__n27183e02080b4dd4d85181a9 = E;
                    FGroupingLevel = OldGroupingLevel;
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Null and empty names compare as equal here, so switching between them skips Reset.
        /// </summary>
        internal void SetIndexName(string Value)
        {
            string OldIndexName = default(string);
            if ((Value ?? "") != (FIndexName ?? ""))
            {
                try
                {
                    // The old name is captured before FIndexName is overwritten, so the rollback
                    // in the catch block restores exactly what was there.
                    OldIndexName = FIndexName;
                    FIndexName = Value;
                    Reset();
                }
                catch (Exception Eh)
                {
                    object E = Eh is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException) Eh).WrappedException : Eh;
                    Elrevia.Delphi.Units.System.__n27183e02080b4dd4d85181a9 = E;
                    FIndexName = OldIndexName;
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Works like SetIndexName: null and "" compare equal, a real change goes through Reset,
        /// and a Reset that throws puts the previous expression back.
        /// </summary>
        internal void SetExpression(string Value)
        {
            string OldExpression = default(string);
            if ((Value ?? "") != (FExpression ?? ""))
            {
                try
                {
                    OldExpression = FExpression;
                    FExpression = Value;
                    Reset();
                }
                catch (Exception Eh)
                {
                    object E = Eh is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException) Eh).WrappedException : Eh;
                    Elrevia.Delphi.Units.System.__n27183e02080b4dd4d85181a9 = E;
                    FExpression = OldExpression;
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Precision is clamped to the range 2..15 before it is compared. For example, 1 becomes 2,
        /// 20 becomes 15 and 8 stays 8.
        /// </summary>
        internal void SetPrecision(int Value)
        {
            if (Value < 2)
            {
                Value = 2;
            }
            
            if (Value > 15)
            {
                Value = 15;
            }
            
            // The comparison uses the clamped value, so setting 20 while Precision is already 15
            // raises no PropertyChanged. A precision change only notifies and never calls Reset.
            if (FPrecision != Value)
            {
                FPrecision = Value;
                PropertyChanged(false);
            }
        }
        
        /// <summary>
        /// The Currency flag only affects GetText when no display format applies. It chooses
        /// currency or fixed formatting with CurrencyDecimals digits.
        /// </summary>
        internal void SetCurrency(bool Value)
        {
            if (FCurrency != Value)
            {
                FCurrency = Value;
                PropertyChanged(false);
            }
        }
        
        /// <summary>
        /// The value comes from the dataset on every call; the field keeps no copy. VarToStr
        /// ignores Precision, Currency and DisplayFormat, which only GetText applies.
        /// </summary>
        protected internal override string GetAsString()
        {
            return Variants.VarToStr(DataSet.GetAggregateValue(this));
        }
        
        [return: Variant]
        protected internal override object GetAsVariant()
        {
            return DataSet.GetAggregateValue(this);
        }
        
        /// <summary>
        /// Picks the text form by FResultType: numeric types go through float formatting, date and
        /// time types go through date formatting, and anything else goes through VarToStr.
        /// </summary>
        protected internal override void GetText(ref string Text, bool DisplayText)
        {
            string Format = default(string);
            // Text starts empty, so a null aggregate value yields "".
            Text = "";
            object V = DataSet.GetAggregateValue(this);
            if (!Variants.VarIsNull(V))
            {
                TFloatFormat Format1;
                int Digits;
                TDateTime TempTDateTime1 = default(TDateTime);
                // Covers result types from ftFloat through ftBCD in enum order, plus ftFMTBcd and
                // ftSingle. Each is converted to double before formatting.
                if ((FResultType >= TFieldType.ftFloat && FResultType <= TFieldType.ftBCD) || FResultType == TFieldType.ftFMTBcd || FResultType == TFieldType.ftSingle)
                {
                    // DisplayFormat is used only for display text. Edit text (DisplayText false)
                    // always takes the default path below.
                    if (DisplayText)
                    {
                        Format = FDisplayFormat;
                    }
                    
                    // With no format, a currency field shown for display uses ffCurrency. For
                    // editing it uses ffFixed, so the text can be typed back. Both use FPrecision
                    // significant digits and CurrencyDecimals decimals.
                    if ((Format ?? "") == "")
                    {
                        if (FCurrency)
                        {
                            if (DisplayText)
                            {
                                Format1 = TFloatFormat.ffCurrency;
                            }
                            else
                            {
                                Format1 = TFloatFormat.ffFixed;
                            }
                            
                            Digits = SysUtils.CurrencyDecimals;
                        }
                        else
                        {
                            // Without currency, ffGeneral with 0 digits lets FPrecision alone
                            // limit the output. For example, at Precision 15 a value of 1/3 prints
                            // with up to 15 significant digits.
                            Format1 = TFloatFormat.ffGeneral;
                            Digits = 0;
                        }
                        
                        Text = SysUtils.FloatToStrF(System.Convert.ToDouble(V), Format1, FPrecision, Digits);
                    }
                    else
                    {
                        // A custom DisplayFormat goes to FormatFloat, so Precision and Currency
                        // play no part in this path.
                        Text = SysUtils.FormatFloat(Format, System.Convert.ToDouble(V));
                    }
                }
                else if (FResultType >= TFieldType.ftDate && FResultType <= TFieldType.ftDateTime)
                {
                    // The date branch covers result types from ftDate through ftDateTime in enum
                    // order. DisplayFormat wins only when the text is for display and the format
                    // is not empty.
                    if (DisplayText && (FDisplayFormat ?? "") != "")
                    {
                        Format = FDisplayFormat;
                    }
                    else
                    {
                        // The fallback format is chosen by DataType, not by FResultType. ftDate
                        // maps to ShortDateFormat and ftTime to LongTimeFormat. ftDateTime maps to
                        // ShortDateFormat only when the time part is zero; otherwise Format stays
                        // unset. Any other DataType, such as the ftUnknown set by the constructor,
                        // also leaves Format unset.
                        switch (DataType)
                        {
                            case TFieldType.ftDate:
                                Format = SysUtils.ShortDateFormat;
                                break;
                            case TFieldType.ftTime:
                                Format = SysUtils.LongTimeFormat;
                                break;
                            case TFieldType.ftDateTime:
                                TempTDateTime1 = ((TDateTime) V);
                                if (TempTDateTime1.Time() == (TDateTime) 0)
                                {
                                    Format = SysUtils.ShortDateFormat;
                                }
                                
                                break;
                        }
                    }
                    
                    SysUtils.DateTimeToString(ref Text, Format, (TDateTime) V);
                }
                else
                {
                    // Result types outside both groups get the plain variant-to-string conversion.
                    Text = Variants.VarToStr(V);
                }
            }
        }
        
        /// <summary>
        /// Pushes a changed aggregate definition to the owning dataset. SetActive,
        /// SetGroupingLevel, SetIndexName and SetExpression call it and roll back their own field
        /// if it throws.
        /// </summary>
        protected internal void Reset()
        {
            // Bit 1 of ComponentState marks loading. Property values streamed in during loading
            // therefore skip the dataset call entirely.
            const int LoadingState = 1;
            if (DataSet != null)
            {
                if (((int) TComponentHelper.get_ComponentState(this) & LoadingState) == 0)
                {
                    // With a designer attached, ResetAggField runs between BeginDesign and
                    // EndDesign. The finally block keeps the two paired even when ResetAggField
                    // throws.
                    if (DataSet.FDesigner != null)
                    {
                        DataSet.Designer.BeginDesign();
                        try
                        {
                            DataSet.ResetAggField(this);
                        }
                        finally
                        {
                            DataSet.Designer.EndDesign();
                        }
                    }
                    else
                    {
                        // Without a designer, only CheckInactive runs, and ResetAggField is not
                        // called. Any exception it raises reaches the setter, which then restores
                        // its previous value.
                        DataSet.CheckInactive();
                    }
                }
            }
        }
        
        /// <summary>
        /// Null and "" compare equal. A format change only raises PropertyChanged and does not
        /// reset the aggregate.
        /// </summary>
        protected internal void SetDisplayFormat([In] string Value)
        {
            if ((FDisplayFormat ?? "") != (Value ?? ""))
            {
                FDisplayFormat = Value;
                PropertyChanged(false);
            }
        }
        
        /// <summary>
        /// These defaults match the DefaultValue attributes on Visible (false), FieldKind
        /// (fkAggregate) and Precision (15). FPrecision is assigned directly, bypassing
        /// SetPrecision, which is fine because 15 is already inside the clamp range.
        /// </summary>
        public TAggregateField(Component AOwner) : base (AOwner)
        {
            SetDataType(TFieldType.ftUnknown);
            FVisible = false;
            FFieldKind = TFieldKind.fkAggregate;
            FPrecision = 15;
        }
        
    /// <summary>
    /// Get and set go through the virtual GetHandle and SetHandle, so a subclass can change where
    /// the handle lives. Setting it triggers no Reset.
    /// </summary>
    [Browsable(false)]
        public object Handle
        {
            get
            {
                return GetHandle();
            }
            set
            {
                SetHandle(value);
            }
        }
        
    /// <summary>
    /// The setter writes the field directly, with no Reset or notification. GetText reads it each
    /// time to choose its formatting branch.
    /// </summary>
    [Browsable(false)]
        public TFieldType ResultType
        {
            get
            {
                return FResultType;
            }
            set
            {
                FResultType = value;
            }
        }
        
    /// <summary>
    /// Hides the inherited Active so that writes pass through SetActive and its Reset and rollback.
    /// </summary>
    [Browsable(true)]
        [DefaultValue(false)]
        public new bool Active
        {
            get
            {
                return FActive;
            }
            set
            {
                SetActive(value);
            }
        }
        
    [Browsable(true)]
        [DefaultValue(false)]
        public new bool currency
        {
            get
            {
                return FCurrency;
            }
            set
            {
                SetCurrency(value);
            }
        }
        
    /// <summary>
    /// Written straight to FDisplayName with no change notification, unlike DisplayFormat.
    /// </summary>
    [Browsable(true)]
        public new string DisplayName
        {
            get
            {
                return FDisplayName;
            }
            set
            {
                FDisplayName = value;
            }
        }
        
    [Browsable(true)]
        public new string DisplayFormat
        {
            get
            {
                return FDisplayFormat;
            }
            [param: In]
            set
            {
                SetDisplayFormat(value);
            }
        }
        
    [Browsable(true)]
        public new string Expression
        {
            get
            {
                return FExpression;
            }
            set
            {
                SetExpression(value);
            }
        }
        
    /// <summary>
    /// Forwards to the base FieldKind. The default of fkAggregate matches what the constructor
    /// sets.
    /// </summary>
    [Browsable(true)]
        [DefaultValue(TFieldKind.fkAggregate)]
        public new TFieldKind FieldKind
        {
            get
            {
                return base.FieldKind;
            }
            set
            {
                base.FieldKind = value;
            }
        }
        
    /// <summary>
    /// Goes through SetGroupingLevel, so a change resets the aggregate and is undone if the reset
    /// throws.
    /// </summary>
    [Browsable(true)]
        [DefaultValue(0)]
        public new int GroupingLevel
        {
            get
            {
                return FGroupingLevel;
            }
            set
            {
                SetGroupingLevel(value);
            }
        }
        
    [Browsable(true)]
        public new string IndexName
        {
            get
            {
                return FIndexName;
            }
            set
            {
                SetIndexName(value);
            }
        }
        
    /// <summary>
    /// Values written here are clamped to 2..15 by SetPrecision.
    /// </summary>
    [Browsable(true)]
        [DefaultValue(15)]
        public new int Precision
        {
            get
            {
                return FPrecision;
            }
            set
            {
                SetPrecision(value);
            }
        }
        
    /// <summary>
    /// Default false mirrors the constructor, which sets FVisible to false.
    /// </summary>
    [DefaultValue(false)]
        [Browsable(true)]
        public new bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
            }
        }
        
        /// <summary>
        /// Forces the Db unit's class constructor to run before any TAggregateField static or
        /// instance member is used.
        /// </summary>
        static TAggregateField()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Vcl.Units.Db).TypeHandle);
        }
    }
    
    
  // This is the master/detail link for one-to-many relationships.
  // When the master dataset scrolls it calls OnMasterChange to notify
  // the detail dataset that contains the matching records.

    [TUnitName("Elrevia.Vcl.Db")]
    public partial class TMasterDataLink : TDetailDataLink
    {
        
        [ComVisible(false)]
        [CLSCompliant(false)]
        public partial class MetaTMasterDataLink : TDetailDataLink.bo
        {
            /// <summary>
            /// The meta object records the TMasterDataLink type handle and links FClassParent to
            /// the TDetailDataLink meta chain.
            /// </summary>
            public MetaTMasterDataLink()
            {
                FInstanceTypeHandle = typeof(TMasterDataLink).TypeHandle;
                FClassParent = TDetailDataLink.bo.gr;
            }
            /// <summary>
            /// Runs once: it creates the single meta instance and stores it in a static field, then
            /// forces TMasterDataLink's own static constructor, which loads the Db unit.
            /// </summary>
            static MetaTMasterDataLink()
            {
                hx = new TMasterDataLink.MetaTMasterDataLink();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TMasterDataLink).TypeHandle);
            }
            
            /// <summary>
            /// Declared virtual rather than override, so this factory starts a new slot taking a
            /// TDataSet. It returns a TMasterDataLink bound to that dataset as object.
            /// </summary>
            public virtual object __n44d8890f883820620ec58307(TDataSet DataSet)
            {
                object @result = new TMasterDataLink(DataSet);
                return @result;
            }
        }
        
        
        /// <summary>
        /// A changed field list is resolved at once through ActiveChanged. A bad name can therefore
        /// throw from here, after FFieldNames has already been updated.
        /// </summary>
        internal void SetFieldNames([In] string Value)
        {
            if ((FFieldNames ?? "") != (Value ?? ""))
            {
                FFieldNames = Value;
                ActiveChanged();
            }
        }
        
        /// <summary>
        /// Rebuilds FFields from FFieldNames against the link's DataSet, then tells the detail side
        /// what happened. OnMasterChange fires when fields were found. OnMasterDisable fires when
        /// the link is inactive or resolved no fields.
        /// </summary>
        protected internal override void ActiveChanged()
        {
            // Bit 8 of ComponentState marks a dataset being destroyed. No events fire while the
            // detail is torn down.
            const int DestroyingState = 8;
            // Clearing first means an inactive link leaves an empty list rather than stale field
            // references.
            FFields.Clear();
            if (Active)
            {
                try
                {
                    DataSet.GetFieldList(FFields, FFieldNames);
                }
                catch (Exception Eh)
                {
                    object E = Eh is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException) Eh).WrappedException : Eh;
                    Elrevia.Delphi.Units.System.__n27183e02080b4dd4d85181a9 = E;
                    // On a resolution failure the partly filled list is emptied and no event fires
                    // before the exception propagates.
                    FFields.Clear();
                    throw;
                }
            }
            
            // Events go out only when the detail dataset, FDataSet, is open.
            if (FDataSet.Active)
            {
                if (((int) TComponentHelper.get_ComponentState(FDataSet) & DestroyingState) == 0)
                {
                    // Example: an active link with FieldNames "" resolves zero fields, so the
                    // detail gets OnMasterDisable, not OnMasterChange.
                    if (Active && FFields.Count > 0)
                    {
                        if (FOnMasterChange != null)
                        {
                            FOnMasterChange(this);
                        }
                    }
                    else
                    {
                        if (FOnMasterDisable != null)
                        {
                            FOnMasterDisable(this);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Browse mode is only enforced on the detail when it is open; a closed detail is left
        /// alone.
        /// </summary>
        protected internal override void CheckBrowseMode()
        {
            if (FDataSet.Active)
            {
                FDataSet.CheckBrowseMode();
            }
        }
        
        /// <summary>
        /// Returns the detail dataset given to the constructor, not the master DataSet this link
        /// reads from.
        /// </summary>
        protected internal override TDataSet GetDetailDataSet()
        {
            return FDataSet;
        }
        
        /// <summary>
        /// A layout change re-resolves every field name and re-notifies, because earlier TField
        /// references in FFields may no longer match the master's fields.
        /// </summary>
        protected internal override void LayoutChanged()
        {
            ActiveChanged();
        }
        
        /// <summary>
        /// Forwards master record changes to the detail. Nothing fires while the master source is
        /// in dsSetKey, while the detail is closed, or when no link fields are resolved.
        /// </summary>
        protected internal override void RecordChanged(TField Field)
        {
            if (DataSource.State != TDataSetState.dsSetKey && FDataSet.Active && FFields.Count > 0)
            {
                // A null Field stands for a whole-record change and always notifies. Otherwise
                // only a change to one of the link fields does. For example, with FieldNames
                // "CustNo", editing a Name field raises nothing.
                if (Field == null || FFields.IndexOf(Field) >= 0)
                {
                    if (FOnMasterChange != null)
                    {
                        FOnMasterChange(this);
                    }
                }
            }
        }
        
        /// <summary>
        /// The field list is created with ownership false: it only refers to fields that belong to
        /// the master dataset.
        /// </summary>
        public TMasterDataLink(TDataSet DataSet)
        {
            FDataSet = DataSet;
            FFields = new TObjectList(false);
        }
        
    [TIdentifier("Destroy")]
        public override void Dispose()
        {
            // The Disposed_ flag makes a second Dispose call a no-op.
            if (!Disposed_)
            {
                // FreeAndNil needs a ref object variable, so the list goes through a local. The
                // as-cast then copies the resulting null back into FFields.
                object FieldsObject = FFields;
                SysUtils.FreeAndNil(ref FieldsObject);
                FFields = FieldsObject as TObjectList;
                // The base class is disposed only after this link's own list has been released.
                base.Dispose();
                Disposed_ = true;
            }
        }
        
    [Browsable(false)]
        public string FieldNames
        {
            get
            {
                return FFieldNames;
            }
            [param: In]
            set
            {
                SetFieldNames(value);
            }
        }
        
    /// <summary>
    /// Exposes the live internal list. Callers see it emptied and refilled by each ActiveChanged.
    /// </summary>
    [Browsable(false)]
        public TObjectList Fields
        {
            get
            {
                return FFields;
            }
        }
        
        /// <summary>
        /// The Synchronized accessors lock on this instance, so reads and writes of the handler do
        /// not interleave across threads.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TNotifyEvent get_OnMasterChange()
        {
            return FOnMasterChange;
        }
        
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnMasterChange(TNotifyEvent Value)
        {
            FOnMasterChange = Value;
        }
        
        /// <summary>
        /// Holds a single handler. Adding one replaces any earlier subscriber, and removing clears
        /// the slot whichever handler is passed.
        /// </summary>
        [Browsable(false)]
        public event TNotifyEvent OnMasterChange
        {
            
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                set_OnMasterChange(value);
            }
            
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                set_OnMasterChange(null);
            }
        }
        
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TNotifyEvent get_OnMasterDisable()
        {
            return FOnMasterDisable;
        }
        
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnMasterDisable(TNotifyEvent Value)
        {
            FOnMasterDisable = Value;
        }
        
        /// <summary>
        /// Same single-slot rule as OnMasterChange: the last handler added wins, and any remove
        /// leaves the event with no handler.
        /// </summary>
        [Browsable(false)]
        public event TNotifyEvent OnMasterDisable
        {
            
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                set_OnMasterDisable(value);
            }
            
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                set_OnMasterDisable(null);
            }
        }
        
        /// <summary>
        /// Makes sure the Db unit's class constructor has run before the link is used.
        /// </summary>
        static TMasterDataLink()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Vcl.Units.Db).TypeHandle);
        }
    }
    internal partial class TPositionedValue
    {
        
        [ComVisible(false)]
        [CLSCompliant(false)]
        public partial class MetaTPositionedValue : Elrevia.Delphi.__na21253d601aa31a4612b438b
        {
            /// <summary>
            /// Only the type handle is recorded; unlike metas of derived classes, no FClassParent
            /// is set, because this meta derives from the root meta class.
            /// </summary>
            public MetaTPositionedValue()
            {
                FInstanceTypeHandle = typeof(TPositionedValue).TypeHandle;
            }
            /// <summary>
            /// Creates the one meta instance, then runs TPositionedValue's static constructor.
            /// </summary>
            static MetaTPositionedValue()
            {
                fc = new TPositionedValue.MetaTPositionedValue();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TPositionedValue).TypeHandle);
            }
            
            /// <summary>
            /// Builds a TPositionedValue from a string and an integer position and returns it as
            /// object.
            /// </summary>
            public virtual object __n44d8890f883820620ec58307(string Val, int Pos)
            {
                object @result = new TPositionedValue(Val, Pos);
                return @result;
            }
        }
    }
    
    
    [TUnitName("Elrevia.Vcl.FMTBcd")]
    public partial class EBcdDivByZero : DivideByZeroException
    {
        
        [CLSCompliant(false)]
        [ComVisible(false)]
        public partial class MetaEBcdDivByZero : Elrevia.Delphi.__na21253d601aa31a4612b438b
        {
            /// <summary>
            /// EBcdDivByZero derives from DivideByZeroException, so its meta starts from the root
            /// meta class and sets no FClassParent.
            /// </summary>
            public MetaEBcdDivByZero()
            {
                FInstanceTypeHandle = typeof(EBcdDivByZero).TypeHandle;
            }
            /// <summary>
            /// The meta instance is stored before the exception class's static constructor is
            /// forced to run.
            /// </summary>
            static MetaEBcdDivByZero()
            {
                fd = new EBcdDivByZero.MetaEBcdDivByZero();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(EBcdDivByZero).TypeHandle);
            }
            
            /// <summary>
            /// The three overloads mirror the standard exception constructors: no arguments, a
            /// message, and a message with an inner exception.
            /// </summary>
            public virtual object __n44d8890f883820620ec58307()
            {
                object @result = new EBcdDivByZero();
                return @result;
            }
            
            public virtual object __n44d8890f883820620ec58307(string message)
            {
                object @result = new EBcdDivByZero(message);
                return @result;
            }
            
            public virtual object __n44d8890f883820620ec58307(string message, Exception innerException)
            {
                object @result = new EBcdDivByZero(message, innerException);
                return @result;
            }
        }
    }
    
    
    [TUnitName("Elrevia.Vcl.FMTBcd")]
    public partial class EBcdException : Exception
    {
        
        [CLSCompliant(false)]
        [ComVisible(false)]
        public partial class MetaEBcdException : Elrevia.Delphi.__na21253d601aa31a4612b438b
        {
            /// <summary>
            /// Root-level meta for EBcdException. EBcdOverflowException's meta later uses the
            /// instance made here as its parent.
            /// </summary>
            public MetaEBcdException()
            {
                FInstanceTypeHandle = typeof(EBcdException).TypeHandle;
            }
            /// <summary>
            /// Stores the single MetaEBcdException instance in fe. MetaEBcdOverflowException reads
            /// fe as its parent link.
            /// </summary>
            static MetaEBcdException()
            {
                fe = new EBcdException.MetaEBcdException();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(EBcdException).TypeHandle);
            }
            
            /// <summary>
            /// The factory overloads match EBcdException's constructors one to one, so a caller
            /// holding the meta can raise the exception with or without a message.
            /// </summary>
            public virtual object __n44d8890f883820620ec58307()
            {
                object @result = new EBcdException();
                return @result;
            }
            
            public virtual object __n44d8890f883820620ec58307(string message)
            {
                object @result = new EBcdException(message);
                return @result;
            }
            
            public virtual object __n44d8890f883820620ec58307(string message, Exception innerException)
            {
                object @result = new EBcdException(message, innerException);
                return @result;
            }
        }
    }
    
    
    [TUnitName("Elrevia.Vcl.FMTBcd")]
    public partial class EBcdOverflowException : EBcdException
    {
        
        [ComVisible(false)]
        [CLSCompliant(false)]
        public partial class MetaEBcdOverflowException : EBcdException.MetaEBcdException
        {
            /// <summary>
            /// Derives from MetaEBcdException, so creating through a reference typed as the base
            /// meta yields an EBcdOverflowException.
            /// </summary>
            public MetaEBcdOverflowException()
            {
                FInstanceTypeHandle = typeof(EBcdOverflowException).TypeHandle;
                // Reading fe triggers MetaEBcdException's static constructor if it has not run
                // yet, so the parent link is never read before it is set.
                FClassParent = EBcdException.MetaEBcdException.fe;
            }
            static MetaEBcdOverflowException()
            {
                ff = new EBcdOverflowException.MetaEBcdOverflowException();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(EBcdOverflowException).TypeHandle);
            }
            
            /// <summary>
            /// The three overrides replace the base meta's factories, so the overflow type is what
            /// gets created.
            /// </summary>
            public virtual object __n44d8890f883820620ec58307()
            {
                object @result = new EBcdOverflowException();
                return @result;
            }
            
            public virtual object __n44d8890f883820620ec58307(string message)
            {
                object @result = new EBcdOverflowException(message);
                return @result;
            }
            
            public virtual object __n44d8890f883820620ec58307(string message, Exception innerException)
            {
                object @result = new EBcdOverflowException(message, innerException);
                return @result;
            }
        }
    }
}

namespace DBByteBuffer
{
    
    
  // <summary>
  // TDBByteBuffer defines a byte buffer class.
  // </summary>

    [TUnitName("DBByteBuffer")]
    public partial class TDBByteBuffer : IDisposable
    {
        
        [ComVisible(false)]
        [CLSCompliant(false)]
        public partial class MetaTDBByteBuffer : Elrevia.Delphi.__na21253d601aa31a4612b438b
        {
            /// <summary>
            /// Root-level meta for the byte buffer; only the type handle is recorded.
            /// </summary>
            public MetaTDBByteBuffer()
            {
                FInstanceTypeHandle = typeof(TDBByteBuffer).TypeHandle;
            }
            static MetaTDBByteBuffer()
            {
                // The stored instance is created before TDBByteBuffer's static constructor is
                // forced to run.
                fg = new TDBByteBuffer.MetaTDBByteBuffer();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TDBByteBuffer).TypeHandle);
            }
            
            /// <summary>
            /// Three creation paths exist: an empty buffer, a buffer over a given byte array, or a
            /// buffer with an initial capacity.
            /// </summary>
            public virtual object __n44d8890f883820620ec58307()
            {
                object @result = new TDBByteBuffer();
                return @result;
            }
            
            public virtual object __n44d8890f883820620ec58307(byte[] Buffer)
            {
                object @result = new TDBByteBuffer(Buffer);
                return @result;
            }
            
            public virtual object __n44d8890f883820620ec58307(int Capacity)
            {
                object @result = new TDBByteBuffer(Capacity);
                return @result;
            }
        }
    }
}

namespace Elrevia.Vcl
{
    
    
    [TUnitName("Elrevia.Vcl.Db")]
    public partial class TFields : IDisposable
    {
        
        [CLSCompliant(false)]
        [ComVisible(false)]
        public partial class MetaTFields : Elrevia.Delphi.__na21253d601aa31a4612b438b
        {
            /// <summary>
            /// Records the TFields type handle; no parent link is set, because TFields derives from
            /// no meta-bearing base.
            /// </summary>
            public MetaTFields()
            {
                FInstanceTypeHandle = typeof(TFields).TypeHandle;
            }
            static MetaTFields()
            {
                fj = new TFields.MetaTFields();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TFields).TypeHandle);
            }
            
            /// <summary>
            /// Builds a TFields collection bound to the dataset passed in.
            /// </summary>
            public virtual object __n44d8890f883820620ec58307(TDataSet ADataSet)
            {
                object @result = new TFields(ADataSet);
                return @result;
            }
        }
    }
    
    
    [TUnitName("Elrevia.Vcl.Db")]
    public partial class TNamedItem : TCollectionItem
    {
        
        [CLSCompliant(false)]
        [ComVisible(false)]
        public partial class MetaTNamedItem : TCollectionItem.__n60825413b35711fca7359582
        {
            /// <summary>
            /// Links to the TCollectionItem meta chain, so TNamedItem is treated as a collection
            /// item subclass.
            /// </summary>
            public MetaTNamedItem()
            {
                FInstanceTypeHandle = typeof(TNamedItem).TypeHandle;
                FClassParent = TCollectionItem.__n60825413b35711fca7359582.__nb235c1e93c71e7796b98d39c;
            }
            static MetaTNamedItem()
            {
                // The instance stored in fk here is the parent that MetaTFieldDef reads in its
                // constructor.
                fk = new TNamedItem.MetaTNamedItem();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TNamedItem).TypeHandle);
            }
            
            /// <summary>
            /// Overrides the item factory, so a collection creating items through this meta gets
            /// TNamedItem objects.
            /// </summary>
            public override object __n44d8890f883820620ec58307(TCollection Collection)
            {
                object @result = new TNamedItem(Collection);
                return @result;
            }
        }
    }
    
    
    [TUnitName("Elrevia.Vcl.Db")]
    public partial class TFieldsEnumerator
    {
        
        [ComVisible(false)]
        [CLSCompliant(false)]
        public partial class MetaTFieldsEnumerator : Elrevia.Delphi.__na21253d601aa31a4612b438b
        {
            /// <summary>
            /// Root-level meta: the enumerator has no meta-bearing base class.
            /// </summary>
            public MetaTFieldsEnumerator()
            {
                FInstanceTypeHandle = typeof(TFieldsEnumerator).TypeHandle;
            }
            static MetaTFieldsEnumerator()
            {
                fm = new TFieldsEnumerator.MetaTFieldsEnumerator();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TFieldsEnumerator).TypeHandle);
            }
            
            /// <summary>
            /// Builds an enumerator over the given TFields and returns it as object.
            /// </summary>
            public virtual object __n44d8890f883820620ec58307(TFields AFields)
            {
                object @result = new TFieldsEnumerator(AFields);
                return @result;
            }
        }
    }
    
    
    [TUnitName("Elrevia.Vcl.Db")]
    public partial class TFieldDef : TNamedItem
    {
        
        [CLSCompliant(false)]
        [ComVisible(false)]
        public partial class MetaTFieldDef : TNamedItem.MetaTNamedItem
        {
            /// <summary>
            /// TFieldDef extends TNamedItem, and its meta extends TNamedItem's meta, keeping both
            /// hierarchies parallel.
            /// </summary>
            public MetaTFieldDef()
            {
                FInstanceTypeHandle = typeof(TFieldDef).TypeHandle;
                // Reading fk forces MetaTNamedItem's static constructor first, so the parent link
                // is set by the time it is read.
                FClassParent = TNamedItem.MetaTNamedItem.fk;
            }
            static MetaTFieldDef()
            {
                fo = new TFieldDef.MetaTFieldDef();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TFieldDef).TypeHandle);
            }
            
            /// <summary>
            /// Creates a fully described field definition from its owner, name, data type, size,
            /// required flag and field number.
            /// </summary>
            public override object __n44d8890f883820620ec58307(TFieldDefs Owner, [In] string Name, TFieldType DataType, int Size, bool Required, int FieldNo)
            {
                object @result = new TFieldDef(Owner, Name, DataType, Size, Required, FieldNo);
                return @result;
            }
            
            /// <summary>
            /// The collection-only overload lets a TCollection add TFieldDef items through the
            /// generic item path.
            /// </summary>
            public override object __n44d8890f883820620ec58307(TCollection Collection)
            {
                object @result = new TFieldDef(Collection);
                return @result;
            }
        }
    }
    
    
  // TDataSetDesigner - Manages a dataSet's designtime state

    [TUnitName("Elrevia.Vcl.Db")]
    public partial class TDataSetDesigner : IDisposable
    {
        
        [CLSCompliant(false)]
        [ComVisible(false)]
        public partial class MetaTDataSetDesigner : Elrevia.Delphi.__na21253d601aa31a4612b438b
        {
            /// <summary>
            /// Root-level meta for the designer; only the type handle is recorded.
            /// </summary>
            public MetaTDataSetDesigner()
            {
                FInstanceTypeHandle = typeof(TDataSetDesigner).TypeHandle;
            }
            static MetaTDataSetDesigner()
            {
                fq = new TDataSetDesigner.MetaTDataSetDesigner();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TDataSetDesigner).TypeHandle);
            }
            
            /// <summary>
            /// Builds a designer bound to one dataset.
            /// </summary>
            public virtual object __n44d8890f883820620ec58307(TDataSet DataSet)
            {
                object @result = new TDataSetDesigner(DataSet);
                return @result;
            }
        }
    }
    
    
    [TUnitName("Elrevia.Vcl.Db")]
    public partial class TLookupList : TObjectList
    {
        
        [ComVisible(false)]
        [CLSCompliant(false)]
        public partial class MetaTLookupList : TObjectList.__nbc038c68219c841419d8eb42
        {
            /// <summary>
            /// Links into the TObjectList meta chain, since TLookupList derives from TObjectList.
            /// </summary>
            public MetaTLookupList()
            {
                FInstanceTypeHandle = typeof(TLookupList).TypeHandle;
                FClassParent = TObjectList.__nbc038c68219c841419d8eb42.__nb235c1e93c71e7796b98d39c;
            }
            static MetaTLookupList()
            {
                fr = new TLookupList.MetaTLookupList();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TLookupList).TypeHandle);
            }
            
            /// <summary>
            /// Two factories exist: one with no arguments, and one that passes AOwnsObjects on to
            /// the list constructor.
            /// </summary>
            public virtual object __n44d8890f883820620ec58307()
            {
                object @result = new TLookupList();
                return @result;
            }
            
            public virtual object __n44d8890f883820620ec58307(bool AOwnsObjects)
            {
                object @result = new TLookupList(AOwnsObjects);
                return @result;
            }
        }
    }
    
    
    [TUnitName("Elrevia.Vcl.Db")]
    public partial class TLookupListEntry
    {
        
        [CLSCompliant(false)]
        [ComVisible(false)]
        public partial class MetaTLookupListEntry : Elrevia.Delphi.__na21253d601aa31a4612b438b
        {
            /// <summary>
            /// Root-level meta for a key and value pair.
            /// </summary>
            public MetaTLookupListEntry()
            {
                FInstanceTypeHandle = typeof(TLookupListEntry).TypeHandle;
            }
            static MetaTLookupListEntry()
            {
                fs = new TLookupListEntry.MetaTLookupListEntry();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TLookupListEntry).TypeHandle);
            }
            
            /// <summary>
            /// Both arguments are variants, so any key and value type passes through unchanged to
            /// the entry.
            /// </summary>
            public virtual object __n44d8890f883820620ec58307([In] [Variant] object AKey, [In] [Variant] object AValue)
            {
                object @result = new TLookupListEntry(AKey, AValue);
                return @result;
            }
        }
    }
    
    
    [TUnitName("Elrevia.Vcl.Db")]
    public abstract partial class TFlatList : TStringList
    {
        
        [ComVisible(false)]
        [CLSCompliant(false)]
        public partial class MetaTFlatList : TStringList.__nc06299aa81f37dc9f40982cd
        {
            /// <summary>
            /// TFlatList derives from TStringList, so its meta links into the TStringList meta
            /// chain.
            /// </summary>
            public MetaTFlatList()
            {
                FInstanceTypeHandle = typeof(TFlatList).TypeHandle;
                FClassParent = TStringList.__nc06299aa81f37dc9f40982cd.__nb235c1e93c71e7796b98d39c;
            }
            static MetaTFlatList()
            {
                // The instance stored in fv is the parent that MetaTFieldList reads.
                fv = new TFlatList.MetaTFlatList();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TFlatList).TypeHandle);
            }
            
            /// <summary>
            /// TFlatList is abstract, so this base factory returns null instead of an instance.
            /// Concrete metas such as MetaTFieldList override it to build a real list.
            /// </summary>
            public virtual object __n44d8890f883820620ec58307(TDataSet ADataSet)
            {
                object @result = null;
                return @result;
            }
        }
    }
    
    
    [TUnitName("Elrevia.Vcl.Db")]
    public partial class TFieldList : TFlatList
    {
        
        [ComVisible(false)]
        [CLSCompliant(false)]
        public partial class MetaTFieldList : TFlatList.MetaTFlatList
        {
            /// <summary>
            /// Extends the abstract flat-list meta with a concrete class.
            /// </summary>
            public MetaTFieldList()
            {
                FInstanceTypeHandle = typeof(TFieldList).TypeHandle;
                // Reading fv runs MetaTFlatList's static constructor first if it has not run yet.
                FClassParent = TFlatList.MetaTFlatList.fv;
            }
            static MetaTFieldList()
            {
                fw = new TFieldList.MetaTFieldList();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TFieldList).TypeHandle);
            }
            
            /// <summary>
            /// Overrides the null-returning base factory, so creating through a flat-list meta that
            /// is actually this one yields a TFieldList for the dataset.
            /// </summary>
            public override object __n44d8890f883820620ec58307(TDataSet ADataSet)
            {
                object @result = new TFieldList(ADataSet);
                return @result;
            }
        }
    }
    
    
  //=============================================================================
  // TCheckConstraint
  //=============================================================================
  // The TCheckConstraints collection owns the TCheckConstraint items.

    [TUnitName("Elrevia.Vcl.Db")]
    public partial class TCheckConstraints : TCollection
    {
        
        [ComVisible(false)]
        [CLSCompliant(false)]
        public partial class MetaTCheckConstraints : TCollection.__n9b6f30f05d18bef4c68d63d9
        {
            /// <summary>
            /// Collection meta for the check-constraint list, linked into the TCollection meta
            /// chain.
            /// </summary>
            public MetaTCheckConstraints()
            {
                FInstanceTypeHandle = typeof(TCheckConstraints).TypeHandle;
                FClassParent = TCollection.__n9b6f30f05d18bef4c68d63d9.__nb235c1e93c71e7796b98d39c;
            }
            static MetaTCheckConstraints()
            {
                ga = new TCheckConstraints.MetaTCheckConstraints();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TCheckConstraints).TypeHandle);
            }
            
            /// <summary>
            /// Overrides the owner-based factory. The owner is passed through as a
            /// MarshalByRefObject.
            /// </summary>
            public override object __n44d8890f883820620ec58307(MarshalByRefObject Owner)
            {
                object @result = new TCheckConstraints(Owner);
                return @result;
            }
        }
    }
    
    
    [TUnitName("Elrevia.Vcl.Db")]
    public partial class TCheckConstraint : TCollectionItem
    {
        
        [ComVisible(false)]
        [CLSCompliant(false)]
        public partial class MetaTCheckConstraint : TCollectionItem.__n60825413b35711fca7359582
        {
            /// <summary>
            /// Item meta for a single constraint, linked into the TCollectionItem meta chain.
            /// </summary>
            public MetaTCheckConstraint()
            {
                FInstanceTypeHandle = typeof(TCheckConstraint).TypeHandle;
                FClassParent = TCollectionItem.__n60825413b35711fca7359582.__nb235c1e93c71e7796b98d39c;
            }
            static MetaTCheckConstraint()
            {
                gb = new TCheckConstraint.MetaTCheckConstraint();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TCheckConstraint).TypeHandle);
            }
            
            /// <summary>
            /// Lets TCheckConstraints create its items through the generic collection-item path.
            /// </summary>
            public override object __n44d8890f883820620ec58307(TCollection Collection)
            {
                object @result = new TCheckConstraint(Collection);
                return @result;
            }
        }
    }
    
    
  // Params

    [TUnitName("Elrevia.Vcl.Db")]
    public partial class TParams : TCollection
    {
        
        [ComVisible(false)]
        [CLSCompliant(false)]
        public partial class MetaTParams : TCollection.__n9b6f30f05d18bef4c68d63d9
        {
            /// <summary>
            /// Collection meta for parameter lists.
            /// </summary>
            public MetaTParams()
            {
                FInstanceTypeHandle = typeof(TParams).TypeHandle;
                FClassParent = TCollection.__n9b6f30f05d18bef4c68d63d9.__nb235c1e93c71e7796b98d39c;
            }
            static MetaTParams()
            {
                gc = new TParams.MetaTParams();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TParams).TypeHandle);
            }
            
            /// <summary>
            /// Three creation paths exist: with an owner, with nothing, or with the meta of the
            /// item class the collection should hold.
            /// </summary>
            public virtual object __n44d8890f883820620ec58307(MarshalByRefObject Owner)
            {
                object @result = new TParams(Owner);
                return @result;
            }
            
            public virtual object __n44d8890f883820620ec58307()
            {
                object @result = new TParams();
                return @result;
            }
            
            public virtual object __n44d8890f883820620ec58307([TAliasType(typeof(TCollectionItem.__n60825413b35711fca7359582))] TCollectionItem.__n60825413b35711fca7359582 ItemClass)
            {
                object @result = new TParams(ItemClass);
                return @result;
            }
        }
    }
    
    
    [TUnitName("Elrevia.Vcl.Db")]
    public partial class TParam : TCollectionItem
    {
        
        [CLSCompliant(false)]
        [ComVisible(false)]
        public partial class MetaTParam : TCollectionItem.__n60825413b35711fca7359582
        {
            /// <summary>
            /// Item meta for a single parameter.
            /// </summary>
            public MetaTParam()
            {
                FInstanceTypeHandle = typeof(TParam).TypeHandle;
                FClassParent = TCollectionItem.__n60825413b35711fca7359582.__nb235c1e93c71e7796b98d39c;
            }
            static MetaTParam()
            {
                gd = new TParam.MetaTParam();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TParam).TypeHandle);
            }
            
            /// <summary>
            /// The collection overload serves generic item creation. The second overload builds a
            /// parameter for a given TParams with an explicit parameter type.
            /// </summary>
            public override object __n44d8890f883820620ec58307(TCollection Collection)
            {
                object @result = new TParam(Collection);
                return @result;
            }
            
            public virtual object __n44d8890f883820620ec58307(TParams AParams, TParamType AParamType)
            {
                object @result = new TParam(AParams, AParamType);
                return @result;
            }
        }
    }
    
    
    [TUnitName("Elrevia.Vcl.Db")]
    public partial class TParamObject : IParamObject, IDisposable
    {
        
        [ComVisible(false)]
        [CLSCompliant(false)]
        public partial class MetaTParamObject : Elrevia.Delphi.__na21253d601aa31a4612b438b
        {
            /// <summary>
            /// Root-level meta for parameter object wrappers.
            /// </summary>
            public MetaTParamObject()
            {
                FInstanceTypeHandle = typeof(TParamObject).TypeHandle;
            }
            static MetaTParamObject()
            {
                ge = new TParamObject.MetaTParamObject();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TParamObject).TypeHandle);
            }
            
            /// <summary>
            /// Passes the wrapped object, its field type and the AInstanceOwner flag straight to
            /// the constructor.
            /// </summary>
            public virtual object __n44d8890f883820620ec58307(object AObject, TFieldType ADataType, bool AInstanceOwner)
            {
                object @result = new TParamObject(AObject, ADataType, AInstanceOwner);
                return @result;
            }
        }
    }
    
    
    [TUnitName("Elrevia.Vcl.Db")]
    public partial class TParamStreamObject : TParamObject, IParamStreamObject, IParamObject
    {
        
        [CLSCompliant(false)]
        [ComVisible(false)]
        public partial class MetaTParamStreamObject : TParamObject.MetaTParamObject
        {
            /// <summary>
            /// Extends the TParamObject meta, so stream parameters share its factory signature.
            /// </summary>
            public MetaTParamStreamObject()
            {
                FInstanceTypeHandle = typeof(TParamStreamObject).TypeHandle;
                // Reading ge forces MetaTParamObject's static constructor first, so the parent
                // link is always set.
                FClassParent = TParamObject.MetaTParamObject.ge;
            }
            static MetaTParamStreamObject()
            {
                gf = new TParamStreamObject.MetaTParamStreamObject();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TParamStreamObject).TypeHandle);
            }
            
            /// <summary>
            /// Overrides the base factory, so creating through a TParamObject meta reference that
            /// holds this meta yields a TParamStreamObject.
            /// </summary>
            public override object __n44d8890f883820620ec58307(object AObject, TFieldType ADataType, bool AInstanceOwner)
            {
                object @result = new TParamStreamObject(AObject, ADataType, AInstanceOwner);
                return @result;
            }
        }
    }
}
