/*
 * Registers PropertyName string entries with the ResourceExtensionProvider base, using one
 * addStringResource call per entry, all made in sequence from the constructor. Each entry array
 * starts with the category PropertyName, then holds a property name such as $name or @visibility,
 * and ends with a key string such as Property.Name. Between the name and the key, an entry may
 * carry an mt: metaclass qualifier alone, or an mt: qualifier followed by the tag vbnet. This
 * gives entries of three, four or five elements. Several names are registered more than once with
 * different qualifiers or keys, and several keys are shared by different names, so an edit to one
 * entry may leave a related entry elsewhere in the list unchanged.
 */
using System;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams1x.Common.Resources
{
  /// <summary>
  /// Internal and field-free; everything happens in the constructor.
  /// </summary>
  internal class InplacePropertyResourcesExtensionProvider : ResourceExtensionProvider
  {
    /// <summary>
    /// The group string is passed on unchanged. The assembly argument is whichever assembly defines
    /// AssemblyDetector, found through typeof(...).Assembly, not the executing assembly that
    /// CommonResourcesExtensionProvider passes.
    /// </summary>
    public InplacePropertyResourcesExtensionProvider(string group) : base(group, typeof(Elrevia.Together.Core.AssemblyDetector).Assembly)
    {
      // arrayParam and nLen are reassigned in every block, so each call gets its own new array.
      // For the first entry, nLen is 3 and arrayParam becomes {PropertyName, $name,
      // Property.Name}. The two literals in a block must match, because Array.Copy reads nLen
      // elements from the second literal. A shorter second literal throws ArgumentException, and a
      // longer one has its extra elements dropped.
      object[] arrayParam = null;
      int nLen = 0;
      nLen = new object[]{"PropertyName", "$name", "Property.Name"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$name", "Property.Name"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // Not every name has a $ or @ prefix: foreground_color, background_color, Alias and
      // text_only are passed bare. Names are passed exactly as written, so prefix and case are
      // part of the string, as with $Sealed against $overloads further down.
      nLen = new object[]{"PropertyName", "foreground_color", "Property.Foreground"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "foreground_color", "Property.Foreground"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "background_color", "Property.Background"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "background_color", "Property.Background"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // @stereotype and @Stereotype2 are two different names that share the key
      // Property.Stereotype. Other shared keys are Property.Type (used by $shortType, $type and
      // @link) and Property.Returns (used by the two mt:Operation entries).
      nLen = new object[]{"PropertyName", "@stereotype", "Property.Stereotype"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@stereotype", "Property.Stereotype"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@Stereotype2", "Property.Stereotype"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@Stereotype2", "Property.Stereotype"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "Alias", "Property.Alias"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "Alias", "Property.Alias"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // $abstract and $Sealed are registered here without any qualifier. Later five-element
      // entries register the same names again for specific mt: kinds with vbnet, so both forms
      // exist for these names.
      nLen = new object[]{"PropertyName", "$abstract", "Property.Abstract"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$abstract", "Property.Abstract"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$Sealed", "Property.Sealed.Class"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$Sealed", "Property.Sealed.Class"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$ExtendsText", "Property.Extends"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$ExtendsText", "Property.Extends"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$ImplementsText", "Property.Implements"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$ImplementsText", "Property.Implements"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@visibility", "Property.Visibility"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@visibility", "Property.Visibility"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@persistent", "Property.Persistent"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@persistent", "Property.Persistent"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@author", "Property.Author"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@author", "Property.Author"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@Version", "Property.Version"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@Version", "Property.Version"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@Since", "Property.Since"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@Since", "Property.Since"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // $shortType is registered twice: here unqualified with key Property.Type, and in the
      // four-element entry further down with mt:Operation and key Property.Returns.
      nLen = new object[]{"PropertyName", "$shortType", "Property.Type"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$shortType", "Property.Type"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@Associates", "Property.Associates"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@Associates", "Property.Associates"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // @New and @Static are also repeated later with mt: qualifiers and vbnet, each then keyed to
      // a .VB variant of the key used here.
      nLen = new object[]{"PropertyName", "@New", "Property.New"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@New", "Property.New"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@Static", "Property.Static"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@Static", "Property.Static"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // $InitialValue, $Const and $ReadOnlyModifier take keys that differ from their names
      // (Property.Initial, Property.Const, Property.Readonly), so the key literal is what to
      // search for when tracing one of them.
      nLen = new object[]{"PropertyName", "$InitialValue", "Property.Initial"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$InitialValue", "Property.Initial"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$Const", "Property.Const"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$Const", "Property.Const"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$ReadOnlyModifier", "Property.Readonly"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$ReadOnlyModifier", "Property.Readonly"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$Params", "Property.Params"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$Params", "Property.Params"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // This is one of only two four-element entries: nLen is 4, and arrayParam is {PropertyName,
      // $shortType, mt:Operation, Property.Returns}. The mt:Operation qualifier sits right after
      // the name, the same position the five-element vbnet entries use for their mt: qualifier.
      // mt:Operation is also registered as a MetaclassName string by
      // CommonResourcesExtensionProvider.
      nLen = new object[]{"PropertyName", "$shortType", "mt:Operation", "Property.Returns"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$shortType", "mt:Operation", "Property.Returns"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // $ReturnTypeName is likewise paired with mt:Operation and Property.Returns, so two
      // different names map to one key for that qualifier.
      nLen = new object[]{"PropertyName", "$ReturnTypeName", "mt:Operation", "Property.Returns"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$ReturnTypeName", "mt:Operation", "Property.Returns"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // $Virtual and $Override are unqualified here. Their vbnet entries further down use
      // different keys, Property.Virtual.VB and Property.Overrides.VB.
      nLen = new object[]{"PropertyName", "$Virtual", "Property.Virtual"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$Virtual", "Property.Virtual"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$Override", "Property.Override"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$Override", "Property.Override"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$Extern", "Property.Extern"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$Extern", "Property.Extern"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@input", "Property.Input"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@input", "Property.Input"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@output", "Property.Output"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@output", "Property.Output"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@time", "Property.Time"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@time", "Property.Time"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // @preconditions and @postconditions are keyed here to Property.Precondition and
      // Property.Postcondition. Both names are registered again later with the same three-element
      // shape but with the keys Property.PreConditions and Property.PostConditions. How two
      // entries with the same name and shape are resolved is decided inside addStringResource, not
      // in this constructor.
      nLen = new object[]{"PropertyName", "@preconditions", "Property.Precondition"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@preconditions", "Property.Precondition"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@postconditions", "Property.Postcondition"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@postconditions", "Property.Postcondition"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@semantics", "Property.Semantics"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@semantics", "Property.Semantics"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // $attributesectionText is the last plain entry before the vbnet blocks begin.
      nLen = new object[]{"PropertyName", "$attributesectionText", "Property.Attributes"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$attributesectionText", "Property.Attributes"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // The 33 five-element vbnet entries start here. nLen is 5, as in {PropertyName, $abstract,
      // mt:Class, vbnet, Property.Abstract.VB.Class}. Each repeats a name that already has an
      // unqualified entry ($abstract, $Sealed, @New, $Override, $Virtual or @Static) and adds a
      // metaclass and the vbnet tag. The exception is $overloads, which appears only in vbnet
      // entries.
      nLen = new object[]{"PropertyName", "$abstract", "mt:Class", "vbnet", "Property.Abstract.VB.Class"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$abstract", "mt:Class", "vbnet", "Property.Abstract.VB.Class"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$Sealed", "mt:Class", "vbnet", "Property.Sealed.VB.Class"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$Sealed", "mt:Class", "vbnet", "Property.Sealed.VB.Class"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // mt:Delegate gets just two vbnet names: $Sealed with the class-style key
      // Property.Sealed.VB.Class, and @New with Property.New.VB.
      nLen = new object[]{"PropertyName", "$Sealed", "mt:Delegate", "vbnet", "Property.Sealed.VB.Class"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$Sealed", "mt:Delegate", "vbnet", "Property.Sealed.VB.Class"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@New", "mt:Delegate", "vbnet", "Property.New.VB"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@New", "mt:Delegate", "vbnet", "Property.New.VB"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // $abstract takes the single literal key Property.Abstract.VB.Filed for mt:Attribute,
      // mt:Operation and mt:Property, so a change to that key must be made in all three blocks.
      // mt:Constructor has no $abstract entry.
      nLen = new object[]{"PropertyName", "$abstract", "mt:Attribute", "vbnet", "Property.Abstract.VB.Filed"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$abstract", "mt:Attribute", "vbnet", "Property.Abstract.VB.Filed"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$abstract", "mt:Operation", "vbnet", "Property.Abstract.VB.Filed"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$abstract", "mt:Operation", "vbnet", "Property.Abstract.VB.Filed"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$abstract", "mt:Property", "vbnet", "Property.Abstract.VB.Filed"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$abstract", "mt:Property", "vbnet", "Property.Abstract.VB.Filed"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // mt:Attribute, mt:Operation, mt:Constructor and mt:Property each get the same six vbnet
      // names in the same order: $Override to Property.Overrides.VB, $Sealed to
      // Property.Sealed.VB.Field, $overloads to Property.Overloads.VB, $Virtual to
      // Property.Virtual.VB, @New to Property.New.VB and @Static to Property.Static.VB. Giving
      // another metaclass the same set takes all six entries.
      nLen = new object[]{"PropertyName", "$Override", "mt:Attribute", "vbnet", "Property.Overrides.VB"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$Override", "mt:Attribute", "vbnet", "Property.Overrides.VB"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // $Sealed uses Property.Sealed.VB.Field for the member kinds, while mt:Class and mt:Delegate
      // above use Property.Sealed.VB.Class.
      nLen = new object[]{"PropertyName", "$Sealed", "mt:Attribute", "vbnet", "Property.Sealed.VB.Field"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$Sealed", "mt:Attribute", "vbnet", "Property.Sealed.VB.Field"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$overloads", "mt:Attribute", "vbnet", "Property.Overloads.VB"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$overloads", "mt:Attribute", "vbnet", "Property.Overloads.VB"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$Virtual", "mt:Attribute", "vbnet", "Property.Virtual.VB"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$Virtual", "mt:Attribute", "vbnet", "Property.Virtual.VB"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@New", "mt:Attribute", "vbnet", "Property.New.VB"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@New", "mt:Attribute", "vbnet", "Property.New.VB"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@Static", "mt:Attribute", "vbnet", "Property.Static.VB"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@Static", "mt:Attribute", "vbnet", "Property.Static.VB"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // This is the mt:Operation run of the same six vbnet names. Its $abstract entry was
      // registered earlier, together with the attribute and property ones.
      nLen = new object[]{"PropertyName", "$Override", "mt:Operation", "vbnet", "Property.Overrides.VB"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$Override", "mt:Operation", "vbnet", "Property.Overrides.VB"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$Sealed", "mt:Operation", "vbnet", "Property.Sealed.VB.Field"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$Sealed", "mt:Operation", "vbnet", "Property.Sealed.VB.Field"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$overloads", "mt:Operation", "vbnet", "Property.Overloads.VB"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$overloads", "mt:Operation", "vbnet", "Property.Overloads.VB"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$Virtual", "mt:Operation", "vbnet", "Property.Virtual.VB"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$Virtual", "mt:Operation", "vbnet", "Property.Virtual.VB"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@New", "mt:Operation", "vbnet", "Property.New.VB"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@New", "mt:Operation", "vbnet", "Property.New.VB"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@Static", "mt:Operation", "vbnet", "Property.Static.VB"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@Static", "mt:Operation", "vbnet", "Property.Static.VB"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // This is the mt:Constructor run of the six vbnet names, which is the only member kind among
      // the four without a vbnet $abstract entry.
      nLen = new object[]{"PropertyName", "$Override", "mt:Constructor", "vbnet", "Property.Overrides.VB"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$Override", "mt:Constructor", "vbnet", "Property.Overrides.VB"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$Sealed", "mt:Constructor", "vbnet", "Property.Sealed.VB.Field"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$Sealed", "mt:Constructor", "vbnet", "Property.Sealed.VB.Field"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$overloads", "mt:Constructor", "vbnet", "Property.Overloads.VB"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$overloads", "mt:Constructor", "vbnet", "Property.Overloads.VB"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$Virtual", "mt:Constructor", "vbnet", "Property.Virtual.VB"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$Virtual", "mt:Constructor", "vbnet", "Property.Virtual.VB"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@New", "mt:Constructor", "vbnet", "Property.New.VB"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@New", "mt:Constructor", "vbnet", "Property.New.VB"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@Static", "mt:Constructor", "vbnet", "Property.Static.VB"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@Static", "mt:Constructor", "vbnet", "Property.Static.VB"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // This is the mt:Property run, the last of the four identical six-name runs.
      nLen = new object[]{"PropertyName", "$Override", "mt:Property", "vbnet", "Property.Overrides.VB"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$Override", "mt:Property", "vbnet", "Property.Overrides.VB"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$Sealed", "mt:Property", "vbnet", "Property.Sealed.VB.Field"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$Sealed", "mt:Property", "vbnet", "Property.Sealed.VB.Field"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$overloads", "mt:Property", "vbnet", "Property.Overloads.VB"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$overloads", "mt:Property", "vbnet", "Property.Overloads.VB"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$Virtual", "mt:Property", "vbnet", "Property.Virtual.VB"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$Virtual", "mt:Property", "vbnet", "Property.Virtual.VB"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@New", "mt:Property", "vbnet", "Property.New.VB"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@New", "mt:Property", "vbnet", "Property.New.VB"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@Static", "mt:Property", "vbnet", "Property.Static.VB"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@Static", "mt:Property", "vbnet", "Property.Static.VB"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // mt:Event gets only @New and @Static for vbnet. It has no vbnet entries for $Override,
      // $Sealed, $overloads, $Virtual or $abstract.
      nLen = new object[]{"PropertyName", "@New", "mt:Event", "vbnet", "Property.New.VB"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@New", "mt:Event", "vbnet", "Property.New.VB"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@Static", "mt:Event", "vbnet", "Property.Static.VB"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@Static", "mt:Event", "vbnet", "Property.Static.VB"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // From here to the end of the constructor, all entries are unqualified three-element ones
      // again, covering names such as $Path, $note_text, $guard_condition and @SequenceNumber.
      nLen = new object[]{"PropertyName", "$Path", "Property.Path"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$Path", "Property.Path"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$note_text", "Property.Text"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$note_text", "Property.Text"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "text_only", "Property.TextOnly"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "text_only", "Property.TextOnly"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$active", "Property.Active"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$active", "Property.Active"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$concurrent", "Property.Concurrent"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$concurrent", "Property.Concurrent"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$Instantiates", "Property.Instantiates"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$Instantiates", "Property.Instantiates"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$multiple_instance", "Property.Multiple"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$multiple_instance", "Property.Multiple"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$state", "Property.State"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$state", "Property.State"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // $Getter and $Setter are keyed to Property.PropertyGetter and Property.PropertySetter,
      // which are longer than their names.
      nLen = new object[]{"PropertyName", "$Getter", "Property.PropertyGetter"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$Getter", "Property.PropertyGetter"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$Setter", "Property.PropertySetter"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$Setter", "Property.PropertySetter"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$explanation", "Property.Explanation"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$explanation", "Property.Explanation"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$rank", "Property.Rank"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$rank", "Property.Rank"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // This is the second entry for @preconditions, with the same shape as the earlier one but
      // the key Property.PreConditions. @postconditions, in the next block, repeats the same
      // pattern with Property.PostConditions.
      nLen = new object[]{"PropertyName", "@preconditions", "Property.PreConditions"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@preconditions", "Property.PreConditions"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@postconditions", "Property.PostConditions"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@postconditions", "Property.PostConditions"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // $normal_flow and $alternate_flow take the shortened keys Property.NFlow and
      // Property.AFlow.
      nLen = new object[]{"PropertyName", "$normal_flow", "Property.NFlow"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$normal_flow", "Property.NFlow"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$alternate_flow", "Property.AFlow"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$alternate_flow", "Property.AFlow"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$event_arguments", "Property.EventArg"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$event_arguments", "Property.EventArg"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$guard_condition", "Property.Guard"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$guard_condition", "Property.Guard"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$action_expression", "Property.ActionExpression"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$action_expression", "Property.ActionExpression"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$send_clause", "Property.SendClause"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$send_clause", "Property.SendClause"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$condition", "Property.Condition"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$condition", "Property.Condition"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // @syncCondition maps to Property.Sync.Fork, and $deep to Property.Deep.History, in the next
      // block. In both, the key words differ from the name.
      nLen = new object[]{"PropertyName", "@syncCondition", "Property.Sync.Fork"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@syncCondition", "Property.Sync.Fork"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$deep", "Property.Deep.History"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$deep", "Property.Deep.History"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // $type shares Property.Type with $shortType and with @link at the end of the list.
      nLen = new object[]{"PropertyName", "$type", "Property.Type"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$type", "Property.Type"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // @StatementType and @StatementExpression use keys starting Property.StatBlock, with wording
      // that does not follow their names.
      nLen = new object[]{"PropertyName", "@StatementType", "Property.StatBlockStatement"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@StatementType", "Property.StatBlockStatement"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@StatementExpression", "Property.StatBlockExpression"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@StatementExpression", "Property.StatBlockExpression"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$Client", "Property.Client"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$Client", "Property.Client"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$Supplier", "Property.Supplier"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$Supplier", "Property.Supplier"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@label", "Property.Label"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@label", "Property.Label"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@SequenceNumber", "Property.Sequence"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@SequenceNumber", "Property.Sequence"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@Creation", "Property.Creation"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@Creation", "Property.Creation"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@Destruction", "Property.Destruction"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@Destruction", "Property.Destruction"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@Arguments", "Property.Arguments"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@Arguments", "Property.Arguments"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@Return", "Property.Return"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@Return", "Property.Return"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@ReturnArrow", "Property.ReturnArrow"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@ReturnArrow", "Property.ReturnArrow"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@Iteration", "Property.Iteration"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@Iteration", "Property.Iteration"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$constraint", "Property.Constraint"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$constraint", "Property.Constraint"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@Synchronization", "Property.Synchronization"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@Synchronization", "Property.Synchronization"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$send_time", "Property.SendTime"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$send_time", "Property.SendTime"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "$receive_time", "Property.ReceiveTime"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "$receive_time", "Property.ReceiveTime"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@NonatomicDelivery", "Property.Delivery"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@NonatomicDelivery", "Property.Delivery"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@ExecutionTime", "Property.ExecutionTime"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@ExecutionTime", "Property.ExecutionTime"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@associationAsClass", "Property.Associated"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@associationAsClass", "Property.Associated"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // The association-end names come in a client group and a supplier group, each with role,
      // cardinality and qualifier, keyed with C and S prefixes such as Property.CRole and
      // Property.SRole.
      nLen = new object[]{"PropertyName", "@clientRole", "Property.CRole"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@clientRole", "Property.CRole"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@clientCardinality", "Property.CCardinality"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@clientCardinality", "Property.CCardinality"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // @$clientQualifier carries both prefixes and is passed exactly as written. Its key is
      // Property.CQualifier, while the supplier side below uses Property.Link.SQualifier, so the
      // two qualifier keys do not share one form.
      nLen = new object[]{"PropertyName", "@$clientQualifier", "Property.CQualifier"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@$clientQualifier", "Property.CQualifier"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@supplierRole", "Property.SRole"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@supplierRole", "Property.SRole"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@supplierCardinality", "Property.SCardinality"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@supplierCardinality", "Property.SCardinality"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"PropertyName", "@$supplierQualifier", "Property.Link.SQualifier"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@$supplierQualifier", "Property.Link.SQualifier"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // This is the last entry: @link also maps to Property.Type. The constructor has then made
      // 118 addStringResource calls in all: 83 with three elements, 2 with four and 33 with five.
      nLen = new object[]{"PropertyName", "@link", "Property.Type"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"PropertyName", "@link", "Property.Type"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);
    }

  }
}
