/*
 * Tracks a pointer as a base value domain plus an integral shift from that base, with an optional
 * points-to variable. Arithmetic keeps the base and moves only the shift, while intersect0 and
 * join0 combine the bases and the shifts part by part. Comparisons give a definite answer only
 * when both pointers have equal bases and the same points-to variable.
 */
using AptValueDomain_Fields = com.elrevia.sapient.dataflow.values.AptDomainType_Fields;
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.internals.apt;

namespace com.elrevia.sapient.internals.dataflow.values
{
	public class PointerDomain : ValueDomain, AptPointerDomain
	{

		public override int ValueType
		{
			get
			{
				return AptValueDomain_Fields.POINTER_DOMAIN;
			}
		}

		public override bool FullDomain => true;

		private AptIntegralDomain shift;
		public AptIntegralDomain Shift => shift;

		public AptValueDomain Base => myBase;

		private AptValueDomain myBase;
		private IVar myPointsTo = null;

		/// <summary>
		/// With no shift given, the pointer starts at offset zero of its base.
		/// </summary>
		public PointerDomain(AptValueDomain domain)
		{
			myBase = domain;
			shift = new I4Constant(0);
		}

		public PointerDomain(AptValueDomain domain, AptIntegralDomain shift)
		{
			myBase = domain;
			this.shift = shift;
		}

		public override AptType frontEndType()
		{
			return AptTypeImpl.Void;
		}

		/// <summary>
		/// Either part being empty makes the whole pointer empty.
		/// </summary>
		public override bool isEmpty()
		{
			return myBase.isEmpty() || shift.isEmpty();
		}

		/// <summary>
		/// An empty base or shift on the other pointer makes the two unequal, even if this
		/// pointer's parts are empty too.
		/// </summary>
		public bool equals0(AptPointerDomain element)
		{
			return (!element.Base.isEmpty() && element.Base.equalsValue(Base) &&
					!element.Shift.isEmpty() && element.Shift.equalsValue(Shift));
		}

		/// <summary>
		/// The bases and the shifts are each intersected.
		/// </summary>
		internal AptPointerDomain intersect0(AptPointerDomain domain)
		{
			return new PointerDomain(myBase.intersect(domain.Base), (AptIntegralDomain)shift.intersect(domain.Shift));
		}

		internal AptValueDomain join0(AptPointerDomain domain)
		{
			return new PointerDomain(myBase.join(domain.Base), (AptIntegralDomain)shift.join(domain.Shift));
		}

		public override string printBrief(int language)
		{
			return "<pointer domain>, shift=" + shift.printBrief(language) + " base=" + myBase.printBrief(language);
		}

		/// <summary>
		/// The base is kept and only the offset moves. Example: shift 4 plus 2 is the shift
		/// domain's own 4 + 2.
		/// </summary>
		public AptPointerDomain doADD(AptIntegralDomain domain)
		{
			return new PointerDomain(Base, Shift.doADD(domain));
		}

		/// <summary>
		/// Only the shifts are subtracted and the bases are not compared. Example: shifts 8 and 3
		/// give the shift domain's result for 8 - 3.
		/// </summary>
		public AptIntegralDomain doSUB(AptPointerDomain domain)
		{
			return Shift.doSUB(domain.Shift);
		}

		/// <summary>
		/// The shifts decide the answer only when the bases are equal by value and both PointsTo
		/// variables are set and equal. Every other case falls back to the default boolean domain.
		/// </summary>
		public AptBooleanDomain doEQ(AptPointerDomain domain)
		{
		 // Null pointer versus other pointer? This isn't implemented anyplace yet, so assume same base.
			if (Base.equalsValue(domain.Base))
			{
				AptBooleanDomain endres = null;
				IVar this_pt = PointsTo;
				IVar dom_pt = domain.PointsTo;
				if (this_pt != null && dom_pt != null && this_pt.Equals(dom_pt))
				{
					endres = Shift.doEQ(domain.Shift);
				}

				if (endres != null)
				{
					return endres;
				}
			}
			return BooleanDomain.getDefault();
		}

		/// <summary>
		/// Mirrors doEQ, but compares the shifts with doNE.
		/// </summary>
		public AptBooleanDomain doNE(AptPointerDomain domain)
		{
		 // Null pointer versus other pointer? This isn't implemented anyplace yet, so assume same base.
			if (Base.equalsValue(domain.Base))
			{
				AptBooleanDomain endres = null;
				IVar this_pt = PointsTo;
				IVar dom_pt = domain.PointsTo;
				if (this_pt != null && dom_pt != null && this_pt.Equals(dom_pt))
				{
					endres = Shift.doNE(domain.Shift);
				}

				if (endres != null)
				{
					return endres;
				}
			}
			return BooleanDomain.getDefault();
		}

		public AptPointerDomain doDEC()
		{
			return new PointerDomain(Base, Shift.doDEC());
		}

		public AptPointerDomain doINC()
		{
			return new PointerDomain(Base, Shift.doINC());
		}

		/// <summary>
		/// The base is an empty domain of the given type, and the shift is zero.
		/// </summary>
		public static PointerDomain getEmpty(AptType type)
		{
			ValueDomain result = ValueDomain.getEmpty(14, type);
			return new PointerDomain((AptValueDomain)result);
		}

		/**
		 ** Default pointers (default and joinall) are entirely undefined: no base, no shift.
		 */
		public static PointerDomain getDefault(AptType type)
		{
			// The base is the default void-kind domain for the type, and the shift is zero.
			ValueDomain result = ValueDomain.getDefault(AptValueDomain_Fields.VOID_DOMAIN, type);
			return new PointerDomain((AptValueDomain)result);
		}

		public static PointerDomain getDomain(AptValueDomain baseDomain)
		{
			return new PointerDomain(baseDomain);
		}

		public override object Clone()
		{
			return null;
		}

		/// <summary>
		/// Stays null until set. doEQ and doNE need it set, and equal, on both sides before they
		/// use the shifts.
		/// </summary>
		public IVar PointsTo { set => myPointsTo = value; get => myPointsTo; }
	}
}
