/*
 * Base for contexts that stand for a class instance or variable while the call structure is turned
 * into a diagram. It ends the VariableContext lookup by returning itself. It caches the names its
 * subclasses compute, and holds the diagram object created for it so that DspToSdaUtil reuses one
 * lifeline per context.
 */
using System;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.Sdr.Utils;

namespace Elrevia.Together.Sdr.Gsd.Dsp
{
	/// <summary> Class specific stuff
	/// </summary>
	internal abstract class ClassContext : DspEventContext
	{
		/// <summary>
		/// Starts with no parent; setParentContext can attach one later.
		/// </summary>
		protected ClassContext() : base(null)
		{
		}
		
		internal override ClassContext VariableContext
		{
			get
			{
				return this;
			}			
		}

		internal string Name
		{
			get
			{
				// A null result from getName is not cached, so getName runs again on the next
				// read.
				if (myName == null)
				{
					myName = getName();
				}

				return myName;
			}			
		}

		internal string PresentableName
		{
			get
			{
				if (myPresentableName == null)
				{
					myPresentableName = getPresentableName();
				}

				return myPresentableName;
			}

            // An assigned value replaces the computed name. Assigning null makes the next read
            // call getPresentableName again.
            set
            {
                myPresentableName = value;
            }
		}

		internal SdaObject SdaObject
		{
			get
			{
				return mySdaObject;
			}
			set
			{
				mySdaObject = value;
			}
		}

		internal abstract bool IsStatic
		{
			get;			
		}

        public String getGenericArgs()
        {
            return SciUtil.getSpecializedTemplateParametersText(Clazz);
        }

		// Abstract methods
		protected abstract String getName();
		protected abstract String getPresentableName();


		private string myName;
        private string myPresentableName;
        private SdaObject mySdaObject;
	}
}
