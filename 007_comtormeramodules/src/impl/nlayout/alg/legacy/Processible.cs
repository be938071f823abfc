/*
 * Declares an item that can be marked as processed and unmarked again.
 */
namespace com.tormera.modules.impl.nlayout.alg.legacy
{
    public interface Processible
    {
        bool Processed
        {
            get;

        }

        void process();

        void unprocess();

    }
}
