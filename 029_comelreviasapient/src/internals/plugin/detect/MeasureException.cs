/*
 * Reports metric resolution and measurement failures, which DetectPlugin logs as fatal.
 */
using System;

namespace com.elrevia.sapient.internals.plugin.detect
{

    [Serializable]
    public class MeasureException : System.Exception
    {
        internal MeasureException(System.String message) : base(message)
        { }
    }
}
