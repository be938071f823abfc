namespace Elrevia.Together.OpenAPI3.Notify{
 /// <summary>
 /// Configuration notification codes.
 /// </summary>
 public enum CONFIG_EVENTS{
  CONFIG_AllPropertiesChanged = 1,
  CONFIG_PropertiesChanged = 2
 }
}
