/*
 * Supplies the action codes passed to IPerformer.Perform. The first members carry the explicit
 * numbers 1 through 46, one each, and every later member is an alias assigned from one of them, so
 * it has the same number. Because the numbers are written out, reordering lines changes nothing,
 * but changing a number changes which action callers send. Enum constants are copied into calling
 * assemblies at compile time, so those callers must then be rebuilt. No member has the value 0, so
 * default(PerformerAction) or an unset field matches no named action.
 */
namespace Elrevia.Together.OpenAPI3.Model.Extension.Performers

{
    /// <summary>
    /// The class contains a set of constants, identifying associated actions (operations).
    /// It is part of the Performer's interface and is supposed to be used separately.
    /// You can use either the SPI (Model, Extension, Performers) or the internal Extension/, Performers/.
    /// </summary>
    public enum PerformerAction
	{

        // make the order the same as in java version !!

        /*! general */
        HasProperty = 1,

        /*! behavior */
        GetValue = 2,

        /*! description */
        Properties = 3,
        /// <summary>
        /// PropertyNames (4) and InternalPropertyNames (5) are separate codes;
        /// GET_CREATION_ORDER_PROPERTY_NAMES and GetInternalPropertyNames below both map to 5.
        /// </summary>
        PropertyNames = 4,
        InternalPropertyNames = 5,

        /*! behavior */
        CanSetValue = 6,
        SetValue = 7,
        /// <summary>
        /// POST_SET_PROPERTY_VALUE and PERFORMER_INTERNAL_ACTION_SET_PROPERTY both resolve to
        /// SetValueAux (8). PERFORMER_INTERNAL_ACTION_BEFORE_SET_PROPERTY resolves to CanSetValue
        /// (6).
        /// </summary>
        SetValueAux = 8,

        /*! behavior */
        CanAddProperty = 9,
        IsReadOnly = 10,
        AddProperty = 11,

        /*! structure */
        GetChildNodes = 12,
        GetChildLinks = 13,

        /*! behavior */
        CanCreate = 14,
        /// <summary>
        /// Action_PostCreate and PERFORMER_ACTION_POST_REF_CREATE also resolve to Create (15), so a
        /// handler cannot tell those requests from a plain create by the action value alone.
        /// </summary>
        Create = 15,

        GetChildRefCollections = 16,
        GetChildReferences = 17,
        GetChildPropertyReferences = 18,

        /*! behavior */
        BeforeCommit = 19,

        /*! behavior */
        CanDelete = 20,
        /// <summary>
        /// CommitDeleteModelElement maps to CanDelete (20), not to Delete (21). DeleteModelElement
        /// and ACTION_DELETE map to 21.
        /// </summary>
        Delete = 21,

        /*! behavior */
        CanSetParticipants = 22,
        SetParticipants = 23,
        /*! structure */
        GetSource = 24,
        GetDestination = 25,

        /*! Model */
        FindElementByUin = 26,
        FindElementByFQN = 27,

        /*! ReferenceCollection */
        RefCollectionInitialized = 28,
        RefCollectionReloaded = 29,
        RefCollectionUnloaded = 30,
        RefCollectionModified = 31,

        /*! behavior */
        CanMove = 32,
        Move = 33,
        CanCopy = 34,
        Copy = 35,
        CanCopyToClipboard = 36,
        CopyToClipboard = 37,
        CanCutToClipboard = 38,
        CutToClipboard = 39,
        CanPasteShortcut = 40,
        PasteShortcut = 41,


        /*! element change */
        UniqueNameChange = 42,

        /*! link origin change */
        OriginUniqueNameChange = 43,

        /*! Model2 */
        ReloadElement = 44,

        /*! RegClass */
        GetRegClassForElement = 45,
        GetRegClassForMetaclass = 46,

