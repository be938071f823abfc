/*
 * Base for all statement nodes. Each statement gets a sequential id and holds its attached labels,
 * and it exposes an unsafe flag from the mask and a pseudo flag set from outside. Equality
 * compares ids first, so two statement objects with the same id count as equal.
 */
namespace com.elrevia.sapient.internals.apt
{
	using System;
	using com.elrevia.sapient.util;
	using AptLabel = com.elrevia.sapient.apt.AptLabel;
	using AptStatement = com.elrevia.sapient.apt.AptStatement;
	using AptVisitor = com.elrevia.sapient.apt.AptVisitor;
	using LabelTuple = com.elrevia.sapient.internals.dataflow.tuples.LabelTuple;

	public class AptStatementImpl : AptObjectWithCachedPosition, com.elrevia.sapient.apt.AptStatement
	{
		protected internal static readonly com.elrevia.sapient.apt.AptStatement[] EMPTY_STMT_SET = new AptStatement[0];
		private static readonly com.elrevia.sapient.apt.AptLabel[] EMPTY_LABEL_SET = new AptLabel[0];

		private com.elrevia.sapient.apt.AptLabel[] labels;
		public com.elrevia.sapient.internals.dataflow.tuples.LabelTuple label = null;

		/// <summary>
		/// Counter shared by all statements: the first statement constructed gets id 1, the next
		/// gets 2, and so on.
		/// </summary>
		internal static int ourCurrentId = 0;
		private int myId;
		public com.elrevia.sapient.apt.AptLabel[] Labels
		{
			get
			{
				return labels;
			}
		}

		public bool Unsafe
		{
			get
			{
				return !((mask & UNSAFE) == 0);
			}
		}

		private bool isPseudoFlag = false;

		public AptStatementImpl(int kind, object ast) : base(kind, ast)
		{
			myId = ++ourCurrentId;
			this.labels = EMPTY_LABEL_SET;
		}

		public override void visit(com.elrevia.sapient.apt.AptVisitor visitor)
		{
			visitor.visitStatement(this);
		}

		/// <summary>
		/// Appends the new labels after the existing ones; two existing labels plus one new label
		/// give a three-element array with the old labels first.
		/// </summary>
		public void addLabels(com.elrevia.sapient.apt.AptLabel[] labels)
		{
			if (this.labels == null)
			{
				this.labels = labels;
			}
			else
			{
				AptLabel[] merged = new AptLabel[labels.Length + this.labels.Length];
				Array.Copy(this.labels, 0, merged, 0, this.labels.Length);
				Array.Copy(labels, 0, merged, this.labels.Length, labels.Length);
				this.labels = merged;
			}
		}

		public bool isPseudo()
		{
			return isPseudoFlag;
		}

		public void setPseudo(bool pseudo)
		{
			isPseudoFlag = pseudo;
		}

		public override bool Equals(object o)
		{
			AptStatement stmt = o as AptStatement;
			if (stmt == null)
			{
				return false;
			}
			// Matching ids decide equality at once; otherwise the inherited Equals decides.
			if (this.myId == stmt.Id)
			{
				return true;
			}
			return base.Equals(o);
		}

		public int Id
		{
			get
			{
				return this.myId;
			}
		}
	}
}
