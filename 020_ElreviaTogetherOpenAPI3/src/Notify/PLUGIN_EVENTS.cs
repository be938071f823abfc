/*
 * Three plugin load stages, numbered 0 to 2, each with aliases. ROLLBACK shares 0, the enum
 * default, with the preload stage, and COMMIT shares 1.
 */
namespace Elrevia.Together.OpenAPI3.Notify{
 public enum PLUGIN_EVENTS{
  PLUGIN_PluginsPreloadFinished = 0, 
  PLUGIN_PluginsLoaded = 1,
  PLUGIN_PluginsPostloadFinished = 2,
  PLUGIN_PRELOADED = PLUGIN_PluginsPreloadFinished,
  PLUGIN_REGISTERED = PLUGIN_PluginsLoaded,
  COMMIT = PLUGIN_PluginsLoaded,
  PLUGIN_LOADED = PLUGIN_PluginsPostloadFinished,
  LOADING_FINISHED = PLUGIN_PluginsPostloadFinished,
  ACTIVATED = PLUGIN_PluginsPostloadFinished,
  ROLLBACK = PLUGIN_PluginsPreloadFinished,
 }
}
