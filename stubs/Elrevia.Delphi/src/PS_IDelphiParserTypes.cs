using System;

namespace Elrevia.Delphi
{
	#region Visibility enumeration
	public enum Visibility 
	{
		None,
		Private,
		Protected,
		Public,
		Published,
		Automated,
		StrictPrivate,
		StrictProtected,
		/// <summary>
		/// Count is the number of real visibilities, for sizing arrays indexed by this enum; it is
		/// not itself a visibility.
		/// </summary>
		Count,
		Internal,
		IntroducedPrivate,
		IntroducedProtected,
		Absent = None,
		Unspecified = None,
		Unknown = None
	};
	#endregion

	#region ParamModifier enumeration
	public enum ParamModifier 
	{
		None,
		Var,
		Out,
		Const,
		Params,
		ConstRef,
		VAR = Var,
		OUT = Out,
		CONST = Const,
		CONSTREF = ConstRef
	}
	#endregion

	#region ArrayNodeType enumeration
	public enum ArrayNodeType 
	{
		Open,
		Const,
		String,
		Index,
		Range,
		SetList,
		Packed,
		Array = Index,
		regular = Index,
		flexible = Open,
		packed = Packed,
		legacy = String,
		StringLength = String,
		ArrayRange = Range
	}
	#endregion

	#region ArrayRangeType enumeration
	public enum ArrayRangeType 
	{
		Of,
		Comma
	}
	#endregion

	#region ParseLevel enumeration
	public enum ParseLevel {
		File,
		FormalParameters,
		Type,
		Attributes
	}
	#endregion

	#region AttributeKind enumeration
	public enum AttributeKind {
		/// <summary>
		/// Zero means no attribute target was written; the named values follow in order from 1.
		/// </summary>
		None = 0,

		Assembly,
		Field,
		Method,
		Module,
		Param,
		Property,
		Type,
		Event,
		Return
	}
	#endregion

    #region Modifiers enumeration
    /// <summary>
    /// Modifiers list. Most are object Pascal, but some are .NET
    /// </summary>
    public enum Modifiers 
    {
        None,
        ///////// Directives (slightly larger Pascal reserved words) /////////
        // Pascal directives
        Absolute,       // *
        Abstract,
        Add,            // MPW
        Assembler,
        Automated,
        CDecl,
        Class,
        Contains,
        Default,        // ***
        /// <summary>
        /// Deprecated is also allowed as a plain identifier, so parsing must decide from context.
        /// </summary>
        Deprecated,    // this is a special case not a keyword this is: Directive (in result = reCanBeDirective) = exists in grammar but the user can still use this identifier!!
        DispId,
        Dynamic,
        Experimental,
        Export,
        External,
        Far,
        Final,
        Forward,
        ILCode,
        Implements,
        Index,          // found in property decls
        Inline,         // Special case, only 2 occurrences can be a keyword though, and is not until the next rev.

        Library,
        Local,          // MPW
        Managed,       
        Message,
        Name,	
        Near,
        NoDefault,
        Overload,
        Override,
        /// <summary>
        /// Contextual keyword; a user identifier with the same spelling must still parse.
        /// </summary>
        ClassOperator,   // this is a special case. contextual keyword. (in result = reCanBeDirective) = exists in grammar but the user can still use this identifier!!
        Pascal,
        Packed,         // sometimes used as a directive
        Platform,      
        Reintroduce,
        Register,
        Resident,
        SafeCall,
        StdCall,
        Static,
        Sealed,
        Unmanaged,
        Unsafe,
        VarArgs,
        Virtual,
        WinApi,
	Helper,
        AbstractClass,
        Delayed,
        DirectiveMessage,
        Cdecl = CDecl,
        Stdcall = StdCall,
        Safecall = SafeCall,
        MOD_FORWARD = Forward,
        OVERLOAD = Overload,
        Operator = ClassOperator,
        dispId = DispId,
        static_ = Static
    };
    #endregion
}
