/*
 * Exposes one shared, lazily created descriptor whose only data is the option page count, which is
 * fixed at one.
 */
namespace Elrevia.Studio.Together.Config{

    public class OptionPagesDescriptor
    {
        private static OptionPagesDescriptor _instance = null;

        private OptionPagesDescriptor()
        {
        }

        public static OptionPagesDescriptor Instance
        {
          get 
          {
             // The first read creates the instance, and every later read returns that same object.
             if (_instance == null)
             {
                _instance = new OptionPagesDescriptor();
             }
             return _instance;
          }
        }

        public int PagesCount
        {
            get
            {
                // Constant, so the count never depends on any state.
                return 1;
            }
        }
    }
}
