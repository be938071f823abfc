using System;
using System.Collections;
using System.Runtime.Serialization;
using Elrevia.Together.OpenAPI3.Model.Elements;
using System.Text;
using Elrevia.Together.OpenAPI3.Model.Enums;
using System.Security.Permissions;

namespace Elrevia.Together.InternalAPI.DragAndDrop
{
    /// <summary>
    /// Data holder for drag and drop operations started in the model tree.
    /// </summary>
    [Serializable()]
    public class ElementTransferDataFormat : ISerializable
    {
        /// <summary>
        /// Element ids as boxed ints. They cross window boundaries as ids, and are looked up again
        /// on the receiving side.
        /// </summary>
        System.Collections.ArrayList myIds = new System.Collections.ArrayList();

		/// <summary>
		/// Creates the data holder for the given element ids
		/// </summary>
		public ElementTransferDataFormat(ICollection data)
        { myIds.AddRange(data); }

        /// <summary>
		/// For serialization
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected ElementTransferDataFormat(SerializationInfo info, StreamingContext context)
        {
            // The "data" value is the comma list written by ToString, e.g. "3,17,42," for ids 3,
            // 17 and 42.
            string sIds = info.GetString("data");
            if (sIds != null)
            {
                string[] aIdStr = sIds.Split(new char[1] { ',' });
                for (int nIndex = 0; nIndex < aIdStr.Length; nIndex++)
                {
                    string sId = aIdStr[nIndex];
                    try
                    {
                        // The trailing comma leaves an empty last piece, and int.Parse throws on
                        // it. The empty catch drops that piece and any other text that is not a
                        // number.
                        int nId = int.Parse(sId);
                        myIds.Add(nId);
                    }
                    catch (Exception)
                    { 
                    }
                }
            }
            
        }

        /// <summary>
		/// Serializes the data
		/// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        { 
			// Ids go out as one string rather than as the list itself, so only plain text is
			// serialized.
			info.AddValue("data", ToString()); 
		}

		/// <summary>
		/// IdCollection
		/// </summary>
		/// <returns></returns>
		public IIdCollection GetElementIds()
        { 
			return new IdCollection(myIds); 
        }

		/// <summary>
		/// Element collection
		/// </summary>
		/// <returns></returns>
		public Element[] GetElements()
        {
            // Ids are resolved against the live model, so elements deleted since the drag started
            // are left out. The result may be empty.
            Model model = ModelAccess.getInstance();
            ArrayList alElements = new ArrayList();
            foreach (int nId in myIds)
            {
                Element elem = model.findElement(nId);
                if (elem != null && !elem.isDeleted())
                    alElements.Add(elem);
            }
            return (Element[])alElements.ToArray(typeof(Element));
        }


        /// <summary>
        /// Returns the ids as a comma-separated list
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < myIds.Count; i++)
            {
                sb.Append(myIds[i]); 
                // Every id, including the last, is followed by a comma; the reader relies on
                // skipping the empty tail.
                sb.Append(",");
            }
            return sb.ToString();
        }
    }
}
