using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Elrevia.Delphi;
using Elrevia.Vcl.Units;

namespace DBByteBuffer
{
    /// <summary>A growing byte buffer.</summary>
    public partial class TDBByteBuffer
    {
        internal byte[] FBuffer;
        internal int FCount;

        public TDBByteBuffer() : this(16) { }
        public TDBByteBuffer(byte[] Buffer) { FBuffer = Buffer ?? new byte[0]; FCount = FBuffer.Length; }
        public TDBByteBuffer(int Capacity) { FBuffer = new byte[Math.Max(Capacity, 0)]; }

        public void Dispose() { FBuffer = null; FCount = 0; }

        public partial class MetaTDBByteBuffer
        {
            public static MetaTDBByteBuffer fg;
        }
    }
}

namespace Elrevia.Vcl
{
    /// <summary>A string value and the place it was found at.</summary>
    internal partial class TPositionedValue
    {
        internal string FValue;
        internal int FPosition;

        public TPositionedValue(string Val, int Pos) { FValue = Val; FPosition = Pos; }

        public partial class MetaTPositionedValue
        {
            public static MetaTPositionedValue fc;
        }
    }

    public partial class EBcdException
    {
        public EBcdException() { }
        public EBcdException(string message) : base(message) { }
        public EBcdException(string message, Exception innerException) : base(message, innerException) { }

        public partial class MetaEBcdException
        {
            public static MetaEBcdException fe;
        }
    }

    public partial class EBcdOverflowException
    {
        public EBcdOverflowException() { }
        public EBcdOverflowException(string message) : base(message) { }
        public EBcdOverflowException(string message, Exception innerException) : base(message, innerException) { }

        public partial class MetaEBcdOverflowException
        {
            public static MetaEBcdOverflowException ff;
        }
    }

    public partial class EBcdDivByZero
    {
        public EBcdDivByZero() { }
        public EBcdDivByZero(string message) : base(message) { }
        public EBcdDivByZero(string message, Exception innerException) : base(message, innerException) { }

        public partial class MetaEBcdDivByZero
        {
            public static MetaEBcdDivByZero fd;
        }
    }

    /// <summary>TCheckConstraint: a record-level constraint (its SQL text and error message).</summary>
    public partial class TCheckConstraint
    {
        internal string FCustomConstraint = "";
        internal string FErrorMessage = "";
        internal string FImportedConstraint = "";
        internal bool FFromDictionary;

        public TCheckConstraint(TCollection Collection) : base(Collection) { }

        public override void Assign(MarshalByRefObject Source)
        {
            TCheckConstraint Other = Source as TCheckConstraint;
            if (Other == null)
            {
                base.Assign(Source);
                return;
            }
            FCustomConstraint = Other.FCustomConstraint;
            FErrorMessage = Other.FErrorMessage;
            FImportedConstraint = Other.FImportedConstraint;
            FFromDictionary = Other.FFromDictionary;
        }

        public partial class MetaTCheckConstraint
        {
            public static MetaTCheckConstraint gb;
        }
    }

    /// <summary>TCheckConstraints: the record-level constraints of a data set.</summary>
    public partial class TCheckConstraints
    {
        internal MarshalByRefObject FOwner;

        public TCheckConstraints(MarshalByRefObject Owner) : base(new TCheckConstraint.MetaTCheckConstraint())
        {
            FOwner = Owner;
        }

        protected internal override MarshalByRefObject GetOwner() { return FOwner; }
    }

    /// <summary>TParam: a parameter of a command: name, type and value.</summary>
    public partial class TParam
    {
        internal string FName = "";
        internal TParamType FParamType;
        internal TFieldType FDataType;
        internal object FValue;

        public TParam(TCollection Collection) : base(Collection) { }

        public TParam(TParams AParams, TParamType AParamType) : base(AParams)
        {
            FParamType = AParamType;
        }

        public string Name { get { return FName; } set { FName = value ?? ""; } }
        public TParamType ParamType { get { return FParamType; } set { FParamType = value; } }
        public TFieldType DataType { get { return FDataType; } set { FDataType = value; } }
        public object Value { get { return FValue; } set { FValue = value; } }
        public bool IsNull { get { return FValue == null || FValue is DBNull; } }

        public override void Assign(MarshalByRefObject Source)
        {
            TParam Other = Source as TParam;
            if (Other == null)
            {
                base.Assign(Source);
                return;
            }
            FName = Other.FName;
            FParamType = Other.FParamType;
            FDataType = Other.FDataType;
            FValue = Other.FValue;
        }

        public partial class MetaTParam
        {
            public static MetaTParam gd;
        }
    }

    /// <summary>TParams: the parameters of a command.</summary>
    public partial class TParams
    {
        internal MarshalByRefObject FOwner;

        public TParams() : this((MarshalByRefObject) null) { }

        public TParams(MarshalByRefObject Owner) : base(new TParam.MetaTParam())
        {
            FOwner = Owner;
        }

        public TParams(TCollectionItem.__n60825413b35711fca7359582 ItemClass) : base(ItemClass) { }

        public TParam this[int Index] { get { return (TParam) GetItem(Index); } }

        protected internal override MarshalByRefObject GetOwner() { return FOwner; }
    }

    /// <summary>TParamObject: an object held as a parameter value, freed with the holder when it owns it.</summary>
    public partial class TParamObject
    {
        internal object FInstance;
        internal TFieldType FDataType;
        internal bool FInstanceOwner;
        protected internal bool Disposed_;

        public TParamObject(object AObject, TFieldType ADataType, bool AInstanceOwner)
        {
            FInstance = AObject;
            FDataType = ADataType;
            FInstanceOwner = AInstanceOwner;
        }

        public object Instance { get { return FInstance; } }
        public TFieldType DataType { get { return FDataType; } }

        public virtual void Dispose()
        {
            if (!Disposed_)
            {
                if (FInstanceOwner)
                    TObjectHelper.Free(FInstance);
                FInstance = null;
                Disposed_ = true;
            }
        }
    }

    /// <summary>TParamStreamObject: a stream held as a parameter value.</summary>
    public partial class TParamStreamObject
    {
        public TParamStreamObject(object AObject, TFieldType ADataType, bool AInstanceOwner) : base(AObject, ADataType, AInstanceOwner) { }

        public partial class MetaTParamStreamObject
        {
            public static MetaTParamStreamObject gf;
        }
    }

    public partial class TAggregateField
    {
        public partial class MetaTAggregateField
        {
            public static MetaTAggregateField hw;
        }
    }

    public partial class TMasterDataLink
    {
        public partial class MetaTMasterDataLink
        {
            public static MetaTMasterDataLink hx;
        }
    }
}
