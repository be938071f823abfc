/*
 * Named string keys for performer categories, each tagged with RegistrationInfo attributes whose
 * string arrays hold prefixed entries such as str:, category:, family:, prop:, group: and
 * query-mode:. Every attribute that carries a group: entry holds nothing else, and the constants
 * that share a group name form a set; for example, CREATE, CREATE_AUX, POST_CREATE and POST_FETCH
 * all list group:CREATE. In each parameter list, some entries end with an exclamation mark. The
 * group attribute comes before the parameter attribute on some constants and after it on others,
 * so nothing in this data fixes their order.
 */
namespace Elrevia.Together.OpenAPI3.Model.Extension.Performers{
/// <summary>
/// A struct that holds only const strings. The values do not always follow the field names:
/// PROPERTY is "CProperty" and CREATE_AUX is "CreateAuxiliary".
/// </summary>
public struct PerformerCategory{
 /// <summary>
 /// PROPERTY is the only constant with a third attribute, query-mode:priority. It adds this to the
 /// same parameter list that its two PROPERTY group partners use.
 /// </summary>
 [RegistrationInfo(new string[] { "query-mode:priority" })]
 [RegistrationInfo(new string[] { "str:Property", "category:Element!", "category:Parent", "str:Language" })]
 [RegistrationInfo(new string[] { "group:PROPERTY" })]
 public const string PROPERTY = "CProperty";
 [RegistrationInfo(new string[] { "group:PROPERTY" })]
 [RegistrationInfo(new string[] { "str:Property", "category:Element!", "category:Parent", "str:Language" })]
 public const string PROPERTY_SET_AUX = "PropertySetAux";
 [RegistrationInfo(new string[] { "str:Property", "category:Element!", "category:Parent", "str:Language" })]
 [RegistrationInfo(new string[] { "group:PROPERTY" })]
 public const string POST_PROPERTY = "PostProperty";
 /// <summary>
 /// CHILD_ENTITIES and CHILD_REFCOLLECTIONS carry no group. Their marked entries are
 /// category:Parent! and family:Parent!, not an Element or Entity entry.
 /// </summary>
 [RegistrationInfo(new string[] { "category:Parent!", "str:Language" })]
 public const string CHILD_ENTITIES = "ChildEntities";
 [RegistrationInfo(new string[] { "family:Parent!" })]
 public const string CHILD_REFCOLLECTIONS = "ChildRefCollections";
 /// <summary>
 /// CREATE is the only member of its group whose list also has prop:NameValue. CREATE_AUX repeats
 /// the list without that entry, and POST_CREATE and POST_FETCH also drop both family: entries.
 /// </summary>
 [RegistrationInfo(new string[] { "group:CREATE" })]
 [RegistrationInfo(new string[] { "category:Entity!", "category:Parent", "family:Client", "family:Supplier", "str:Language", "prop:NameValue" })]
 public const string CREATE = "Create";
 [RegistrationInfo(new string[] { "group:CREATE" })]
 [RegistrationInfo(new string[] { "category:Entity!", "category:Parent", "family:Client", "family:Supplier", "str:Language" })]
 public const string CREATE_AUX = "CreateAuxiliary";
 [RegistrationInfo(new string[] { "group:CREATE" })]
 [RegistrationInfo(new string[] { "category:Entity!", "category:Parent", "str:Language" })]
 public const string POST_CREATE = "PostCreate";
 [RegistrationInfo(new string[] { "group:CREATE" })]
 [RegistrationInfo(new string[] { "category:Entity!", "category:Parent", "str:Language" })]
 public const string POST_FETCH = "PostFetch";
 [RegistrationInfo(new string[] { "group:CREATE_REFERENCE_COLLECTION" })]
 [RegistrationInfo(new string[] { "category:RefCol!", "category:Parent", "str:Language" })]
 public const string CREATE_REFERENCE_COLLECTION = "CreateReferenceCollection";
 [RegistrationInfo(new string[] { "category:RefCol!", "category:Parent", "str:Language" })]
 [RegistrationInfo(new string[] { "group:CREATE_REFERENCE_COLLECTION" })]
 public const string POST_CREATE_REFERENCE_COLLECTION = "PostCreateReferenceCollection";
 /// <summary>
 /// The three DELETE group constants carry identical parameter lists and differ only in their
 /// string values.
 /// </summary>
 [RegistrationInfo(new string[] { "category:Entity!", "category:Parent", "str:Language" })]
 [RegistrationInfo(new string[] { "group:DELETE" })]
 public const string DELETE = "Delete";
 [RegistrationInfo(new string[] { "group:DELETE" })]
 [RegistrationInfo(new string[] { "category:Entity!", "category:Parent", "str:Language" })]
 public const string PRE_DELETE = "PreDelete";
 [RegistrationInfo(new string[] { "category:Entity!", "category:Parent", "str:Language" })]
 [RegistrationInfo(new string[] { "group:DELETE" })]
 public const string POST_DELETE = "PostDelete";
 /// <summary>
 /// The LINK group pairs this constant, marked by category:Entity!, with POST_SET_PARTICIPANTS,
 /// whose marked entry is category:Element!.
 /// </summary>
 [RegistrationInfo(new string[] { "group:LINK" })]
 [RegistrationInfo(new string[] { "category:Entity!", "category:Parent", "str:Language" })]
 public const string LINK = "Link";
 [RegistrationInfo(new string[] { "category:Element!", "category:Parent", "str:Language" })]
 [RegistrationInfo(new string[] { "group:LINK" })]
 public const string POST_SET_PARTICIPANTS = "PostSetParticipants";
 [RegistrationInfo(new string[] { "category:Reference!", "category:Parent" })]
 public const string LINK_REFERENCE = "LinkReference";
 [RegistrationInfo(new string[] { "category:ParentRef!", "family:RefCol" })]
 public const string CHILD_REFERENCES = "ChildReferences";
 [RegistrationInfo(new string[] { "str:Property", "category:Element!", "category:ParentRef", "family:RefCol", "str:Language" })]
 [RegistrationInfo(new string[] { "group:REFERENCE_PROPERTY" })]
 public const string REFERENCE_PROPERTY = "ReferenceProperty";
 [RegistrationInfo(new string[] { "str:Property", "category:Element!", "category:ParentRef", "family:RefCol", "str:Language" })]
 [RegistrationInfo(new string[] { "group:REFERENCE_PROPERTY" })]
 public const string POST_REFERENCE_PROPERTY = "PostReferenceProperty";
 /// <summary>
 /// MOVE_REFERENCE repeats this parameter list exactly but has no group attribute.
 /// </summary>
 [RegistrationInfo(new string[] { "group:CREATE_REFERENCE" })]
 [RegistrationInfo(new string[] { "category:Origin!", "category:Parent", "family:RefCol" })]
 public const string CREATE_REFERENCE = "CreateReference";
 [RegistrationInfo(new string[] { "category:Origin!", "category:Parent", "family:RefCol" })]
 [RegistrationInfo(new string[] { "group:CREATE_REFERENCE" })]
 public const string POST_CREATE_REFERENCE = "PostCreateReference";
 [RegistrationInfo(new string[] { "family:RefCol!", "category:Reference" })]
 public const string DELETE_REFERENCE = "DeleteReference";
 [RegistrationInfo(new string[] { "category:Origin!", "category:Parent", "family:RefCol" })]
 public const string MOVE_REFERENCE = "MoveReference";
 /// <summary>
 /// PASTE_TO_CLIPBOARD is the only value written in upper case with underscores, identical to its
 /// field name.
 /// </summary>
 [RegistrationInfo(new string[] { "category:Element!", "str:Language" })]
 public const string PASTE_TO_CLIPBOARD = "PASTE_TO_CLIPBOARD";
 [RegistrationInfo(new string[] { "category:Element!", "category:Parent", "str:Language" })]
 [RegistrationInfo(new string[] { "group:PASTE_ELEMENT" })]
 public const string PASTE_ELEMENT = "PasteElement";
 [RegistrationInfo(new string[] { "category:Element!", "category:Parent", "str:Language" })]
 [RegistrationInfo(new string[] { "group:PASTE_ELEMENT" })]
 public const string PASTE_ELEMENT_AUX = "PasteElementAuxiliary";
 [RegistrationInfo(new string[] { "category:Parent!", "str:Language" })]
 [RegistrationInfo(new string[] { "group:PASTE" })]
 public const string PASTE = "Paste";
 [RegistrationInfo(new string[] { "category:Parent!", "str:Language" })]
 [RegistrationInfo(new string[] { "group:PASTE" })]
 public const string PRE_PASTE = "PrePaste";
 [RegistrationInfo(new string[] { "category:Element!", "str:Language" })]
 public const string POST_MOVE = "PostMove";
 [RegistrationInfo(new string[] { "group:PASTE_SHORTCUT" })]
 [RegistrationInfo(new string[] { "category:Entity!" })]
 public const string PRE_PASTE_SHORTCUT = "PrePasteShortcut";
 [RegistrationInfo(new string[] { "group:PASTE_SHORTCUT" })]
 [RegistrationInfo(new string[] { "category:Entity!" })]
 public const string PASTE_SHORTCUT = "PasteShortcut";
 /// <summary>
 /// REF_COLLECTION has a single marked family:RefCol! entry and no group.
 /// </summary>
 [RegistrationInfo(new string[] { "family:RefCol!" })]
 public const string REF_COLLECTION = "RefCollection";
 /// <summary>
 /// The only entry here is a marked str: entry, puin-prefix!, with no category: or family: entry at
 /// all.
 /// </summary>
 [RegistrationInfo(new string[] { "str:puin-prefix!" })]
 public const string FIND_ELEMENT = "FindElement";
 [RegistrationInfo(new string[] { "category:Entity!", "str:Metaclass", "str:Language" })]
 [RegistrationInfo(new string[] { "group:RELOAD_ELEMENT" })]
 public const string RELOAD_ELEMENT = "ReloadElement";
 [RegistrationInfo(new string[] { "category:Entity!", "str:Metaclass", "str:Language" })]
 [RegistrationInfo(new string[] { "group:RELOAD_ELEMENT" })]
 public const string RELOAD_ELEMENT_AUX = "ReloadElementAuxiliary";
 [RegistrationInfo(new string[] { "category:Element!" })]
 public const string POST_UNIQUENAME_CHANGE = "PostUniqueNameChange";
 /// <summary>
 /// Like FIND_ELEMENT, GET_REGISTRATION_CLASS has a single marked str: entry and no group.
 /// </summary>
 [RegistrationInfo(new string[] { "str:Metaclass!" })]
 public const string GET_REGISTRATION_CLASS = "GetRegistrationClass";
}
}
