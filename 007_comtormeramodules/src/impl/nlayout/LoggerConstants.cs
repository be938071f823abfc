/*
 * Integer log level codes for Logger, INFO through OFF, plus NULL.
 */
namespace com.tormera.modules.impl.nlayout
{
    public struct LoggerConstants
    {
        public const int INFO = 0;

        public const int SEVERE = 1;

        public const int OFF = 2;

        public const int NULL = 4;

    }
}
