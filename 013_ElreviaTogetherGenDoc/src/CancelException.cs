using System;

using Elrevia.Together.GenDoc.Util;

namespace Elrevia.Together.GenDoc
{
    /// <summary>
    /// Class CancelException, which represents a GenDoc internal exception. 
    /// </summary>
    public class CancelException : Exception
    {
        /// <summary>
        /// Constructor. 
        /// </summary>
        public CancelException()
            : base(null)
        { 
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="key">Message key.</param>
        public CancelException(String key)
            : base(StringUtility.getString(key))
        {
        }
    }
}
