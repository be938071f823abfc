/*
 * Init registers the Delphi plugin with the shared model instance.
 */
namespace Elrevia.SCI.Impl.Delphi
{
    public class Delphi
    {
        public static void Init()
        {
            SciModelImpl.Instance.AddPlugin(new DelphiPlugin());
        }
    }
}