        // Spellings used by the model implementation (018) for the actions above.
        HAS_PROPERTY = HasProperty,
        /// <summary>
        /// Each alias is only another name for a number. A switch over PerformerAction cannot list
        /// two names with the same value as separate case labels, such as GetValue and
        /// GET_PROPERTY_VALUE (both 2), because the compiler rejects duplicate case values.
        /// </summary>
        GET_PROPERTY_VALUE = GetValue,
        GET_PROPERTIES = Properties,
        GET_PROPERTY_NAMES = PropertyNames,
        GET_CREATION_ORDER_PROPERTY_NAMES = InternalPropertyNames,
        CAN_SET_PROPERTY_VALUE = CanSetValue,
        SET_PROPERTY_VALUE = SetValue,
        POST_SET_PROPERTY_VALUE = SetValueAux,
        GETVALUE = GetValue,
        PROPERTIES = Properties,
        PROPERTYNAMES = PropertyNames,
        CANSETVALUE = CanSetValue,
        SETVALUE = SetValue,
        CANADDPROPERTY = CanAddProperty,
        ADDPROPERTY = AddProperty,
        CAN_ADD_PROPERTY = CanAddProperty,
        IS_READONLY_PROPERTY = IsReadOnly,
        ADD_PROPERTY = AddProperty,
        GET_CHILD_ENTITIES1 = GetChildNodes,
        GET_CHILD_ENTITIES2 = GetChildLinks,
        CanCreateElement = CanCreate,
        CreateElement = Create,
        GET_CHILD_REFERENCE_COLLECTIONS = GetChildRefCollections,
        GET_CHILD_REFERENCES = GetChildReferences,
        GET_CHILD_REFERENCES_OF_PROP = GetChildPropertyReferences,
        PERFORMER_ADD_INITIALIZATION_LISTENERS = BeforeCommit,
        /// <summary>
        /// OnCreate and PERFORMER_ADD_INITIALIZATION_LISTENERS both equal BeforeCommit (19), not
        /// Create (15).
        /// </summary>
        OnCreate = BeforeCommit,
        CanDeleteElement = CanDelete,
        DeleteElement = Delete,
        GetSourceID = GetSource,
        GetDestinationID = GetDestination,
        FIND_ELEMENT_BY_UIN = FindElementByUin,
        FIND_ELEMENT_BY_FQN = FindElementByFQN,
        OBJECT_INITIALIZED = RefCollectionInitialized,
        OBJECT_RELOADED = RefCollectionReloaded,
        OBJECT_UNLOADED = RefCollectionUnloaded,
        ReferenceListChanged = RefCollectionModified,
        CAN_MOVE_ELEMENT = CanMove,
        MOVE_ELEMENT = Move,
        CAN_COPY_ELEMENT = CanCopy,
        COPY_ELEMENT = Copy,
        CAN_COPY_TO_CLIPBOARD = CanCopyToClipboard,
        COPY_TO_CLIPBOARD = CopyToClipboard,
        CAN_CUT_TO_CLIPBOARD = CanCutToClipboard,
        CUT_TO_CLIPBOARD = CutToClipboard,
        POST_UNIQUE_NAME_CHANGE = UniqueNameChange,
        POST_UNIQUE_NAME_CHANGE_FOR_REFERENCE = OriginUniqueNameChange,
        RESTORE_ELEMENT = ReloadElement,
        GET_REGISTRATION_CLASS = GetRegClassForElement,
        GET_REGISTRATION_CLASS_NAME = GetRegClassForMetaclass,

