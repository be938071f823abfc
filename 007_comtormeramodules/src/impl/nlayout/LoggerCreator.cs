using System;

namespace com.tormera.modules.impl.nlayout
{
   

    /// <summary> LoggerCreator interface.
    ///
    /// </summary>

    public interface LoggerCreator
    {
        /// <summary> Creates logger with given name.
        ///
        /// </summary>

        Logger createLogger(System.String name);
    }
}
