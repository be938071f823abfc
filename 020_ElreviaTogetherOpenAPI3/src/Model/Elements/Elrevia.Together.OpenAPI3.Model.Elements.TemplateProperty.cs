/*
 * Gathers the string keys used to name entries such as source, destination, parent, location and
 * reference settings. The struct holds only const String members, so it has no per-instance state
 * and each key is read as TemplateProperty.NAME. C# const values are copied into every assembly
 * compiled against them, so a changed value takes effect in those callers only after they are
 * rebuilt.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.OpenAPI3.Model.Elements
{
	public struct TemplateProperty
	{
		
		public const String CREATE_ACTION = "CreateAction";
		
		public const String ATTRIBUTE_TYPE_ID = "AttrTypeID";
		
		public const String CONTEXT_ID = "ContextID";
		
		public const String ELEMENT_PROPERTIES = "ElementProperties";
		
		public const String LOCATION = "Location";
		
		public const String SCI_ELEMENT = "SciElement";
        /// <summary>
        /// <code>Element</code> parameter, which describes the concrete
        /// design model element, which participates in template as a <code>CompositionRoot</code>
        /// Type: Elrevia.Together.OpenAPI3.Model.Elements.Element
        /// </summary>
        public const String DESIGN_ELEMENT = "DSElement";
		
		public const String SOURCE = "Source";
		
		/// <summary>
		/// Spelled with a lower-case r, unlike DestinationRegClass below. The value itself is the
		/// key, so it must be used exactly as written.
		/// </summary>
		public const String SOURCE_REGCLASS = "Sourceregclass";
		
		public const String DESTINATION = "Destination";
		
		public const String DESTINATION_REGCLASS = "DestinationRegClass";
		
		
		/// <summary>
		/// From here on the values follow no single style: some repeat the member name, some are
		/// camelCase and some are hyphenated. Take each key from its constant rather than retyping
		/// the text.
		/// </summary>
		public const String LINK_OUTGOING = "LINK_OUTGOING";
		
		public const String LINK_CREATE_ACTION = "LINK_CREATE_ACTION";
		
		public const String NODE_CREATE_ACTION = "NODE_CREATE_ACTION";
		
		public const String PARENT = "Parent";
		
		public const String PARENT_REFERENCE = "ParentReference";
		
		public const String CREATED_REFERENCE = "CreatedReference";
		
		public const String MOVED_REFERENCE = "MovedReference";
		
		public const String REFERENCE_COLLECTION_AS_CONTAINER = "ReferenceCollectionAsContainer";
		
		public const String SKIP_LOCATION = "SkipLocation";
		
		public const String SKIP_CHECK_FOR_EXISTING_SHORTCUT = "SkipCheckForExistingShortcut";
		
		public const String CLEAR_LOCATION = "ClearLocation";
		
		public const String ANCHOR_BEFORE = "anchorBefore";
		
		public const String ANCHOR_AFTER = "anchorAfter";
		
		public const String SET_PARTICIPANT = "setParticipant";
		
		public const String AUTO_REFERENCE = "autoreference";
		
		public const String RC_TEMPLATE = "rc_template";
		
		public const String PARENT_WAS_COPIED = "parent_was_copied";
		
		public const String ELEMENT_KIND = "element-kind";

		public const String FOR_DELETE = "for-delete";
	}
}
