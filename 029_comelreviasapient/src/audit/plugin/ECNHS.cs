/*
 * Reports switch statements that lack a default and do not cover every constant of the enumeration
 * they switch on. visitSwitchStatement picks the selector type, seeing through an implicit cast
 * from an enum. It sends real enums to analyseEnum and other selectors to analysePseudoEnum, which
 * works from constant groups located by EnumData and also reports labels mixing such a group with
 * other values. Both report AuditECNHS.2 with one AuditECNHS.3 sub-message per uncovered constant.
 */
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
	/// <summary>Checks enumeration control switch statement</summary>
	public class ECNHS : AuditRuleImpl
	{
		/// <summary>Constructor.</summary>
		public ECNHS() : base(STATEMENT_GRP | DATAFLOW_REQ)
		{
		}
		
		/// <summary>Either Etask or Audit engine will call it for AptSwitchStatement.</summary>
		public override void  visitSwitchStatement(AptSwitchStatement stmt)
		{
			AptExpression expr = stmt.Selector;
			AptType type = expr.Type;
			if (expr.Kind == AptObject_Fields.IMPLICIT_CAST_EXPRESSION)
			{
				AptCastExpression cexpr = (AptCastExpression) expr;
				if (cexpr.Operand.Type.Enum)
				{
					type = cexpr.Operand.Type;
				}
			}
			if (type.Enum)
			{
				analyseEnum(stmt, type);
			}
			else
			{
				analysePseudoEnum(stmt);
			}
		}
		
		private void  analysePseudoEnum(AptSwitchStatement stmt)
		{
			EnumData data = null;
			int count = 0;
			bool defaultFound = false;
			bool nonEnumCaseExists = false;
			bool[] used = null;
			AptVariable[] constants = null;
			int baseValue = 0;
			
			AptCaseLabel[] labels = stmt.CaseLabels;
			for (int i = 0; i < labels.Length; i++)
			{
				AptExpression condition = labels[i].Condition;
				if (condition == null)
				{
					defaultFound = true;
					continue;
				}
				EnumData caseData = EnumData.locateEnum(condition);
				// A change of group between labels is reported only when the old or the new group
				// forms an arithmetical progression. The first such mix stops the analysis.
				if (data != caseData)
				{
					if (data != null || nonEnumCaseExists)
					{
						if (data != null && data.ArithmeticalProgression || caseData != null && caseData.ArithmeticalProgression)
						{
							message(labels[i], "AuditECNHS.1");
							return ;
                        }
                    }
                    data = caseData;
                    if (data != null && data.ArithmeticalProgression)
                    {
                        constants = data.Constants;
                        used = new bool[constants.Length];
                        // used is indexed by the value's offset from the first constant. With
                        // values 5, 6, 7, baseValue is 5 and case 6 marks used[1].
                        baseValue = EnumData .getValue(constants[0]);
                    }
                }
				if (data != null)
				{
					if (used != null)
					{
						AptVariable variable = condition.ReferencedVariable;
						int j = EnumData.getValue(variable);
						used[j - baseValue] = true;
						count++;
					}
				}
				else
					nonEnumCaseExists = true;
			}
            // count tallies the matched labels. Groups that are not progressions leave used null,
            // so their labels are neither counted nor reported.
            if (data != null && !defaultFound && constants != null && count < constants.Length)
            {
				IAuditMessage msg = message(stmt, "AuditECNHS.2");
                if (msg != null)
                {
                    for (int i = 0; i < used.Length; i++)
                    {
                        if (!used[i])
                        {
                            message(msg, stmt, "AuditECNHS.3", new object[] { constants[i].Name });
                        }
                    }
                }
			}
		}
		
		private void  analyseEnum(AptSwitchStatement stmt, AptType selectorType)
		{
			// A default group handles every remaining value, so there is nothing to check.
			if (stmt.DefaultGroup != null)
				return ;
			AptDeclaration decl = selectorType.ReferencedDeclaration; // any enum decl
			AptEnum enm = (AptEnum) decl; // any enum def
			if (enm.IsLibrary)
				return ; // skip the library class
			AptVariable[] constants = enm.Constants;
			bool[] used = new bool[constants.Length];
			AptCaseLabel[] caseGroup = stmt.CaseLabels;
			int len = 0;
			// len counts distinct constants covered, so a constant named twice, or once by name
			// and once by its literal value, is counted once.
			for (int i = 0; i < caseGroup.Length; i++)
			{
				AptExpression caseExp = caseGroup[i].Condition;
				AptVariable var = caseExp.ReferencedVariable; // can be number or a name of enum constant
				int j;
				if (var != null)
				{
					// it's enum constant
					for (j = 0; j < constants.Length; j++)
					{
						if (var == constants[j])
						{
							if (!used[j])
							{
								used[j] = true;
								len++;
							}
							break;
						}
					}
				}
				else if (caseExp is AptLiteralExpression)
				{
					long labelValue = ((AptLiteralExpression) caseExp).LongValue;
					for (j = 0; j < constants.Length; j++)
					{
						AptExpression exp = constants[j].InitValue;
						if (exp is AptLiteralExpression)
						{
							long value1 = ((AptLiteralExpression) exp).LongValue;
							if (labelValue == value1)
							{
								if (!used[j])
								{
									used[j] = true;
									len++;
								}
								break;
							}
						}
					}
				}
			}
			// Each missing constant gets its own sub-message, placed at the constant's declaration
			// rather than at the switch.
			if (len != constants.Length)
			{
				IAuditMessage msg = message(stmt, "AuditECNHS.2");
				if (msg != null)
				{
					for (int i = 0; i < used.Length; i++)
					{
						if (!used[i])
						{
							message(msg, constants[i], "AuditECNHS.3", new object[]{constants[i].Name});
						}
					}
				}
			}
		}
	}
}
