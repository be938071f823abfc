/*
 * A struct used only as a holder for five string constants, one per provider kind, each prefixed
 * with Module.ExtType.
 */
using System;

namespace Elrevia.Together.OpenAPI3.ModuleManager{
public struct ExtensionProviderType{
 public const string DIAGRAM = "Module.ExtType.Diagram";
 public const string MODEL = "Module.ExtType.Model";
 public const string ACTION = "Module.ExtType.Action";
 public const string RESOURCE = "Module.ExtType.Resource";
 public const string PROPERTY = "Module.ExtType.Property";
}
}
