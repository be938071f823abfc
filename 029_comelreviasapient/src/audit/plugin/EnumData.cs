/*
 * Groups static final or static const int fields of a class into runs that look like enumerations,
 * recording each field's run as its audit data. `locateEnum` builds every run of the class on
 * first request by walking its components in declaration order. A run ends at a member that is not
 * such a constant, or when a value drops below the previous one. `add` tracks whether a run climbs
 * by one or doubles. `complete` then attaches the run to its members; one-member runs get the
 * shared `SINGLE_VALUE`, so later lookups answer from audit data and return null for them.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.util;
using System.Text;
namespace com.elrevia.sapient.audit.plugin
{
	public class EnumData : AptAuditData
	{
		private const int DEF_LENGTH = 25;
		/// <summary>
		/// Members in declaration order; `Constants` caches them as an array on first read, so adds
		/// made after that read are not reflected.
		/// </summary>
		private SafeArrayList myList = new SafeArrayList();
		/// <summary>
		/// Both flags start true and are only ever cleared, so a run of one value counts as both
		/// kinds of progression.
		/// </summary>
		private bool myIsArithmeticalProgression = true;
		private bool myIsGeometricProgression = true;
		/// <summary>
		/// Value of the most recently added constant, used by `add` and by `locateEnum` to decide
		/// whether the next value starts a new run.
		/// </summary>
		private int myPrevVal;
		private AptVariable[] myVarsArray;
		private static readonly EnumData SINGLE_VALUE;
		public AptVariable[] Constants
		{
			get
			{
				if (this.myVarsArray == null)
				{
					this.myVarsArray = (AptVariable[])this.myList.toArray(new AptVariable[this.myList.size()]);
				}
				return this.myVarsArray;
			}
		}
		public bool ArithmeticalProgression
		{
			get
			{
				return this.myIsArithmeticalProgression;
			}
		}
		public bool GeometricProgression
		{
			get
			{
				return this.myIsGeometricProgression;
			}
		}
		public bool Progression
		{
			get
			{
				return this.myIsArithmeticalProgression || this.myIsGeometricProgression;
			}
		}
		public int PrevVal
		{
			get
			{
				return this.myPrevVal;
			}
		}
		protected internal virtual EnumData RealEnumData
		{
			get
			{
				// A run with a single member is not treated as an enumeration, so callers get
				// null.
				if (this.Constants.Length == 1)
				{
					return null;
				}
				return this;
			}
		}
		internal EnumData()
		{
		}
		/// <summary>
		/// Example: adding 1, 2, 4. For 2, 1+1 and 1&lt;&lt;1 both equal 2, so both flags stay set.
		/// For 4, 2+1 is not 4, which clears arithmetic, while 2&lt;&lt;1 is 4, which keeps
		/// geometric.
		/// </summary>
		private void add(AptVariable var)
		{
			int value = EnumData.getValue(var);
			if (this.myList.size() != 0)
			{
				if (this.myPrevVal + 1 != value)
				{
					this.myIsArithmeticalProgression = false;
				}
				if (this.myPrevVal << 1 != value)
				{
					this.myIsGeometricProgression = false;
				}
			}
			// Marks membership while scanning; `complete` sets the audit data again once the run
			// is final, or replaces it with `SINGLE_VALUE`.
			var.setAuditData(this);
			this.myList.add(var);
			this.myPrevVal = value;
		}
		/// <summary>
		/// Reads an int literal directly, or applies unary plus, minus or bitwise not to an int
		/// literal; for example `-5` gives -5 and `~0` gives -1. Anything else falls back to a
		/// constant integral dataflow domain, and finally to 0.
		/// </summary>
		public static int getValue(AptVariable var)
		{
			AptExpression initValue = var.InitValue;
			if (initValue is AptLiteralExpression)
			{
				object value = ((AptLiteralExpression)initValue).Value;
				if (value is int)
				{
					return (int)value;
				}
			}
			else if (initValue is AptUnaryExpression)
			{
				AptExpression operand = ((AptUnaryExpression)initValue).Operand;
				if (operand is AptLiteralExpression)
				{
					object literalValue = ((AptLiteralExpression)operand).Value;
					if (literalValue is int)
					{
						int operandValue = (int)literalValue;
						switch (initValue.Kind)
						{
						case AptObject_Fields.PLUS_EXPRESSION:
							return operandValue;
						case AptObject_Fields.MINUS_EXPRESSION:
							return -operandValue;
						case AptObject_Fields.BNOT_EXPRESSION:
							return ~operandValue;
						}
					}
				}
			}
			// Expects an initializer to be present, which `isEnumConstant` ensures for the
			// variables `locateEnum` passes in; the high value of a constant domain is its single
			// value.
			AptIntegralDomain initDomain = var.InitValue.Domain.asIntegral();
			if (initDomain != null && initDomain.Constant)
			{
				return (int)initDomain.HighValue;
			}
			return 0;
		}
		public override string ToString()
		{
			AptVariable[] constants = this.Constants;
			// At most `DEF_LENGTH` names are printed; for example, 30 constants print the first 25
			// names followed by `,...)`.
			int listed = (constants.Length > DEF_LENGTH) ? DEF_LENGTH : constants.Length;
			StringBuilder stringBuilder = new StringBuilder();
			char separator = '(';
			for (int i = 0; i < listed; i++)
			{
				stringBuilder.Append(separator);
				stringBuilder.Append(constants[i].Name);
				separator = ',';
			}
			if (constants.Length > DEF_LENGTH)
			{
				stringBuilder.Append(",...)");
			}
			else
			{
				stringBuilder.Append(')');
			}
			return stringBuilder.ToString();
		}
		public static EnumData locateEnum(AptExpression expr)
		{
			AptDeclaration referencedDeclaration = expr.ReferencedDeclaration;
			if (referencedDeclaration is AptVariable)
			{
				return EnumData.locateEnum((AptVariable)referencedDeclaration);
			}
			return null;
		}
		public static EnumData locateEnum(AptVariable var)
		{
			// Answers from cached audit data first: a run stored by an earlier scan, including
			// `SINGLE_VALUE`, which yields null.
			EnumData enumData = (EnumData)var.getAuditData(typeof(EnumData));
			if (enumData != null)
			{
				return enumData.RealEnumData;
			}
			// Audit data of type `IET.VarAssignment`, when attached, supplies its `pseudoEnum`
			// instead of a scan.
			IET.VarAssignment varAssignment = (IET.VarAssignment)var.getAuditData(typeof(IET.VarAssignment));
			if (varAssignment != null)
			{
				return varAssignment.pseudoEnum;
			}
			if (var.Kind != AptObject_Fields.FIELD_DECLARATION || !EnumData.isEnumConstant(var) || var.DeclaringClass == null)
			{
				return null;
			}
			AptDeclaration[] components = var.DeclaringClass.Components;
			EnumData currentGroup = null;
			EnumData varGroup = null;
			// Example: components A=0, B=1, a method, C=5, D=2 give the runs {A,B}, {C} and {D}.
			// The method closes {A,B}, and D starts a new run because 5 > 2. Equal consecutive
			// values stay in the same run.
			for (int i = 0; i < components.Length; i++)
			{
				AptVariable enumVariable = EnumData.getEnumVariable(components[i]);
				if (enumVariable == null)
				{
					if (currentGroup != null)
					{
						currentGroup.complete();
						currentGroup = null;
					}
				}
				else
				{
					if (currentGroup == null)
					{
						currentGroup = new EnumData();
					}
					else
					{
						if (currentGroup.PrevVal > EnumData.getValue(enumVariable))
						{
							currentGroup.complete();
							currentGroup = new EnumData();
						}
					}
					if (enumVariable == var)
					{
						varGroup = currentGroup;
					}
					currentGroup.add(enumVariable);
				}
			}
			if (currentGroup != null)
			{
				currentGroup.complete();
			}
			if (varGroup == null && ErrorLog.debug)
			{
				ErrorLog.log(1, "EnumData - impossible situation!");
			}
			// `varGroup` is set when `var` appears among its declaring class's components, which
			// the scan above expects after `var` passed `isEnumConstant`.
			return varGroup.RealEnumData;
		}
		/// <summary>
		/// Runs once a run is final, overwriting the audit data that `add` set; every member of a
		/// multi-member run points to this object.
		/// </summary>
		private void complete()
		{
			AptVariable[] constants = this.Constants;
			if (constants.Length == 1)
			{
				constants[0].setAuditData(EnumData.SINGLE_VALUE);
				return;
			}
			for (int i = 0; i < constants.Length; i++)
			{
				constants[i].setAuditData(this);
			}
		}
		private static AptVariable getEnumVariable(AptDeclaration declaration)
		{
			if (declaration is AptVariable && EnumData.isEnumConstant((AptVariable)declaration))
			{
				return (AptVariable)declaration;
			}
			return null;
		}
		public static bool isEnumConstant(AptVariable var)
		{
			// Because `&&` binds tighter than `||`, this means static and final, or static and
			// const with a declaring class; in either case the type must be int.
			if ((var.Final && var.Static || var.Const && var.Static && var.DeclaringClass != null) && var.getType().Kind == AptObject_Fields.INT_TYPE)
			{
				AptExpression initValue = var.InitValue;
				// The initializer must be an int literal, or a unary expression directly over one,
				// matching what `getValue` can read.
				return initValue != null && (initValue.Kind == AptObject_Fields.INT_LITERAL_EXPRESSION || (initValue is AptUnaryExpression && ((AptUnaryExpression)initValue).Operand.Kind == AptObject_Fields.INT_LITERAL_EXPRESSION));
			}
			return false;
		}
		static EnumData()
		{
			// Shared marker for one-member runs; its `RealEnumData` override returns null
			// regardless of its own empty list.
			EnumData.SINGLE_VALUE = new EnumData.AnonymousClassEnumData();
		}
		public class AnonymousClassEnumData : EnumData
		{
			protected internal override EnumData RealEnumData
			{
				get
				{
					return null;
				}
			}
		}
	}
}
