/*
 * Declares a logger with a settable level and log overloads that take a message alone, with one
 * object, or with a list of objects.
 */
using System;

namespace com.tormera.modules.impl.nlayout
{
    public interface Logger
    {
        int Level // Set/get pub/priv log level

        {
            set;

            get;

        }

        void log(int level, String toBeLogged);

        void log(int level, String toBeLogged, Object objectus);

        void log(int level, String toBeLogged, params Object[] objects);

    }
}
