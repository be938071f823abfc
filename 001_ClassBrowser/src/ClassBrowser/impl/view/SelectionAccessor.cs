using Elrevia.SCI;

namespace ClassBrowser.impl.view
{
}
