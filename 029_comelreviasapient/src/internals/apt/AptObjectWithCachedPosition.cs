/*
 * Memoizes a node's source position as a shallow copy. The copy is made on first use of Position
 * or, when caching is required, at once in setUnderlyingObject, which then clears the stored AST
 * object. A static counter tracks instances constructed but not yet finalized.
 */
namespace com.elrevia.sapient.internals.apt
{
	using AptPosition = com.elrevia.sapient.apt.AptPosition;
	using AptShallowPositionImpl = com.elrevia.sapient.converter.sci.AptShallowPositionImpl;

	public class AptObjectWithCachedPosition : AptObjectImpl
	{
		public static int objectsWithCachedPosition = 0;

		private AptPosition myPosition;

		public override AptPosition Position
		{
			get
			{
				if (myPosition == null)
				{
					myPosition = AptShallowPositionImpl.shallow(getPosition());
				}

				return myPosition;
			}
		}

		protected virtual AptPosition getPosition()
		{
			return SourceAccessor.getPosition(this);
		}

		public AptObjectWithCachedPosition(int kind, object ast) : base(kind, ast)
		{
			objectsWithCachedPosition++;
		}

		~AptObjectWithCachedPosition()
		{
			objectsWithCachedPosition--;
		}

		protected internal void copyInfo(AptObjectWithCachedPosition from)
		{
			myPosition = AptShallowPositionImpl.shallow(from.myPosition);
		}


		/// <summary>
		/// Also runs during construction, because the AptObjectImpl constructor calls it.
		/// </summary>
		public override void setUnderlyingObject(object obj)
		{
			base.setUnderlyingObject(obj);
			if (SourceAccessor.needCache())
			{
				myPosition = AptShallowPositionImpl.shallow(SourceAccessor.getPosition(this));
				// The position is taken while the AST object is still set; afterwards
				// getUnderlyingObject returns null.
				base.setUnderlyingObject(null);
			}
		}
	}

}
