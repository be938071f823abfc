/*
 * Reports the first class member that breaks a configured declaration order, comparing only
 * adjacent pairs. setParameters takes the mode from the decl_order enum parameter.
 * findOutOfOrderDeclaration walks the members and asks swapIsNeeded, which uses the comparator for
 * the active mode, whether a neighbouring pair is reversed. Mode 0 checks fields before methods,
 * static fields before instance fields, then access rank, and constructors before other methods.
 * Mode 1 only requires public and internal members before private and protected ones.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;
using com.elrevia.sapient.util;
namespace com.elrevia.sapient.audit.plugin
{
	public class ODCM : AuditRuleImpl
	{
		private const int SUN_MODE = 0;
		private const int LPPMF_MODE = 1;
		private int mode;

		/// <summary>
		/// Ranks visibility from most to least open: public 1, protected internal 2, protected 3,
		/// internal 4, anything else 5.
		/// </summary>
		public static int getAccessCode(AptDeclaration decl)
		{
			int result;
			if (decl.Public)
			{
				result = 1;
			}
			else
			{
				if (decl.Protected && decl.Internal)
				{
					result = 2;
				}
				else if (decl.Protected)
				{
					result = 3;
				}
				else if (decl.Internal)
				{
					result = 4;
				}
				else
				{
					result = 5;
				}
			}
			return result;
		}

		public ODCM() : base(DECLARATION_GRP)
		{
		}

		public override void visitClass(AptClass type)
		{
			AptDeclaration aptDeclaration = this.findOutOfOrderDeclaration(type);
			if (aptDeclaration != null)
			{
				// Only one message per class is produced, and only for the member found first.
				if (this.mode == 0)
				{
					object[] args = new object[]
					{
						aptDeclaration
					};
					this.message(aptDeclaration, "AuditODCM.1", args);
				}
				else
				{
					if (this.mode == 1)
					{
						object[] args = new object[]
						{
							aptDeclaration
						};
						this.message(aptDeclaration, "AuditODCM.2", args);
					}
				}
			}
		}

		public override void setParameters(IParameterRegistry registry)
		{
			// Reads decl_order from Analyzer.ParameterRegistry; if the parameter is absent the
			// mode stays 0.
			IEnumParameter enumParameter = (IEnumParameter)Analyzer.ParameterRegistry.getParameter("decl_order", 4);
			if (enumParameter != null)
			{
				this.mode = enumParameter.OrdinalValue;
			}
		}


		/// <summary>
		/// A positive result means a belongs after b, which happens only when a private or
		/// protected member directly precedes a public or internal one; every other pair yields -1.
		/// </summary>
		private static int LPPMFDeclarationOrder(AptDeclaration a, AptDeclaration b)
		{
			if (b.Public || b.Internal)
			{
				if (a.Private || a.Protected)
				{
					return 1;
				}
			}
			return -1;
		}


		/// <summary>
		/// A positive result means a belongs after b. Example: a private static field followed by a
		/// public static field gives 5 - 1 = 4, so the second field is reported.
		/// </summary>
		private static int sunCodeConventionDeclarationOrder(AptDeclaration a, AptDeclaration b)
		{
			if (a is AptVariable)
			{
				if (!(b is AptVariable))
				{
					return -1;
				}
				if (a.Static)
				{
					if (!b.Static)
					{
						return -1;
					}
				}
				else
				{
					if (b.Static)
					{
						return 1;
					}
				}
				return ODCM.getAccessCode(a) - ODCM.getAccessCode(b);
			}
			else
			{
				if (b is AptVariable)
				{
					return 1;
				}
				if (a is AptMethod)
				{
					if (b is AptMethod)
					{
						AptMethod methodA = (AptMethod)a;
						AptMethod methodB = (AptMethod)b;
						if (methodA.Constructor)
						{
							if (!methodB.Constructor)
							{
								return -1;
							}
						}
						else
						{
							if (methodB.Constructor)
							{
								return 1;
							}
						}
					}
					else
					{
						return 1;
					}
				}
				else
				{
					if (b is AptMethod)
					{
						return -1;
					}
				}
				return 0;
			}
		}

		private AptDeclaration findOutOfOrderDeclaration(AptClass type)
		{
			if (this.mode == 0)
			{
				// Mode 0 compares only methods and fields, so other members between them are
				// skipped; candidates holds them packed at the front in declaration order.
				AptDeclaration[] members = type.getMembers();
				AptDeclaration[] candidates = new AptDeclaration[members.Length];
				int count = 0;
				for (int i = 0; i < members.Length; i++)
				{
					if (members[i] is AptMethod || members[i] is AptVariable)
					{
						candidates[count] = members[i];
						count++;
					}
				}
				for (int i = 1; i < count; i++)
				{
					if (this.swapIsNeeded(candidates[i - 1], candidates[i]))
					{
						return candidates[i];
					}
				}
			}
			else
			{
				// Any other mode walks all members. A mode other than 0 or 1 makes swapIsNeeded
				// always false, so nothing is reported.
				AptDeclaration[] members = type.getMembers();
				
				int i = 1;
				while (i < members.Length)
				{
					if (this.swapIsNeeded(members[i - 1], members[i]))
					{
						return members[i];
					}
					i++;
				}
				
			}
			return null;
		}

		private bool swapIsNeeded(AptDeclaration a, AptDeclaration b)
		{
			return (this.mode == 0 && ODCM.sunCodeConventionDeclarationOrder(a, b) > 0) || (this.mode == 1 && ODCM.LPPMFDeclarationOrder(a, b) > 0);
		}
	}
}
