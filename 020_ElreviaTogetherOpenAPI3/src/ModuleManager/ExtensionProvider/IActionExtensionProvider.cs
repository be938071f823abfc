/*
 * An extension provider that contributes actions, action infos and action groups as arrays.
 */
using Elrevia.Together.OpenAPI3.Actions;
namespace Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider{
public interface IActionExtensionProvider: IExtensionProvider{
IAction[] Actions {get;}
IActionInfo[] ActionInfos {get;}
IActionGroup[] ActionGroups {get;}
}
}
