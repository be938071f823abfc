/*
 * Wraps a single modifier code as a visitable tree node whose position comes from the
 * cached-position base. visit dispatches to the visitor's modifier hook, and the code is read
 * through Modifier.
 */
using System;

using AptKinds = com.elrevia.sapient.apt.AptKinds;
using AptModifier = com.elrevia.sapient.apt.AptModifier;
using AptVisitor = com.elrevia.sapient.apt.AptVisitor;

namespace com.elrevia.sapient.internals.apt
{				
	public class AptModifierImpl:AptObjectWithCachedPosition, AptModifier
	{
		private int modifier;
		public int Modifier
		{
			get
			{
				return modifier;
			}
		}
		
		public override void  visit(AptVisitor visitor)
		{
			visitor.visitModifier(this);
		}
		
		public AptModifierImpl(int modifier, System.Object ast):base(AptKinds.AptModifier, ast)
		{
			this.modifier = modifier;
		}
	}
}