        // Spellings used by the basic model performers (048) for the actions above.
        GetInternalPropertyNames = InternalPropertyNames,
        PERFORMER_INTERNAL_ACTION_BEFORE_SET_PROPERTY = CanSetValue,
        PERFORMER_INTERNAL_ACTION_SET_PROPERTY = SetValueAux,
        Action_SetValue = SetValue,
        DETECT_CHILD_NODES = GetChildNodes,
        IsCreateModelElementAllowed = CanCreate,
        ACTION_CAN_CREATE = CanCreate,
        CreateModelElement = Create,
        ACTION_CREATE = Create,
        Action_PostCreate = Create,
        PERFORMER_ACTION_POST_REF_CREATE = Create,
        GET_CHILD_PROPERTY_REFS = GetChildPropertyReferences,
        CommitCreateModelElement = BeforeCommit,
        Action_BeforeCommit = BeforeCommit,
        ACTION_BEFORE_COMMIT = BeforeCommit,
        ABOUT_TO_COMMIT = BeforeCommit,
        BEFORE_COMMIT = BeforeCommit,
        CommitDeleteModelElement = CanDelete,
        DeleteModelElement = Delete,
        ACTION_DELETE = Delete,
        Action_CanSetParticipants = CanSetParticipants,
        Action_SetParticipants = SetParticipants,
        PERFORMER_ACTION_POST_SET_PARTICIPANTS = SetParticipants,
        REFERENCEABLE_REPLACE_PARTICIPANTS = SetParticipants,
        Action_GetSource = GetSource,
        REFERENCE_ABLE_GET_SOURCE = GetSource,
        Action_GetDestination = GetDestination,
        REFERENCE_ABLE_GET_DESTINATION = GetDestination,
        Action_FindElement = FindElementByUin,
        Action_FindElementByFqn = FindElementByFQN,
        PERFORMER_ACTION_REF_COLLECTION_INIT = RefCollectionInitialized,
        PERFORMER_ACTION_REF_COLLECTION_RELOAD = RefCollectionReloaded,
        PERFORMER_ACTION_REF_COLLECTION_UNLOAD = RefCollectionUnloaded,
        PERFORMER_ACTION_REF_COLLECTION_MODIFIED = RefCollectionModified,
        Action_canMove = CanMove,
        Action_move = Move,
        Action_Move = Move,
        ACTION_MOVE = Move,
        /// <summary>
        /// The pre-paste aliases resolve to the plain move and copy codes:
        /// MoveAuxiliaryPasteElement and PERFORMER_ACTION_PRE_PASTE_MOVE give 33, and
        /// CopyAuxiliaryPasteElement and PERFORMER_ACTION_PRE_PASTE give 35.
        /// </summary>
        MoveAuxiliaryPasteElement = Move,
        PERFORMER_ACTION_PRE_PASTE_MOVE = Move,
        Action_canCopy = CanCopy,
        Action_copy = Copy,
        CopyAuxiliaryPasteElement = Copy,
        PERFORMER_ACTION_PRE_PASTE = Copy,
        /// <summary>
        /// CanCopyModelElement and CopyModelElement map to the clipboard codes 36 and 37, not to
        /// CanCopy (34) and Copy (35).
        /// </summary>
        CanCopyModelElement = CanCopyToClipboard,
        CopyModelElement = CopyToClipboard,
        CanCutModelElement = CanCutToClipboard,
        CutModelElement = CutToClipboard,
        /// <summary>
        /// Action_CanPaste and Action_Paste resolve to the shortcut-paste codes 40 and 41.
        /// </summary>
        Action_CanPaste = CanPasteShortcut,
        Action_Paste = PasteShortcut,
        PERFORMER_ACTION_PRE_PASTE_SHORTCUT = PasteShortcut,
        PERFORMER_ACTION_POST_UIN_CHANGE = UniqueNameChange,
        PERFORMER_ACTION_POST_ORIGIN_UIN_CHANGE = OriginUniqueNameChange,
        ReloadModelElement = ReloadElement,
        PERFORMER_ACTION_RELOAD_ELEMENT = ReloadElement,
        /// <summary>
        /// Enum.Parse accepts any of these names and yields the shared number. For example, parsing
        /// PERFORMER_ACTION_GET_REGISTRATION_CLASS_FOR_ELEMENT gives 45, equal to
        /// GetRegClassForElement and GET_REGISTRATION_CLASS.
        /// </summary>
        PERFORMER_ACTION_GET_REGISTRATION_CLASS_FOR_ELEMENT = GetRegClassForElement,
        PERFORMER_ACTION_GET_REGISTRATION_CLASS_FOR_METACLASS = GetRegClassForMetaclass
    }
}
