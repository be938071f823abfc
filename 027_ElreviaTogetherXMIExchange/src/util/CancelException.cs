/*
 * Signals that a running export was cancelled from the progress indicator.
 */
using System;

namespace Elrevia.Together.XMIExchange.util {
    [Serializable]
    public class CancelException : SystemException {
        public CancelException(String msg) : base(msg) {
        }

    }
}
