/*
 * Combines two subexpressions. eval runs the left operand, then the right, against the shared
 * context, and then applies intersect, union or subtract to context.Table according to kind.
 * getMetrics and print visit both operands in the same left-right order.
 */
using System.IO;
using Elrevia.Together.InternalAPI.Util;

namespace com.elrevia.sapient.internals.plugin.detect
{
	internal class BinaryExpr:Expr
	{
		public const int AND = 0;
		public const int OR = 1;
		public const int SUB = 2;
		private Expr left;
		private Expr right;
		
		public string Operator
		{
			get
			{
				switch (kind)
				{
					
					case AND: 
						return ("and");
					
					case OR: 
						return ("or");
					
					case SUB: 
						return ("except");
					
				}
				// A kind other than the three constants yields null, which the concatenation in
				// print turns into empty text.
				return null;
			}
			
		}
		internal BinaryExpr(int kind, Expr left, Expr right)
		{
			this.kind = kind;
			this.left = left;
			this.right = right;
		}
		
		public override void  eval(Context context)
		{
			left.eval(context);
			right.eval(context);
			
			switch (kind)
			{
				
				case AND: 
					context.Table.intersect();
					break;
				
				case OR: 
					context.Table.union();
					break;
				
				case SUB: 
					context.Table.subtract();
					break;
				}
		}
		
		public override void  getMetrics(Hashset metrics)
		{
			left.getMetrics(metrics);
			right.getMetrics(metrics);
		}
		
		public override void  print(StreamWriter writer)
		{
			writer.WriteLine("#" + Id + "(BinaryExpr): #" + left.Id + " " + Operator + " #" + right.Id);
			left.print(writer);
			right.print(writer);
		}
	}
}
