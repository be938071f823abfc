/*
 * Base node of the expression tree. Each instance takes the next value of a static counter as its
 * Id, which print output uses to link nodes.
 */
using System.IO;
using Elrevia.Together.InternalAPI.Util;

namespace com.elrevia.sapient.internals.plugin.detect
{
	internal abstract class Expr
	{
		private static int count = 0;
		public int Id => this.id;

	    protected internal int kind;
		private int id;

		internal Expr()
		{
			id = count++;
		}

		public abstract void eval(Context context);
		public abstract void getMetrics(Hashset metrics);
		public abstract void print(StreamWriter writer);
	}
}
