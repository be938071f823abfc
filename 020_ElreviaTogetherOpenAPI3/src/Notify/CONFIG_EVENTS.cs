/*
 * Only two distinct values exist, and every other name aliases 1 or 2. A switch can therefore hold
 * just one case per value, and ToString may print any alias.
 */
namespace Elrevia.Together.OpenAPI3.Notify{
 public enum CONFIG_EVENTS{
  CONFIG_AllPropertiesChanged = 1,
  CONFIG_PropertiesChanged = 2,
  OPTIONS_MANY_CHANGED = CONFIG_AllPropertiesChanged,
  CNFG_ALL_CHANGED = CONFIG_AllPropertiesChanged,
  CONFIG_LOADED_NOTIFICATION = CONFIG_AllPropertiesChanged,
  APPLICATION_MODIFIED = CONFIG_AllPropertiesChanged,
  OPTION_CHANGED = CONFIG_PropertiesChanged,
  CNFG_CHANGED = CONFIG_PropertiesChanged,
  CONFIG_CHANGED_NOTIFICATION = CONFIG_PropertiesChanged,
  PROJECT_MODIFIED = CONFIG_PropertiesChanged,
 }
}
