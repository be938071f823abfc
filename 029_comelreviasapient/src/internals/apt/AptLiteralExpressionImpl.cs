/*
 * Holds a literal's value as a boxed object along with its source text, and converts that value on
 * demand to boolean, integer, character, double or string. The integer getters accept characters,
 * booleans and, for C# code, one-character strings. Any other string makes them throw
 * InvalidCastException. Equality and hashing are based on the value.
 */
using System;

using AptLanguageKind = com.elrevia.sapient.apt.AptLanguageKind;
using AptLiteralExpression = com.elrevia.sapient.apt.AptLiteralExpression;
using AptType = com.elrevia.sapient.apt.AptType;
using AptVisitor = com.elrevia.sapient.apt.AptVisitor;

namespace com.elrevia.sapient.internals.apt
{				
	public class AptLiteralExpressionImpl:AptExpressionImpl, AptLiteralExpression
	{
		
		private System.Object val;
		private System.String text;
		
		public System.Object Value
		{
			get
			{
				return val;
			}
			
		}
		public bool BooleanValue
		{
			get
			{
				if (val is System.String)
					throw new System.InvalidCastException("Cannot convert String '" + val + "' to boolean.");
				return (bool) val;
			}
			
		}
		public long LongValue
		{
			get
			{
				// A string is read as a number only in C# and only when it has exactly one
				// character, giving that character's code. For example "A" gives 65, while "AB",
				// or any string in another language, throws.
				if (val is System.String)
				{
                    if (this.Language == (int)AptLanguageKind.LANGUAGE_C_SHARP)
                        if (((System.String)val).Length == 1)
						    return ((System.String) val)[0];
					throw new System.InvalidCastException("Cannot convert String '" + val + "' to long.");
				}
				if (val is char)
					return (char) val;
				// Booleans map to 1 for true and 0 for false; any other boxed value type is
				// converted by Convert.ToInt64, which throws for types it cannot convert.
				if (val is bool)
				{
					if ((bool) val)
						return 1;
					return 0;
				}
				return System.Convert.ToInt64( (System.ValueType) val);
			}
			
		}
		public int IntValue
		{
			get
			{
				if (val is System.String)
				{
                    if (Language == (int)AptLanguageKind.LANGUAGE_C_SHARP)
						if (((System.String) val).Length == 1)
							return ((System.String) val)[0];
					throw new System.InvalidCastException("Cannot convert String '" + val + "' to int.");
				}
				if (val is char)
					return (char) val;
				if (val is bool)
				{
					if ((bool) val)
						return 1;
					return 0;
				}
				return System.Convert.ToInt32( (System.ValueType) val);
			}
			
		}
		public char CharValue
		{
			get
			{
				// Characters are returned as they are; any other value is converted to int and
				// then narrowed to char.
				return (val is char)?(char) val:(char) System.Convert.ToInt32( (System.ValueType) val);
			}
			
		}
		public double DoubleValue
		{
			get
			{
				return System.Convert.ToDouble( (System.ValueType) val);
			}
			
		}
		public System.String StringValue
		{
			get
			{
				return (System.String) val;
			}
			
		}
		public override bool Constant
		{
			get
			{
				return true;
			}
			
		}
		public override System.String Text
		{
			get
			{
				return text;
			}
			
		}
		
		public  override bool Equals(System.Object o)
		{
			if (o is AptLiteralExpression)
			{
				System.Object a = ((AptLiteralExpression) o).Value;
				// Compares only the values, not the literal kind or text, and treats two null
				// values as equal; any AptLiteralExpression implementation can match.
				return val == a || a != null && a.Equals(val);
			}
			return false;
		}
		
		public  override int GetHashCode()
		{
            return val != null ? kind ^ val.GetHashCode() : kind;
		}
		
		public override void  visit(AptVisitor visitor)
		{
			visitor.visitLiteralExpression(this);
		}
	
        private bool myMacro = false;
		public AptLiteralExpressionImpl(int kind, System.Object ast, AptType type, System.Object val, System.String text):base(kind, ast, type)
		{
			this.val = val;
			this.text = text;
		}
        public bool isMacro()
        {
            return myMacro;
        }

        public void setMacro(bool macro)
        {
            myMacro = macro;
        }
	}
}
