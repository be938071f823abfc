namespace com.elrevia.sapient.converter.sci
{
	using com.elrevia.sapient.apt;

	/// <summary>
	/// Declaration kinds the statement converter gives the variables and labels it builds.
	/// </summary>
	public enum AptModelKinds
	{
		APTLABEL = AptObject_Fields.LABEL,
		APTLOCAL = AptObject_Fields.LOCAL_VARIABLE_DECLARATION,
		APTPARAMETER = AptObject_Fields.FORMAL_PARAMETER_DECLARATION,
		APTMEMBERVARIABLE = AptObject_Fields.FIELD_DECLARATION
	}

	/// <summary>
	/// Expression kinds of the variable and function accesses the statement converter builds.
	/// </summary>
	public enum AptExpressionKinds
	{
		APTVARACC_ATTRIBUTE = AptObject_Fields.FIELD_ACCESS_EXPRESSION,
		APTVARACC_LOCAL = AptObject_Fields.LOCAL_VARIABLE_ACCESS_EXPRESSION,
		APTVARACC_PARAMETER = AptObject_Fields.FORMAL_PARAMETER_ACCESS_EXPRESSION,
		APTSTMT_FUNCACCESS = AptObject_Fields.METHOD_ACCESS_EXPRESSION
	}

	/// <summary>
	/// Loop kinds: while, for, and the two loops that test after the body.
	/// </summary>
	public enum AptStatementKinds
	{
		APTWHILE = AptObject_Fields.WHILE_STATEMENT,
		APTFOR = AptObject_Fields.FOR_STATEMENT,
		APTDOWHILE = AptObject_Fields.DO_STATEMENT,
		APTDOUNTIL = AptObject_Fields.UNTIL_STATEMENT
	}

	public enum AptBranchKinds
	{
		APTBREAK = AptObject_Fields.BREAK_STATEMENT,
		APTCONTINUE = AptObject_Fields.CONTINUE_STATEMENT,
		APTGOTO = AptObject_Fields.GOTO_STATEMENT
	}
}
