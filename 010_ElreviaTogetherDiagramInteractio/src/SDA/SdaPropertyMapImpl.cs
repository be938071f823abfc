/*
 * Maps SDA property reads and writes onto the model entity held in CorrespondingElement, which
 * must be set before either call.
 */
using System;
using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramInteraction.SDA {
	public class SdaPropertyMapImpl : Elrevia.Together.OpenAPI3.SDA.SdaPropertyMap {
		#region  get, set
		
		public Entity CorrespondingElement
		{
			get
			{
				return myCorrespondingElement;
			}
			set
			{
				myCorrespondingElement = value;
			}
		}
		#endregion

		public SdaPropertyMapImpl() {
		}


		/// <summary>
		/// Writes with a fresh entity template from ModelAccess; a VetoException is swallowed, so a
		/// refused write leaves the old value without notice.
		/// </summary>
		public virtual void setProperty(String propertyName, String propertyValue) {
            try
            {
                myCorrespondingElement.setPropertyValue(propertyName, propertyValue, ModelAccess.getInstance().createEntityTemplate());
            }
            catch (VetoException) { }
		}


		public virtual String getProperty(String propertyName) {
            return myCorrespondingElement.getPropertyValue(propertyName);
		}

        private Entity myCorrespondingElement;
    }//end SdaPropertyMapImpl
}
