/*
 * The base provider contract: a type string and the group name that Unload takes.
 */
using System;

namespace Elrevia.Together.OpenAPI3.ModuleManager{
public interface IExtensionProvider{
 string Type {get;}
 string GroupName {get;}
}
}
