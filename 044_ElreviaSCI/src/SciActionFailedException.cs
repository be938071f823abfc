/*
 * Exception with no message or data of its own, so a catch clause recognises it only by type.
 */
namespace Elrevia.SCI {
    using System;

    public class SciActionFailedException : Exception {
        public SciActionFailedException() : base() {
        }
    }
}
