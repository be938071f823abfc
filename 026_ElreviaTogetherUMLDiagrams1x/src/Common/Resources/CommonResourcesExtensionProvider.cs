/*
 * Registers a fixed table of image entries and string entries with the ResourceExtensionProvider
 * base, passing on the caller's group string and the assembly that contains this class. The
 * constructor first calls registerMetaclassResources, which makes one addStringResource call per
 * name, and only after that makes its own addImageResource calls. As a result, every string entry
 * is handed over before the first image entry. Each entry is an object array built from a literal:
 * the first element is a category such as GreenSmall or MetaclassName, the middle elements name
 * the item, and the last element is a key string such as tb_note16 or RegistrationClass.NOTE. The
 * class declares no fields.
 */
using System;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams1x.Common.Resources
{
  /// <summary>
  /// Internal and field-free, so all of its work happens in the constructor.
  /// </summary>
  internal class CommonResourcesExtensionProvider : ResourceExtensionProvider
  {
    /// <summary>
    /// The group string goes to the base unchanged. The assembly argument comes from
    /// GetExecutingAssembly, which yields the assembly holding this constructor's code.
    /// InplacePropertyResourcesExtensionProvider instead hands its base the assembly that defines
    /// AssemblyDetector.
    /// </summary>
    public CommonResourcesExtensionProvider(string group) : base(group, System.Reflection.Assembly.GetExecutingAssembly())
    {
      // Runs before any image entry is added, so all 67 MetaclassName string entries reach the
      // base before the first addImageResource call. Moving this call below the image blocks would
      // reverse that order.
      registerMetaclassResources();
      // arrayParam and nLen are shared by every block below. Each block reassigns both before
      // using them, so nothing from one entry carries over into the next.
      object[] arrayParam = null;
      int nLen = 0;
      // Every block follows the same steps: take the Length of a literal array, allocate
      // arrayParam with that length, copy a second identical literal into it, and pass it on. Here
      // nLen is 3, and arrayParam becomes {TransparentLarge, Note, note32}. The two literals must
      // be edited together. If only the first grows, Array.Copy asks the shorter second literal
      // for more elements than it has and throws ArgumentException. If only the second grows, its
      // extra trailing elements are silently left out.
      nLen = new object[]{"TransparentLarge", "Note", "note32"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"TransparentLarge", "Note", "note32"}, 0, arrayParam, 0, nLen);
      // arrayParam is given a new array in every block, so the array passed in this call is never
      // overwritten by the later blocks that reassign the variable.
      base.addImageResource(arrayParam);

      // The same name, Note, with the GreenSmall style and its own key. Note and Object each get
      // all three styles (TransparentLarge, GreenSmall, TransparentSmall). Image Node and Image
      // Point get only the two small styles. The link names and Project get only GreenSmall.
      nLen = new object[]{"GreenSmall", "Note", "tb_note16"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"GreenSmall", "Note", "tb_note16"}, 0, arrayParam, 0, nLen);
      base.addImageResource(arrayParam);

      nLen = new object[]{"TransparentSmall", "Note", "tran_note16"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"TransparentSmall", "Note", "tran_note16"}, 0, arrayParam, 0, nLen);
      base.addImageResource(arrayParam);

      // For Image Node, both small styles use the same key, tb_image16-2, so changing what that
      // key refers to affects both entries. Note, Image Point and Object each use two distinct
      // keys for their two small styles.
      nLen = new object[]{"GreenSmall", "Image Node", "tb_image16-2"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"GreenSmall", "Image Node", "tb_image16-2"}, 0, arrayParam, 0, nLen);
      base.addImageResource(arrayParam);

      nLen = new object[]{"TransparentSmall", "Image Node", "tb_image16-2"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"TransparentSmall", "Image Node", "tb_image16-2"}, 0, arrayParam, 0, nLen);
      base.addImageResource(arrayParam);

      // Image Point follows the Note and Object pattern, with a tb_ key for GreenSmall and a tran_
      // key for TransparentSmall.
      nLen = new object[]{"GreenSmall", "Image Point", "tb_image_point2"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"GreenSmall", "Image Point", "tb_image_point2"}, 0, arrayParam, 0, nLen);
      base.addImageResource(arrayParam);

      nLen = new object[]{"TransparentSmall", "Image Point", "tran_image_point2"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"TransparentSmall", "Image Point", "tran_image_point2"}, 0, arrayParam, 0, nLen);
      base.addImageResource(arrayParam);

      // Object is the second name, after Note, with a TransparentLarge entry. Its three styles are
      // registered in the same order as Note's: large, green small, transparent small.
      nLen = new object[]{"TransparentLarge", "Object", "object32"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"TransparentLarge", "Object", "object32"}, 0, arrayParam, 0, nLen);
      base.addImageResource(arrayParam);

      nLen = new object[]{"GreenSmall", "Object", "tb_object16"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"GreenSmall", "Object", "tb_object16"}, 0, arrayParam, 0, nLen);
      base.addImageResource(arrayParam);

      nLen = new object[]{"TransparentSmall", "Object", "tran_object16"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"TransparentSmall", "Object", "tran_object16"}, 0, arrayParam, 0, nLen);
      base.addImageResource(arrayParam);

      // From here on, the link entries use only the GreenSmall style. Of these four rc:design:
      // names, only rc:design:DependencyLink also appears in registerMetaclassResources. There,
      // association, generalization and implementation links are registered under mf: names, so
      // the strings in the two lists differ for those three.
      nLen = new object[]{"GreenSmall", "rc:design:AssociationLink", "tb_association_link16"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"GreenSmall", "rc:design:AssociationLink", "tb_association_link16"}, 0, arrayParam, 0, nLen);
      base.addImageResource(arrayParam);

      nLen = new object[]{"GreenSmall", "rc:design:DependencyLink", "tb_dependency_link16"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"GreenSmall", "rc:design:DependencyLink", "tb_dependency_link16"}, 0, arrayParam, 0, nLen);
      base.addImageResource(arrayParam);

      nLen = new object[]{"GreenSmall", "rc:design:GeneralizationLink", "tb_generalization_link16"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"GreenSmall", "rc:design:GeneralizationLink", "tb_generalization_link16"}, 0, arrayParam, 0, nLen);
      base.addImageResource(arrayParam);

      nLen = new object[]{"GreenSmall", "rc:design:ImplementationLink", "tb_implementation_link16"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"GreenSmall", "rc:design:ImplementationLink", "tb_implementation_link16"}, 0, arrayParam, 0, nLen);
      base.addImageResource(arrayParam);

      // Note Link and Image Link carry no prefix. Both strings also appear exactly like this as
      // MetaclassName entries in registerMetaclassResources.
      nLen = new object[]{"GreenSmall", "Note Link", "tb_note_link16"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"GreenSmall", "Note Link", "tb_note_link16"}, 0, arrayParam, 0, nLen);
      base.addImageResource(arrayParam);

      nLen = new object[]{"GreenSmall", "Image Link", "tb_image_link16"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"GreenSmall", "Image Link", "tb_image_link16"}, 0, arrayParam, 0, nLen);
      base.addImageResource(arrayParam);

      // This is the only entry with six elements: nLen is 6, and arrayParam is {GreenSmall,
      // Project, design, null, uml15, tb_uml_project15}. The null at index 3 is copied like any
      // other element, so addImageResource receives a null in that position. The elements are
      // positional, so inserting a value before the null shifts it and every element after it.
      nLen = new object[]{"GreenSmall", "Project", "design", null, "uml15", "tb_uml_project15"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"GreenSmall", "Project", "design", null, "uml15", "tb_uml_project15"}, 0, arrayParam, 0, nLen);
      // This is the last registration. When the constructor returns, it has made 17
      // addImageResource calls, and registerMetaclassResources has made 67 addStringResource
      // calls.
      base.addImageResource(arrayParam);
    }

    /// <summary>
    /// 注册metaclass的text属性
    /// </summary>
    private void registerMetaclassResources()
    {
      // This uses the same reuse of arrayParam and nLen as the constructor. Every entry here has
      // exactly three elements (the category MetaclassName, a name and a key string), so nLen is 3
      // in each block.
      object[] arrayParam = null;
      int nLen = 0;
      // Name prefixes and key prefixes line up. rc: names take RegistrationClass keys, mt: names
      // take MetaType keys, and mf: names take MetaFamily keys. Names without a prefix, such as
      // Package Diagram or Note, also take RegistrationClass keys. The keys are string literals
      // rather than references to constants, so renaming a constant elsewhere does not change the
      // text registered here.
      nLen = new object[]{"MetaclassName", "rc:Sequence Diagram", "RegistrationClass.DIAGRAM_SEQUENCE"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "rc:Sequence Diagram", "RegistrationClass.DIAGRAM_SEQUENCE"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "rc:Collaboration Diagram", "RegistrationClass.DIAGRAM_COLLABORATION"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "rc:Collaboration Diagram", "RegistrationClass.DIAGRAM_COLLABORATION"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // Package Diagram is paired with the key RegistrationClass.DIAGRAM_CLASSDEFAULT, and Class
      // Diagram, in the next block, with RegistrationClass.DIAGRAM_CLASS. The two names therefore
      // get separate keys, even though one key's text does not contain its name.
      nLen = new object[]{"MetaclassName", "Package Diagram", "RegistrationClass.DIAGRAM_CLASSDEFAULT"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Package Diagram", "RegistrationClass.DIAGRAM_CLASSDEFAULT"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "Class Diagram", "RegistrationClass.DIAGRAM_CLASS"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Class Diagram", "RegistrationClass.DIAGRAM_CLASS"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "Use Case Diagram", "RegistrationClass.DIAGRAM_USECASE"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Use Case Diagram", "RegistrationClass.DIAGRAM_USECASE"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "State Diagram", "RegistrationClass.DIAGRAM_STATECHART"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "State Diagram", "RegistrationClass.DIAGRAM_STATECHART"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "Activity Diagram", "RegistrationClass.DIAGRAM_ACTIVITY"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Activity Diagram", "RegistrationClass.DIAGRAM_ACTIVITY"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "Component Diagram", "RegistrationClass.DIAGRAM_COMPONENT"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Component Diagram", "RegistrationClass.DIAGRAM_COMPONENT"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "Deployment Diagram", "RegistrationClass.DIAGRAM_DEPLOYMENT"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Deployment Diagram", "RegistrationClass.DIAGRAM_DEPLOYMENT"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // Model and Project take the keys RegistrationClass.MODEL and RegistrationClass.PROJECT.
      // Project is also registered in the constructor as the six-element GreenSmall image entry.
      nLen = new object[]{"MetaclassName", "Model", "RegistrationClass.MODEL"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Model", "RegistrationClass.MODEL"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "Project", "RegistrationClass.PROJECT"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Project", "RegistrationClass.PROJECT"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // The mt: run that starts here covers 16 names, from mt:Namespace to mt:Property. Each is
      // keyed to MetaType.SC_ plus the upper-case name, with words split by underscores, e.g.
      // mt:EnumValue to MetaType.SC_ENUM_VALUE. Several of these mt: strings, such as mt:Class,
      // mt:Operation and mt:Property, are also used as qualifiers in
      // InplacePropertyResourcesExtensionProvider.
      nLen = new object[]{"MetaclassName", "mt:Namespace", "MetaType.SC_NAMESPACE"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "mt:Namespace", "MetaType.SC_NAMESPACE"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "mt:Class", "MetaType.SC_CLASS"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "mt:Class", "MetaType.SC_CLASS"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "mt:Interface", "MetaType.SC_INTERFACE"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "mt:Interface", "MetaType.SC_INTERFACE"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "mt:Struct", "MetaType.SC_STRUCT"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "mt:Struct", "MetaType.SC_STRUCT"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "mt:Enum", "MetaType.SC_ENUM"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "mt:Enum", "MetaType.SC_ENUM"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "mt:EnumValue", "MetaType.SC_ENUM_VALUE"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "mt:EnumValue", "MetaType.SC_ENUM_VALUE"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "mt:Event", "MetaType.SC_EVENT"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "mt:Event", "MetaType.SC_EVENT"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "mt:Indexer", "MetaType.SC_INDEXER"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "mt:Indexer", "MetaType.SC_INDEXER"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "mt:Delegate", "MetaType.SC_DELEGATE"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "mt:Delegate", "MetaType.SC_DELEGATE"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "mt:Module", "MetaType.SC_MODULE"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "mt:Module", "MetaType.SC_MODULE"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "mt:Attribute", "MetaType.SC_ATTRIBUTE"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "mt:Attribute", "MetaType.SC_ATTRIBUTE"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "mt:Operation", "MetaType.SC_OPERATION"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "mt:Operation", "MetaType.SC_OPERATION"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "mt:Operator", "MetaType.SC_OPERATOR"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "mt:Operator", "MetaType.SC_OPERATOR"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "mt:Constructor", "MetaType.SC_CONSTRUCTOR"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "mt:Constructor", "MetaType.SC_CONSTRUCTOR"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "mt:Destructor", "MetaType.SC_DESTRUCTOR"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "mt:Destructor", "MetaType.SC_DESTRUCTOR"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "mt:Property", "MetaType.SC_PROPERTY"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "mt:Property", "MetaType.SC_PROPERTY"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // Generalization, implementation and association links are registered under mf: names with
      // MetaFamily keys. The dependency link in the fourth block uses an rc:design: name and a
      // RegistrationClass key instead, and that is the same string its image entry uses in the
      // constructor.
      nLen = new object[]{"MetaclassName", "mf:GeneralizationLink", "MetaFamily.LINK_GENERALIZATION"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "mf:GeneralizationLink", "MetaFamily.LINK_GENERALIZATION"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "mf:ImplementationLink", "MetaFamily.LINK_IMPLEMENTATION"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "mf:ImplementationLink", "MetaFamily.LINK_IMPLEMENTATION"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "mf:AssociationLink", "MetaFamily.LINK_ASSOCIATION"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "mf:AssociationLink", "MetaFamily.LINK_ASSOCIATION"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "rc:design:DependencyLink", "RegistrationClass.LINK_DEPENDENCY"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "rc:design:DependencyLink", "RegistrationClass.LINK_DEPENDENCY"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // From Note onward, the names carry no prefix. Note, Image Node, Image Point and Object are
      // the same strings used for image entries in the constructor, so a name changed here and not
      // there makes the two lists stop sharing that string.
      nLen = new object[]{"MetaclassName", "Note", "RegistrationClass.NOTE"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Note", "RegistrationClass.NOTE"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "Image Node", "RegistrationClass.IMAGE_NODE"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Image Node", "RegistrationClass.IMAGE_NODE"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "Image Point", "RegistrationClass.IMAGE_POINT"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Image Point", "RegistrationClass.IMAGE_POINT"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "Object", "RegistrationClass.OBJECT"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Object", "RegistrationClass.OBJECT"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "Actor", "RegistrationClass.ACTOR"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Actor", "RegistrationClass.ACTOR"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "Use Case", "RegistrationClass.USECASE"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Use Case", "RegistrationClass.USECASE"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "Extension Point", "RegistrationClass.EXTENSIONPOINT"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Extension Point", "RegistrationClass.EXTENSIONPOINT"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "System Boundary", "RegistrationClass.SYSTEMBOUNDARY"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "System Boundary", "RegistrationClass.SYSTEMBOUNDARY"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "State", "RegistrationClass.STATE"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "State", "RegistrationClass.STATE"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // Start State and End State are keyed to the shorter RegistrationClass.START and
      // RegistrationClass.END. The name text and key text differ, so a search for one will not
      // turn up the other.
      nLen = new object[]{"MetaclassName", "Start State", "RegistrationClass.START"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Start State", "RegistrationClass.START"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "End State", "RegistrationClass.END"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "End State", "RegistrationClass.END"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "History", "RegistrationClass.HISTORY"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "History", "RegistrationClass.HISTORY"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "Internal Transition", "RegistrationClass.INTERNAL_TRANSITION"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Internal Transition", "RegistrationClass.INTERNAL_TRANSITION"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "Deferred Event", "RegistrationClass.DEFERRED_EVENT"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Deferred Event", "RegistrationClass.DEFERRED_EVENT"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // Synchronization Bar takes RegistrationClass.FORKJOIN, and Conditional Block, further down,
      // takes RegistrationClass.STATEMENTBLOCK. These are further names whose key text differs
      // from the name.
      nLen = new object[]{"MetaclassName", "Synchronization Bar", "RegistrationClass.FORKJOIN"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Synchronization Bar", "RegistrationClass.FORKJOIN"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "Activity", "RegistrationClass.ACTIVITY"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Activity", "RegistrationClass.ACTIVITY"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "Decision", "RegistrationClass.DECISION"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Decision", "RegistrationClass.DECISION"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "Signal Receipt", "RegistrationClass.SIGNALRECEIPT"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Signal Receipt", "RegistrationClass.SIGNALRECEIPT"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "Signal Sending", "RegistrationClass.SIGNALSEND"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Signal Sending", "RegistrationClass.SIGNALSEND"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "Swimlane", "RegistrationClass.SWIMLANE"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Swimlane", "RegistrationClass.SWIMLANE"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "Subsystem", "RegistrationClass.SUBSYSTEM"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Subsystem", "RegistrationClass.SUBSYSTEM"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "Component", "RegistrationClass.COMPONENT"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Component", "RegistrationClass.COMPONENT"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "Node", "RegistrationClass.NODE"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Node", "RegistrationClass.NODE"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // Interaction Container and Interaction Container Link take keys that follow their names,
      // with words joined by underscores.
      nLen = new object[]{"MetaclassName", "Interaction Container", "RegistrationClass.INTERACTION_CONTAINER"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Interaction Container", "RegistrationClass.INTERACTION_CONTAINER"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "Interaction Container Link", "RegistrationClass.INTERACTION_CONTAINER_LINK"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Interaction Container Link", "RegistrationClass.INTERACTION_CONTAINER_LINK"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "Activation", "RegistrationClass.ACTIVATION"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Activation", "RegistrationClass.ACTIVATION"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "Conditional Block", "RegistrationClass.STATEMENTBLOCK"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Conditional Block", "RegistrationClass.STATEMENTBLOCK"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // Each name ending in Link, from Note Link to Collaboration Link, takes a
      // RegistrationClass.LINK_ key. The last two entries, Transition and Object Flow, have no
      // Link suffix in their names but still use LINK_TRANSITION and LINK_OBJECTFLOW.
      nLen = new object[]{"MetaclassName", "Note Link", "RegistrationClass.LINK_NOTE"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Note Link", "RegistrationClass.LINK_NOTE"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "Image Link", "RegistrationClass.LINK_IMAGE"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Image Link", "RegistrationClass.LINK_IMAGE"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "Extends Link", "RegistrationClass.LINK_EXTENDS"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Extends Link", "RegistrationClass.LINK_EXTENDS"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "Includes Link", "RegistrationClass.LINK_INCLUDES"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Includes Link", "RegistrationClass.LINK_INCLUDES"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "Message Link", "RegistrationClass.LINK_MESSAGE"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Message Link", "RegistrationClass.LINK_MESSAGE"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "Return Link", "RegistrationClass.LINK_RETURN"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Return Link", "RegistrationClass.LINK_RETURN"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "Collaboration Link", "RegistrationClass.LINK_COLLABORATION"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Collaboration Link", "RegistrationClass.LINK_COLLABORATION"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      nLen = new object[]{"MetaclassName", "Transition", "RegistrationClass.LINK_TRANSITION"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Transition", "RegistrationClass.LINK_TRANSITION"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);

      // This is the final string entry. By this point the method has made 67 addStringResource
      // calls, all with the MetaclassName category, and control returns to the constructor, which
      // goes on to the image entries.
      nLen = new object[]{"MetaclassName", "Object Flow", "RegistrationClass.LINK_OBJECTFLOW"}.Length;
      arrayParam = new object[nLen];
      Array.Copy(new object[]{"MetaclassName", "Object Flow", "RegistrationClass.LINK_OBJECTFLOW"}, 0, arrayParam, 0, nLen);
      base.addStringResource(arrayParam);
    }

  }
}
