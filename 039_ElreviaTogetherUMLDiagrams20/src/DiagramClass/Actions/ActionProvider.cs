/*
 * Registers the UML 2.0 class-diagram and package-diagram actions with the host action framework
 * through the BaseActionExtensionProvider API. The constructor passes both diagram content ids and
 * the group to the base class, then fills it in three passes: one menu group, the IAction objects
 * built by the private factory methods, and ActionInfo records that attach subject lists, diagram
 * ids or toolbox placements to action ids. Each factory pairs an ActionInitializer (id, kind,
 * ActionUIDescriptor, use areas, diagrams, subjects) with the action class that does the work.
 * Link-started variants get ids made by concatenating a link action id with a create action id,
 * and RegisterActionInfos builds matching entries the same way. The static string arrays at the
 * end are the subject lists, and several fields point at one shared array.
 */
using System;
using System.Collections;
using Elrevia.Together.ModelBasics;
using Elrevia.Together.UMLDiagrams1x.Common.Actions;
using Elrevia.Together.UMLDiagrams1x.DiagramClass;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Actions;
using Elrevia.Together.UMLDiagrams20.DiagramCommon;
using Elrevia.Together.UMLDiagrams20.DiagramCommon.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.DrawingSurface;
using ActionInitializer = Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.Actions
{
    /// <summary>
    /// Holds no instance fields of its own; all registered state goes into the base class through
    /// AddActionGroup, AddAction, AddActionInfo and RegisterAlignmentActions. The static subject
    /// arrays below are read only while the constructor runs. C# initializes static fields before
    /// the first instance constructor runs, so every array is ready by the time RegisterActionInfos
    /// reads it.
    /// </summary>
    class ActionProvider : BaseActionExtensionProvider
    {
        /// <summary>
        /// The base constructor receives a two-element array with the class-diagram and
        /// package-diagram content ids, plus the caller's group. It runs before the constructor
        /// body, so the base class exists before any of the three register calls below use it.
        /// </summary>
        public ActionProvider(string group)
            : base(new string[] { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID, UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID }, group)
        {
            // The three passes run once per instance, in a fixed order: the group first, then the
            // action objects, then the ActionInfo records. Each pass only adds entries and never
            // removes them. Creating a second instance would run all three passes again.
            RegisterActionGroups();
            RegisterActions();
            RegisterActionInfos();
        }

        /// <summary>
        /// Adds the single ActionGroup this class defines. Its id, "$diagram.class20.elements", is
        /// the same string passed as the first descriptor argument in the factories whose names end
        /// in InPackage.
        /// </summary>
        private void RegisterActionGroups()
        {
            // The group's display text is looked up in the shared resource provider under the key
            // "menu_text_diagram.class20.elements". The other arguments (20, true and
            // "$diagram.elements") are passed through to ActionGroup unchanged.
            AddActionGroup(new ActionGroup("$diagram.class20.elements", 20, true, Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider.GetString("menu_text_diagram.class20.elements"), "$diagram.elements"));
        }

        /// <summary>
        /// Builds every IAction with the private factory methods and registers each one through
        /// AddAction. Each factory returns a new object, so calling a factory twice would register
        /// two separate actions that share the same id.
        /// </summary>
        private void RegisterActions()
        {
            // These seven toolbox actions use "$create" as their descriptor group. Their use areas
            // cover TOOLBOX_ACTION_AREA and TOOLBOX_LINKS_ACTION_AREA, and their ids are the
            // *_TOOLBOX_ACTION_ID constants rather than the popup ids registered below.
            AddAction(CreatePackageFromToolboxAction());
            AddAction(CreateClassFromToolboxAction());
            AddAction(CreateInterfaceFromToolboxAction());
            AddAction(CreateEnumerationFromToolboxAction());
            AddAction(CreateDataTypeFromToolboxAction());
            AddAction(CreateInstanceSpecFromToolboxAction());
            AddAction(CreateAssociationClassFromToolboxAction());

            // The popup "create new" actions from here on use "$diagram.basic.create_new" with
            // PREFERENCES_ACTION_AREA and POPUP_ACTION_AREA. Each lists the subjects it may be
            // invoked on, such as a diagram, a namespace, the project or a container element.
            AddAction(CreateAddPackageAction());

            // The class and interface popup actions both accept class and association-class
            // subjects, so a class or interface can be created while a class node is selected.
            AddAction(CreateAddClassAction());
            AddAction(CreateAddInterfaceAction());

            // Enumeration literals are created with CreateAttribute20Action and are offered only
            // when an enumeration is the subject.
            AddAction(CreateAddEnumerationAction());
            AddAction(CreateAddEnumerationLiteralAction());

            AddAction(CreateAddDataTypeAction());

            // The instance specification action is registered before the slot action. The slot
            // action's only subject is INST_SPEC_20_ID.
            AddAction(CreateAddInstanceSpecAction());
            //NOT TO CREATE THIS ACTION IS NOT TO DELETE IT FROM REFACTORED SYSTEM
            AddAction(CreateAddSlotAction());

            // Member creation comes in three kinds: attribute, operation and constructor.
            // Attribute and operation accept class, interface, data type and association class.
            // Constructor accepts only class and association class.
            AddAction(CreateAddAttributeAction());
            AddAction(CreateAddOperationAction());
            AddAction(CreateAddConstructorAction());

            // This is the only action here that produces a diagram rather than a model element. It
            // also appears in OVERVIEW_ACTION_AREA.
            AddAction(CreateClassDiagramAction());

            // The association-class action is backed by CreateAssociationClassAction, which also
            // receives the link-aspect and connector-aspect ids. The association-end action is the
            // only ToggleAction in this class. The property action uses CreateAttributeAction with
            // ATTRIBUTE_20_ID.
            AddAction(CreateAddAssociationClassAction()); // create association class action
            AddAction(CreateAddAssociationEndLinkAction()); // association end implements member end
            AddAction(CreateAddPropertyAction());

            
            // The insert actions use "$diagram.basic.insert" and take member ids (attribute,
            // operation, constructor) as subjects. They are offered while a member is selected,
            // and each creates the element type named by its last constructor argument.
            AddAction(CreateInsertAttributeAction());
            AddAction(CreateInsertOperationAction());
            AddAction(CreateInsertConstructorAction());
            AddAction(CreateInsertClassAction());
            AddAction(CreateInsertInterfaceAction());         


            // Every link action id in this array gets five create-with-link variants from the loop
            // below: class, interface, association class, enumeration and data type. Six ids times
            // five factories gives 30 registered actions. An id added here immediately multiplies
            // into five more actions.
            String[] linkActionIds = new String[]
                {
                    DiagramCommon.CommonConstants.CREATE_ASSOCIATION_LINK_20_ACTION_ID, 
                    DiagramCommon.CommonConstants.CREATE_GENERALIZATION_LINK_20_ACTION_ID,
                    DiagramCommon.CommonConstants.CREATE_DEPENDENCY_LINK_20_ACTION_ID,
                    DiagramCommon.CommonConstants.CREATE_ASSOCIATION_END_20_ACTION_ID,
                    DiagramCommon.CommonConstants.CREATE_PROVIDED_INTERFACE_LINK_20_ACTION_ID,
                    DiagramCommon.CommonConstants.CREATE_REQUIRED_INTERFACE_LINK_20_ACTION_ID
                };

            // Each variant's id is linkActionId followed by the element's create id. For example,
            // the dependency id plus CREATE_CLASS_20_ACTION_ID gives the id of the
            // dependency-started class creation. That same composed string is also used as the
            // descriptor group.
            foreach (String linkActionId in linkActionIds)
            {
                // The order of the five calls inside the loop only changes registration order. The
                // ids produced by the five calls differ from each other because the second half of
                // each id differs.
                AddAction(CreateClassWithLinkAction(linkActionId));
                AddAction(CreateInterfaceWithLinkAction(linkActionId));
                AddAction(CreateAssociationClassWithLinkAction(linkActionId));
                AddAction(CreateEnumerationWithLinkAction(linkActionId));
                AddAction(CreateDataTypeWithLinkAction(linkActionId));
            }

            // Packages and instance specifications get only a dependency-started variant. This
            // matches SUBJECTS_DEPENDENCY_LINK, which unlike the other link subject lists includes
            // NAMESPACE_20_ID and INST_SPEC_20_ID.
            AddAction(CreatePackageWithLinkAction(DiagramCommon.CommonConstants.CREATE_DEPENDENCY_LINK_20_ACTION_ID));
            // Produces the id CREATE_DEPENDENCY_LINK_20_ACTION_ID + CREATE_INST_SPEC_20_ACTION_ID.
            // RegisterActionInfos adds ActionInfo records under exactly this concatenation for
            // both diagram kinds, so changing either constant changes both sides together.
            AddAction(CreateInstanceSpecWithLinkAction(DiagramCommon.CommonConstants.CREATE_DEPENDENCY_LINK_20_ACTION_ID));
            
        }

        /// <summary>
        /// Only adds ActionInfo records keyed by action id, including for ids this class never
        /// passes to AddAction, such as cut, copy, paste, delete and hyperlinks. An id may receive
        /// several records, each giving another subject, diagram or UI placement. The ActionInfo
        /// constructor forms used are (id, subject, diagram), (id, ICollection, ICollection), (id,
        /// string), (id, string[]) and (id, UIDescriptorInfo).
        /// </summary>
        private void RegisterActionInfos()
        {
            #region IEditUIActions

            //Create Port  Class Diagram
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_PORT_20_ACTION_ID, DiagramCommon.CommonConstants.CLASS_20_ID, DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID));
            //Create Port  Package Diagram
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_PORT_20_ACTION_ID, DiagramCommon.CommonConstants.CLASS_20_ID, DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID));

            //Create Port  Class Diagram
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_PORT_20_TOOLBOX_ACTION_ID, DiagramCommon.CommonConstants.CLASS_20_ID, DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID));
            //Create Port  Package Diagram
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_PORT_20_TOOLBOX_ACTION_ID, DiagramCommon.CommonConstants.CLASS_20_ID, DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID));

            #endregion

            #region IRefactoringUIActions


            // The (ICollection) casts on both the subject array and null pick the collection
            // overload of ActionInfo explicitly; an uncast null argument could match more than one
            // overload. The second collection is null in every such call in this method.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CUT_ACTION_ID, (ICollection)SUBJECTS_CUT, (ICollection)null));
            // Copy is given SUBJECTS_COPY, which is the very same array object as SUBJECTS_CUT.
            // Cut and copy therefore always offer an identical subject set.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.COPY_ACTION_ID, (ICollection)SUBJECTS_COPY, (ICollection)null));
            // Paste's subject list is narrower than cut's. It has no attribute, operation,
            // constructor, literal, constraint or slot, but it does include
            // PACKAGE_DIAGRAM_CONTENT_ID, which the cut list lacks.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.PASTE_ACTION_ID, (ICollection)SUBJECTS_PASTE, (ICollection)null));
            // Delete uses the widest list, which includes link and port ids. Several other fields
            // alias the same array, so editing SUBJECTS_DELETE also changes show/hide, custom
            // properties and select-in-model-view.
            AddActionInfo(new ActionInfo( DiagramCommon.CommonConstants.DELETE_ACTION_ID, (ICollection)SUBJECTS_DELETE, (ICollection)null));
            // Delete from view covers top-level nodes, constraints and both diagram kinds, but not
            // members or links. The add-as-shortcut and navigate entries reuse this same array.
            AddActionInfo(new ActionInfo( DiagramCommon.CommonConstants.DELETE_FROM_VIEW_ACTION_ID, (ICollection)SUBJECTS_DELETE_FROM_VIEW, (ICollection)null));    
                
            //Paste As Shortcut Class Diagram
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.PASTE_AS_SHORTCUT_ACTION_ID, DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID));
            //Paste As Shortcut Package Diagram
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.PASTE_AS_SHORTCUT_ACTION_ID, DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID));
           
            // Note command for Class Diagram
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_NOTE_ACTION_ID, DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID , DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID ));
            // Note command for Package Diagram
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_NOTE_ACTION_ID, DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID , DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID ));
            // Note command for Namespace (Package)
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_NOTE_ACTION_ID, DiagramCommon.CommonConstants.NAMESPACE_20_ID));
            
            // Note command toolbox for Class Diagram
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_NOTE_TOOLBOX_ACTION_ID, DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID, DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID));
            // Note command toolbox for Package Diagram
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_NOTE_TOOLBOX_ACTION_ID, DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID, DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID));
            // Note command toolbox for Package (Namespace)
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_NOTE_TOOLBOX_ACTION_ID, DiagramCommon.CommonConstants.NAMESPACE_20_ID));

            // Create note link
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_NOTE_LINK_ACTION_ID, null, DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID));
            // Each note, image and constraint block registers the same id three times: once for
            // the class diagram, once for the package diagram and once for NAMESPACE_20_ID. The
            // link-creating ids get only the two diagram-scoped records, with null as the subject.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_NOTE_LINK_ACTION_ID, null, DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID));

            // Image command for Class Diagram
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_IMAGE_NODE_ACTION_ID, DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID, DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID));
            // Image command for Package Diagram
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_IMAGE_NODE_ACTION_ID, DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID, DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID));
            // Image command for Package (Namespace)
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_IMAGE_NODE_ACTION_ID, DiagramCommon.CommonConstants.NAMESPACE_20_ID));

            // Image command toolbox for Class Diagram
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_IMAGE_NODE_TOOLBOX_ACTION_ID, DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID, DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID));
            // Image command toolbox for Package Diagram
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_IMAGE_NODE_TOOLBOX_ACTION_ID, DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID, DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID));
            // Image command toolbox for Package (Namespace)
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_IMAGE_NODE_TOOLBOX_ACTION_ID, DiagramCommon.CommonConstants.NAMESPACE_20_ID));

            // Create image link
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_IMAGE_LINK_ACTION_ID, null, DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID));
            // The image link is registered in the same two-diagram shape as the note link above
            // it. Later it is also given SUBJECTS_NOTE_LINK as its node subjects.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_IMAGE_LINK_ACTION_ID, null, DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID));

            // Constraint command for Class Diagram
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_CONSTRAINT_ACTION_ID, DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID, DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID));
            // Constraint command for Package Diagram
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_CONSTRAINT_ACTION_ID, DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID, DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID));
            // Constraint command for Package (Namespace) 
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_CONSTRAINT_ACTION_ID, DiagramCommon.CommonConstants.NAMESPACE_20_ID));
            
            // Constraint command toolbox for Class Diagram 
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_CONSTRAINT_TOOLBOX_ACTION_ID, DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID, DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID));
            // Constraint command toolbox for Package Diagram
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_CONSTRAINT_TOOLBOX_ACTION_ID, DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID, DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID));
            // Constraint command toolbox for Package (Namespace)
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_CONSTRAINT_TOOLBOX_ACTION_ID, DiagramCommon.CommonConstants.NAMESPACE_20_ID));

            // Create constraint link
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_CONSTRAINT_LINK_ACTION_ID, null, DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID));
            // The constraint link follows the same two-diagram pattern as the note and image
            // links. No node subject list is added for the constraint link anywhere in this
            // method.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_CONSTRAINT_LINK_ACTION_ID, null, DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID));

            #endregion

            #region INavigationAndStructureUIActions

            // Add-as-shortcut and navigate-to-element share SUBJECTS_ADD_AS_SHORTCUT, which is
            // itself the SUBJECTS_DELETE_FROM_VIEW array.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.ADD_AS_SHORTCUT_ACTION_ID, (ICollection)SUBJECTS_ADD_AS_SHORTCUT, (ICollection)null));
            // Navigate-to-element reuses the shortcut list, so any change to
            // SUBJECTS_DELETE_FROM_VIEW changes where navigation is offered as well.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.NAVIGATE_TO_ELEMENT_ACTION_ID, (ICollection)SUBJECTS_ADD_AS_SHORTCUT, (ICollection)null));
            // Open diagram is offered on either diagram kind or on a namespace.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.OPEN_DIAGRAM_ACTION_ID, (ICollection)SUBJECTS_OPEN_DIAGRAM, (ICollection)null));
            // Show-on-diagram uses SUBJECTS_SHOW_ON_DIAGRAM, which is the SUBJECTS_HIDE array. The
            // show-on-diagram and hide subjects therefore always match.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.SHOW_ELEMENTS_ON_DIAGRAM_ACTION_ID, (ICollection)SUBJECTS_SHOW_ON_DIAGRAM, (ICollection)null));

            #endregion

            #region IUtilityUIActions

            //menu text rename element action
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.RENAME_ELEMENT_ACTION_ID, (ICollection)SUBJECTS_RENAME, (ICollection)null));
 
            //class diagram rename
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.RENAME_DIAGRAM_ACTION_ID, DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID));   

            //Update Diagram
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.UPDATE_DIAGRAM_ACTION_ID, DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID));
            // Update diagram is registered once per diagram content id, with the content id as the
            // only subject argument.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.UPDATE_DIAGRAM_ACTION_ID, DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID));


            //Edit Custom Properties
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.EDIT_CUSTOM_PROPERTIES_ACTION_ID, (ICollection)SUBJECTS_EDIT_CUSTOM_PROPERTIES, (ICollection)null));
            //Edit Constraints
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.EDIT_CONSTRAINTS_ACTION_ID, (ICollection)SUBJECTS_EDIT_CONSTRAINTS, (ICollection)null));
            
            //Select In Model View
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.SELECT_ELEMENT_IN_MODEL_VIEW_ACTION_ID, (ICollection)SUBJECTS_SELECT_IN_MODEL_VIEW, (ICollection)null));
            //Select All Objects
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.SELECT_ALL_ACTION_ID, DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID));
            // Select-all follows the same one-record-per-diagram pattern as update diagram.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.SELECT_ALL_ACTION_ID, DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID));
            

            //Hide
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.HIDE_ACTION_ID, SUBJECTS_HIDE));
            // Hide and show/hide use the plain string[] overload without casts. Show/hide reads
            // SUBJECTS_DELETE, while hide reads its own SUBJECTS_HIDE list.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.SHOW_HIDE_ACTION_ID, SUBJECTS_SHOW_HIDE));  

            //Hyperlinks
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.HYPERLINKS_ACTION_ID, (ICollection)SUBJECTS_HYPERLINKS, (ICollection)null));
            //Dynamic Hyperlinks
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.DYNAMIC_HYPERLINKS_ACTION_ID, (ICollection)SUBJECTS_HYPERLINKS, (ICollection)null));
            //Hyperlink To New Diagram
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.HYPERLINK_TO_NEW_DIAGRAM_ACTION_ID, (ICollection)SUBJECTS_HYPERLINKS, (ICollection)null));

            #endregion

            #region ILayoutUIActions

            //Optimize selected size
            AddActionInfo(new ActionInfo("$optimize_selected_size", OPTIMIZE_SIZE_SUBJECTS));
            
            //Route Links
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.ROUTE_SEL_LINKS_ACTION_ID, ROUTE_SEL_LINKS_SUBJECTS));
            // Link routing and deleting a link point are both limited to ROUTE_LINK_SUBJECTS,
            // whose only entry is the association-class connector aspect.
            AddActionInfo(new ActionInfo(GEF.LINK_ROUTE_ACTION, ROUTE_LINK_SUBJECTS));
            // Shares ROUTE_LINK_SUBJECTS with the route action above, so the two actions are
            // always offered on the same subject.
            AddActionInfo(new ActionInfo(GEF.DELETE_LINK_POINT_ACTION, ROUTE_LINK_SUBJECTS));
            
            //Expand collapse
            AddActionInfo(new ActionInfo(GEF.EXPAND_ACTION, EXPAND_COLLAPSE_SUBJECTS));
            // Expand, collapse and brief view share EXPAND_COLLAPSE_SUBJECTS: namespace, class,
            // interface, association class and enumeration.
            AddActionInfo(new ActionInfo(GEF.COLLAPSE_ACTION, EXPAND_COLLAPSE_SUBJECTS));
            // Brief view uses the same subject set as expand and collapse.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.BRIEF_VIEW_ACTION_ID, EXPAND_COLLAPSE_SUBJECTS));
            // The "all" variants take a fresh array of the two diagram content ids as subjects.
            // They apply to a diagram as a whole rather than to the selected nodes.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.EXPAND_ALL_ACTION_ID, new String[] { DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID, DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID }));
            // Collapse-all builds its own new array with the same two diagram ids as expand-all.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.COLLAPSE_ALL_ACTION_ID, new String[] { DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID, DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID }));
            // Brief-view-all repeats the same two-diagram subject array pattern.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.BRIEF_VIEW_ALL_ACTION_ID, new String[] { DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID, DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID }));
            
            //Partial layout
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.PARTIAL_LAYOUT_ACTION_ID, (ICollection)SUBJECTS_PARTIAL_LAYOUT, (ICollection)null));
            // Arrange links uses a list that adds the connector and every link id to the node ids.
            // Partial layout, just above, reuses the alignment array instead.
            AddActionInfo(new ActionInfo(GEF.ARRANGE_LINKS, (ICollection)SUBJECTS_ARRANGE_LINKS, (ICollection)null));
            #endregion

            // Create interaction is attached to class, association class and interface subjects,
            // with one record for each.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_INTERACTION_20_ACTION_ID, DiagramCommon.CommonConstants.CLASS_20_ID));
            // Association classes get the same interaction entry as plain classes.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_INTERACTION_20_ACTION_ID, DiagramCommon.CommonConstants.ASSOCIATION_CLASS_20_ID));
            // Interfaces get the interaction entry as well.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_INTERACTION_20_ACTION_ID, DiagramCommon.CommonConstants.INTERFACE_20_ID));


            #region Create ports

            // The two locals are reused through the rest of the method. A new ActionUIDescriptor
            // is created for each port or interface-link action, and a new UIDescriptorInfo is
            // created for each diagram kind.
            UIDescriptorInfo uiDescriptorInfo = null;
            // Starts as null and is given a new descriptor before each group of two placements.
            ActionUIDescriptor uiDescriptor = null;

            // Places the port toolbox action under "$create" with 30. The other "$create" values
            // in this class are 10, 15, 20, 25, 27, 28, 45, 50, 70 and 73.
            uiDescriptor = new ActionUIDescriptor("$create", 30);
            // The ActionUIDescriptor-typed info ties the descriptor to TOOLBOX_ACTION_AREA on the
            // class diagram only. The package diagram needs its own info, built a few lines below.
            uiDescriptorInfo = new UIDescriptorInfo(Elrevia.Together.OpenAPI3.Actions.DescriptorInfoType.ActionUIDescriptor,
                                                    ActionUseArea.TOOLBOX_ACTION_AREA,
                                                    UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                                                    uiDescriptor);
            // The toolbox port id now carries both the subject-based records registered at the top
            // of the method and this placement record.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_PORT_20_TOOLBOX_ACTION_ID, uiDescriptorInfo));

            // Passes the same descriptor object as the class-diagram info above, so both diagrams
            // place the port entry under one descriptor.
            uiDescriptorInfo = new UIDescriptorInfo(Elrevia.Together.OpenAPI3.Actions.DescriptorInfoType.ActionUIDescriptor,
                                                    ActionUseArea.TOOLBOX_ACTION_AREA,
                                                    UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID,
                                                    uiDescriptor);
            // Adds the package-diagram placement for the toolbox port.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_PORT_20_TOOLBOX_ACTION_ID, uiDescriptorInfo));

            // A new descriptor ("$create", 45) is used for the provided-interface link.
            // Reassigning the local does not touch the UIDescriptorInfo objects already
            // registered.
            uiDescriptor = new ActionUIDescriptor("$create", 45);
            uiDescriptorInfo = new UIDescriptorInfo(Elrevia.Together.OpenAPI3.Actions.DescriptorInfoType.ActionUIDescriptor,
                                                    ActionUseArea.TOOLBOX_ACTION_AREA,
                                                    UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                                                    uiDescriptor);
            // Gives the provided-interface link action its toolbox placement on the class diagram.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_PROVIDED_INTERFACE_LINK_20_ACTION_ID, uiDescriptorInfo));

            uiDescriptorInfo = new UIDescriptorInfo(Elrevia.Together.OpenAPI3.Actions.DescriptorInfoType.ActionUIDescriptor,
                                                    ActionUseArea.TOOLBOX_ACTION_AREA,
                                                    UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID,
                                                    uiDescriptor);
            // Gives the provided-interface link action the same placement on the package diagram.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_PROVIDED_INTERFACE_LINK_20_ACTION_ID, uiDescriptorInfo));

            // The required-interface link gets "$create" with 50 and the same two-diagram
            // placement pattern.
            uiDescriptor = new ActionUIDescriptor("$create", 50);
            uiDescriptorInfo = new UIDescriptorInfo(Elrevia.Together.OpenAPI3.Actions.DescriptorInfoType.ActionUIDescriptor,
                                                    ActionUseArea.TOOLBOX_ACTION_AREA,
                                                    UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                                                    uiDescriptor);
            // Registers the required-interface link in the class-diagram toolbox.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_REQUIRED_INTERFACE_LINK_20_ACTION_ID, uiDescriptorInfo));

            // Builds the package-diagram info for the required-interface link, reusing the same
            // descriptor.
            uiDescriptorInfo = new UIDescriptorInfo(Elrevia.Together.OpenAPI3.Actions.DescriptorInfoType.ActionUIDescriptor,
                                                    ActionUseArea.TOOLBOX_ACTION_AREA,
                                                    UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID,
                                                    uiDescriptor);
            // Registers the required-interface link in the package-diagram toolbox.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_REQUIRED_INTERFACE_LINK_20_ACTION_ID, uiDescriptorInfo));
            #endregion

            // links group in toolbox for class and package diagrams
            uiDescriptorInfo = new UIDescriptorInfo(Elrevia.Together.OpenAPI3.Actions.DescriptorInfoType.Action,
                                                    ActionUseArea.TOOLBOX_ACTION_AREA,
                                                    UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                                                    40);
            // These infos use DescriptorInfoType.Action with a bare number in place of a
            // descriptor object. Generalization gets 40, association 60 and dependency 75, each
            // added once for the class diagram and once for the package diagram.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_GENERALIZATION_LINK_20_ACTION_ID, uiDescriptorInfo));
            // The package-diagram info for generalization is a separate object carrying the same
            // value, 40.
            uiDescriptorInfo = new UIDescriptorInfo(Elrevia.Together.OpenAPI3.Actions.DescriptorInfoType.Action,
                                                    ActionUseArea.TOOLBOX_ACTION_AREA,
                                                    UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID,
                                                    40);
            // Adds the package-diagram toolbox record for generalization.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_GENERALIZATION_LINK_20_ACTION_ID, uiDescriptorInfo));

            // The association link gets 60 on the class diagram.
            uiDescriptorInfo = new UIDescriptorInfo(Elrevia.Together.OpenAPI3.Actions.DescriptorInfoType.Action,
                                                    ActionUseArea.TOOLBOX_ACTION_AREA,
                                                    UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                                                    60);
            // Adds the class-diagram toolbox record for the association link.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_ASSOCIATION_LINK_20_ACTION_ID, uiDescriptorInfo));
            // Builds the package-diagram info for the association link with the same value, 60.
            uiDescriptorInfo = new UIDescriptorInfo(Elrevia.Together.OpenAPI3.Actions.DescriptorInfoType.Action,
                                                    ActionUseArea.TOOLBOX_ACTION_AREA,
                                                    UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID,
                                                    60);
            // Adds the package-diagram toolbox record for the association link.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_ASSOCIATION_LINK_20_ACTION_ID, uiDescriptorInfo));
            // The dependency link gets 75 on the class diagram.
            uiDescriptorInfo = new UIDescriptorInfo(Elrevia.Together.OpenAPI3.Actions.DescriptorInfoType.Action,
                                                    ActionUseArea.TOOLBOX_ACTION_AREA,
                                                    UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                                                    75);
            // Adds the class-diagram toolbox record for the dependency link.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_DEPENDENCY_LINK_20_ACTION_ID, uiDescriptorInfo));
            // Builds the package-diagram info for the dependency link with the same value, 75.
            uiDescriptorInfo = new UIDescriptorInfo(Elrevia.Together.OpenAPI3.Actions.DescriptorInfoType.Action,
                                                    ActionUseArea.TOOLBOX_ACTION_AREA,
                                                    UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID,
                                                    75);
            // Adds the package-diagram toolbox record for the dependency link.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_DEPENDENCY_LINK_20_ACTION_ID, uiDescriptorInfo));

            

            // Alignment actions are registered by the base class from SUBJECTS_ALIGNMENT. Partial
            // layout uses the same array object, so a change here affects both.
            RegisterAlignmentActions(SUBJECTS_ALIGNMENT);
            // Link actions are given the node kinds they can start from. Generalization, provided
            // interface and required interface all share SUBJECTS_GENERALIZATION_LINK.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_GENERALIZATION_LINK_20_ACTION_ID, SUBJECTS_GENERALIZATION_LINK));
            // Association and association end both read SUBJECTS_ASSOCIATION_LINK. That array
            // holds the same five ids as the generalization list but is a separate object, so
            // editing one does not change the other.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_ASSOCIATION_LINK_20_ACTION_ID, SUBJECTS_ASSOCIATION_LINK));
            // Association end shares the association link's subject array.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_ASSOCIATION_END_20_ACTION_ID, SUBJECTS_ASSOCIATION_LINK));
            // Dependency adds namespace and instance specification to the five class-like kinds.
            // This matches the package and instance-specification link variants created in
            // RegisterActions.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_DEPENDENCY_LINK_20_ACTION_ID, SUBJECTS_DEPENDENCY_LINK));
            // The provided-interface link reuses the generalization subject list.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_PROVIDED_INTERFACE_LINK_20_ACTION_ID, SUBJECTS_GENERALIZATION_LINK));
            // The required-interface link reuses the generalization subject list.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_REQUIRED_INTERFACE_LINK_20_ACTION_ID, SUBJECTS_GENERALIZATION_LINK));
            // Note links may also start from notes and image nodes, because SUBJECTS_NOTE_LINK
            // includes NOTE_ID and IMAGE_NODE_ID.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_NOTE_LINK_ACTION_ID, SUBJECTS_NOTE_LINK));
            // The image link shares the note link's array, so both accept the same starting nodes.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_IMAGE_LINK_ACTION_ID, SUBJECTS_NOTE_LINK));

            // Structure for creating notes using Create Note in a Note's Link
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_NOTE_LINK_ACTION_ID + DiagramCommon.CommonConstants.CREATE_NOTE_ACTION_ID, DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID));
            // Composite ids made by concatenation, here note-link id plus note id, get one record
            // for each diagram kind. The string must match exactly whatever action id uses the
            // same concatenation.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_NOTE_LINK_ACTION_ID + DiagramCommon.CommonConstants.CREATE_NOTE_ACTION_ID, DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID));
            
            // Structure for creating image nodes using Create Image Node in a Image's Link
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_IMAGE_LINK_ACTION_ID + DiagramCommon.CommonConstants.CREATE_IMAGE_NODE_ACTION_ID, DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID));
            // The image-link plus image-node composite follows the same two-diagram pattern as the
            // note-link composite.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_IMAGE_LINK_ACTION_ID + DiagramCommon.CommonConstants.CREATE_IMAGE_NODE_ACTION_ID, DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID));

            // Structure for creating instance specifications using a dependency link
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_DEPENDENCY_LINK_20_ACTION_ID + DiagramCommon.CommonConstants.CREATE_INST_SPEC_20_ACTION_ID, DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID));
            // Matches the id built by CreateInstanceSpecWithLinkAction at registration time:
            // dependency link id plus CREATE_INST_SPEC_20_ACTION_ID.
            AddActionInfo(new ActionInfo(DiagramCommon.CommonConstants.CREATE_DEPENDENCY_LINK_20_ACTION_ID + DiagramCommon.CommonConstants.CREATE_INST_SPEC_20_ACTION_ID, DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID));
        }

        #region Create actions

        /// <summary>
        /// Popup creation of a package, which is a NAMESPACE_20_ID element, through
        /// CreateUmlNodeAction. It is allowed on either diagram and on project or namespace
        /// subjects.
        /// </summary>
        private IAction CreateAddPackageAction()
        {
            // The descriptor places the action under "$diagram.basic.create_new" with 165. The
            // same 165 is reused by the dependency-started package variant.
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 165, 131141);

            // The braces after "new ActionInitializer(...)" are an object initializer. "UseAreas =
            // { ... }" calls Add on the existing collection rather than assigning a new one, so
            // ActionInitializer must already have created UseAreas, Diagrams and Subjects. The
            // trailing arguments are the element id, UML_GENERATION_ID and true.
            return new Elrevia.Together.UMLDiagrams1x.Common.Actions.CreateUmlNodeAction(
                new ActionInitializer(
                    DiagramCommon.CommonConstants.CREATE_PACKAGE_20_ACTION_ID,
                    ActionKind.PopupAction,
                    uiDescriptor)
                        {
                            UseAreas={ActionUseArea.PREFERENCES_ACTION_AREA,ActionUseArea.POPUP_ACTION_AREA},
                            Diagrams = { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID},
                            Subjects = { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID,
                            DiagramCommon.CommonConstants.PROJECT_20_ID,
                            DiagramCommon.CommonConstants.NAMESPACE_20_ID  }
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.NAMESPACE_20_ID,
                UMLDiagrams20.DiagramCommon.CommonConstants.UML_GENERATION_ID,
                true);
        }

        /// <summary>
        /// Builds one link-started package creation action for the given link id. In this class it
        /// is called only with the dependency link id.
        /// </summary>
        private IAction CreatePackageWithLinkAction(String createLinkActionId)
        {
            // The link id itself is the descriptor's group, paired with the popup value 165 and no
            // third number.
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor(createLinkActionId, 165);

            // Compared with the popup version, there is no Diagrams list, the only use area is
            // TOOLBOX_LINKS_ACTION_AREA, and the subjects are just the two diagram ids. The link
            // id is also passed as an extra last argument.
            return new Elrevia.Together.UMLDiagrams1x.Common.Actions.CreateUmlNodeAction(
                new ActionInitializer(
                    createLinkActionId + DiagramCommon.CommonConstants.CREATE_PACKAGE_20_ACTION_ID,
                    ActionKind.PopupAction,
                    uiDescriptor)
                        {
                            UseAreas = {ActionUseArea.TOOLBOX_LINKS_ACTION_AREA },
                            Subjects={ DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID, DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID }
                        },
                DiagramCommon.CommonConstants.NAMESPACE_20_ID,
                DiagramCommon.CommonConstants.UML_GENERATION_ID,
                true,
                createLinkActionId);
        }

        /// <summary>
        /// Toolbox package creation, registered as the first of the seven toolbox actions.
        /// </summary>
        private IAction CreatePackageFromToolboxAction()
        {
            // Uses "$create" with 10, which is the smallest "$create" value in this class,
            // together with the same third number as the popup package action.
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$create", 10, 131141);

            // The subjects match the popup package action, including PROJECT_20_ID. The use areas
            // are both toolbox areas instead of the popup and preferences areas.
            return new Elrevia.Together.UMLDiagrams1x.Common.Actions.CreateUmlNodeAction(
                new ActionInitializer(
                    DiagramCommon.CommonConstants.CREATE_PACKAGE_20_TOOLBOX_ACTION_ID,
                    ActionKind.PopupAction,
                    uiDescriptor)
                        {
                            UseAreas={ActionUseArea.TOOLBOX_ACTION_AREA,ActionUseArea.TOOLBOX_LINKS_ACTION_AREA},
                            Diagrams = { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID},
                            Subjects = { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID,
                            DiagramCommon.CommonConstants.PROJECT_20_ID,
                            DiagramCommon.CommonConstants.NAMESPACE_20_ID  }
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.NAMESPACE_20_ID,
                UMLDiagrams20.DiagramCommon.CommonConstants.UML_GENERATION_ID,
                true);
        }

        
        //add UML Class back to class diagram and package diagram
        private IAction CreateAddClassAction()
        {
            // Class creation uses 135. The same 135 appears again in CreateClassWithLinkAction.
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 135, 131148);

            // Besides diagrams, namespace and project, this action accepts class and
            // association-class subjects. CreateUmlNodeAction receives CLASS_20_ID as the element
            // to create.
            return new Elrevia.Together.UMLDiagrams1x.Common.Actions.CreateUmlNodeAction(
                new ActionInitializer(
                    UMLDiagrams20.DiagramCommon.CommonConstants.CREATE_CLASS_20_ACTION_ID,
                    ActionKind.PopupAction,
                    uiDescriptor)
                        {
                            UseAreas={ActionUseArea.PREFERENCES_ACTION_AREA,ActionUseArea.POPUP_ACTION_AREA},
                            Diagrams = { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID},
                            Subjects = { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_20_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.ASSOCIATION_CLASS_20_ID,
                            DiagramCommon.CommonConstants.NAMESPACE_20_ID,
                            DiagramCommon.CommonConstants.PROJECT_20_ID  }
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_20_ID,
                UMLDiagrams20.DiagramCommon.CommonConstants.UML_GENERATION_ID,
                true);
        }

        /// <summary>
        /// Called once for each of the six link ids in RegisterActions. Each call produces an id of
        /// the form linkId + CREATE_CLASS_20_ACTION_ID.
        /// </summary>
        private IAction CreateClassWithLinkAction(String createLinkActionId)
        {
            // The descriptor group is the link id, paired with the class popup value 135.
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor(createLinkActionId, 135);

            // The createLinkActionId argument is passed twice: once inside the composed action id
            // and once as the final constructor argument.
            return new Elrevia.Together.UMLDiagrams1x.Common.Actions.CreateUmlNodeAction(
                new ActionInitializer(
                    createLinkActionId +  UMLDiagrams20.DiagramCommon.CommonConstants.CREATE_CLASS_20_ACTION_ID,
                    ActionKind.PopupAction,
                    uiDescriptor)
                        {
                            UseAreas={ ActionUseArea.TOOLBOX_LINKS_ACTION_AREA},
                            Subjects = { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID}
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_20_ID,
                UMLDiagrams20.DiagramCommon.CommonConstants.UML_GENERATION_ID,
                true,
                createLinkActionId);
        }

        
        /// <summary>
        /// Toolbox class creation. Its subject list has no PROJECT_20_ID, unlike the popup class
        /// action.
        /// </summary>
        private IAction CreateClassFromToolboxAction()
        {
            // Uses "$create" with 15.
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$create", 15, 131148);

            // Creates CLASS_20_ID in the toolbox areas, on diagram, namespace, class or
            // association-class subjects.
            return new Elrevia.Together.UMLDiagrams1x.Common.Actions.CreateUmlNodeAction(
                new ActionInitializer(
                    UMLDiagrams20.DiagramCommon.CommonConstants.CREATE_CLASS_20_TOOLBOX_ACTION_ID,
                    ActionKind.PopupAction,
                    uiDescriptor)
                        {
                            UseAreas={ActionUseArea.TOOLBOX_ACTION_AREA,ActionUseArea.TOOLBOX_LINKS_ACTION_AREA},
                            Diagrams = { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID},
                            Subjects = { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_20_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.ASSOCIATION_CLASS_20_ID,
                            DiagramCommon.CommonConstants.NAMESPACE_20_ID  }
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_20_ID,
                UMLDiagrams20.DiagramCommon.CommonConstants.UML_GENERATION_ID,
                true);
        }

        
        private IAction CreateClassInPackageAction()
        {
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$diagram.class20.elements", 135, 131148);

            return new Elrevia.Together.UMLDiagrams1x.Common.Actions.CreateUmlNodeAction(
                new ActionInitializer(
                    UMLDiagrams20.DiagramCommon.CommonConstants.CREATE_CLASS_20_IN_PACKAGE_ACTION_ID,
                    ActionKind.PopupAction,
                    uiDescriptor)
                        {
                            UseAreas={ActionUseArea.PREFERENCES_ACTION_AREA,ActionUseArea.POPUP_ACTION_AREA},
                            Subjects = { DiagramCommon.CommonConstants.NAMESPACE_20_ID, DiagramCommon.CommonConstants.PROJECT_20_ID  }
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_20_ID,
                UMLDiagrams20.DiagramCommon.CommonConstants.UML_GENERATION_ID,
                true);
        }

        //add UML interface back to class diagram and package
        private IAction CreateAddInterfaceAction()
        {
            // Interface creation uses 140 and a third number that is shared with the toolbox and
            // insert interface actions.
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 140, 196684);

            // Built through the generic CreateUmlNodeAction with INTERFACE_20_ID. The toolbox
            // interface action instead uses the dedicated CreateInterfaceAction.
            return new Elrevia.Together.UMLDiagrams1x.Common.Actions.CreateUmlNodeAction(
                new ActionInitializer(
                    UMLDiagrams20.DiagramCommon.CommonConstants.CREATE_INTERFACE_20_ACTION_ID,
                    ActionKind.PopupAction,
                    uiDescriptor)
                        {
                            UseAreas={ActionUseArea.PREFERENCES_ACTION_AREA,ActionUseArea.POPUP_ACTION_AREA},
                            Diagrams = { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID},
                            Subjects = { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_20_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.ASSOCIATION_CLASS_20_ID,
                            DiagramCommon.CommonConstants.NAMESPACE_20_ID,
                            DiagramCommon.CommonConstants.PROJECT_20_ID   }
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.INTERFACE_20_ID,
                UMLDiagrams20.DiagramCommon.CommonConstants.UML_GENERATION_ID,
                true);
        }

        /// <summary>
        /// Link-started interface creation; its id is linkId + CREATE_INTERFACE_20_ACTION_ID.
        /// </summary>
        private IAction CreateInterfaceWithLinkAction(String createLinkActionId)
        {
            // The descriptor group is the link id, paired with the interface popup value 140.
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor(createLinkActionId, 140);

            // Follows the same link-variant shape as the class version: links area only, the two
            // diagram subjects, and the link id passed last.
            return new Elrevia.Together.UMLDiagrams1x.Common.Actions.CreateUmlNodeAction(
                new ActionInitializer(
                    createLinkActionId +  UMLDiagrams20.DiagramCommon.CommonConstants.CREATE_INTERFACE_20_ACTION_ID,
                    ActionKind.PopupAction,
                    uiDescriptor)
                        {
                            UseAreas = { ActionUseArea.TOOLBOX_LINKS_ACTION_AREA },
                            Subjects = { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID}
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.INTERFACE_20_ID,
                UMLDiagrams20.DiagramCommon.CommonConstants.UML_GENERATION_ID,
                true,
                createLinkActionId);
        }

        /// <summary>
        /// Toolbox interface creation; the interface comes from CreateInterfaceAction rather than
        /// CreateUmlNodeAction.
        /// </summary>
        private IAction CreateInterfaceFromToolboxAction()
        {
            // Uses "$create" with 20.
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$create", 20, 196684);

            // CreateInterfaceAction receives only the initializer, with no element id or
            // generation id arguments.
            return new CreateInterfaceAction(
                new ActionInitializer(
                    UMLDiagrams20.DiagramCommon.CommonConstants.CREATE_INTERFACE_20_TOOLBOX_ACTION_ID,
                    ActionKind.PopupAction,
                    uiDescriptor)
                        {
                            UseAreas={ActionUseArea.TOOLBOX_ACTION_AREA,ActionUseArea.TOOLBOX_LINKS_ACTION_AREA},
                            Diagrams = { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID},
                            Subjects = { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_20_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.ASSOCIATION_CLASS_20_ID,
                            DiagramCommon.CommonConstants.NAMESPACE_20_ID   }
                        });
        }

        private IAction CreateInterfaceInPackageAction()
        {
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$diagram.class20.elements", 140, 196684);

            return new CreateInterfaceAction(
                new ActionInitializer(
                    UMLDiagrams20.DiagramCommon.CommonConstants.CREATE_INTERFACE_20_IN_PACKAGE_ACTION_ID,
                    ActionKind.PopupAction,
                    uiDescriptor)
                        {
                            UseAreas={ActionUseArea.PREFERENCES_ACTION_AREA,ActionUseArea.POPUP_ACTION_AREA},
                            Subjects = { DiagramCommon.CommonConstants.NAMESPACE_20_ID, DiagramCommon.CommonConstants.PROJECT_20_ID   }
                        });
        }

        /// <summary>
        /// Attribute creation through CreateAttribute20Action, offered on class, interface, data
        /// type and association class.
        /// </summary>
        private IAction CreateAddAttributeAction()
        {
            // Uses 110. The third number is the same one used by the enumeration-literal and
            // insert-attribute actions.
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 110, 131159);

            // The element kind created is ATTRIBUTE_20_ID, given as the second constructor
            // argument.
            return new CreateAttribute20Action(
                new ActionInitializer(
                    UMLDiagrams20.DiagramCommon.CommonConstants.CREATE_ATTRIBUTE_20_ACTION_ID,
                    ActionKind.PopupAction,
                    uiDescriptor)
                        { 
                            UseAreas={ActionUseArea.PREFERENCES_ACTION_AREA,ActionUseArea.POPUP_ACTION_AREA},
                            Subjects = { DiagramCommon.CommonConstants.CLASS_20_ID,
                            DiagramCommon.CommonConstants.INTERFACE_20_ID,
                            DiagramCommon.CommonConstants.DATA_TYPE_20_ID,
                            DiagramCommon.CommonConstants.ASSOCIATION_CLASS_20_ID}
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.ATTRIBUTE_20_ID);
        }

        /// <summary>
        /// Property creation reuses ATTRIBUTE_20_ID through CreateAttributeAction rather than
        /// CreateAttribute20Action.
        /// </summary>
        private IAction CreateAddPropertyAction()
        {
            // Uses 200, with no third number.
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 200);

            // The initializer sets use areas only; it lists no diagrams and no subjects.
            return new CreateAttributeAction(
                new ActionInitializer(
                    UMLDiagrams20.DiagramCommon.CommonConstants.CREATE_PROPERTY_20_ACTION_ID,
                    ActionKind.PopupAction,
                    uiDescriptor)
                        {
                            UseAreas={ActionUseArea.PREFERENCES_ACTION_AREA,ActionUseArea.POPUP_ACTION_AREA}
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.ATTRIBUTE_20_ID);
        }

        /// <summary>
        /// Operation creation through CreateOperation20Action, offered on the same four subject
        /// kinds as attributes.
        /// </summary>
        private IAction CreateAddOperationAction()
        {
            // Uses 115. The same third number is reused by the insert-operation action.
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 115, 131149);

            // Passes OPERATION_20_ID as the element kind; the constructor action passes
            // CONSTRUCTOR_20_ID to the same action class.
            return new CreateOperation20Action(
                new ActionInitializer(
                   UMLDiagrams20.DiagramCommon.CommonConstants.CREATE_OPERATION_20_ACTION_ID,
                    ActionKind.PopupAction,
                    uiDescriptor)
                        {
                            UseAreas={ActionUseArea.PREFERENCES_ACTION_AREA,ActionUseArea.POPUP_ACTION_AREA},
                            Subjects = { DiagramCommon.CommonConstants.CLASS_20_ID,
                            DiagramCommon.CommonConstants.INTERFACE_20_ID,
                            DiagramCommon.CommonConstants.DATA_TYPE_20_ID,
                            DiagramCommon.CommonConstants.ASSOCIATION_CLASS_20_ID}
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.OPERATION_20_ID);
        }

        /// <summary>
        /// Unlike the other factories, this builds the initializer as a plain local and fills it
        /// with explicit calls. That leaves room to set localized texts on the descriptor before
        /// the action is constructed.
        /// </summary>
        private IAction CreateAddConstructorAction()
        {
            // Uses 117, with no third number.
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 117);

            //api does not provide much flexibility for OU but it is needed to be able to create constructor directly
            //from magic menu bar 
            
            ActionInitializer initializer = new ActionInitializer(UMLDiagrams20.DiagramCommon.CommonConstants.CREATE_CONSTRUCTOR_20_ACTION_ID,
                                                                  ActionKind.PopupAction, uiDescriptor);
            // The resource texts are set after the descriptor has been handed to the initializer.
            // The action object is not constructed until the return statement below.
            uiDescriptor.SetUIResourceText(ActionUIResource.COMMON_TITLE, DiagramCommon.CommonConstants.TEXT_CREATE_CONSTRUCTOR, 
                Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider); //for Modeling Explorer
            // The same TEXT_CREATE_CONSTRUCTOR key is used for both titles.
            uiDescriptor.SetUIResourceText(ActionUIResource.DIAGRAM_PRESENTATION_TITLE, DiagramCommon.CommonConstants.TEXT_CREATE_CONSTRUCTOR,
                Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);//For floating toolbar
            // The description uses DESCRIPTION_CREATE_CONSTRUCTOR, looked up through the same
            // resource provider.
            uiDescriptor.SetUIResourceText(ActionUIResource.DIAGRAM_PRESENTATION_DESCRIPTION , DiagramCommon.CommonConstants.DESCRIPTION_CREATE_CONSTRUCTOR,
                Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider); //need to use some existing url to see the related help screen.

            // These Add calls do the same thing as the "UseAreas = { ... }" initializer syntax
            // used in the other factories.
            initializer.UseAreas.Add(ActionUseArea.PREFERENCES_ACTION_AREA);//this is an example of applying preferences for specific action in specific category
            // The popup area is added next to the preferences area, as in the other popup
            // factories.
            initializer.UseAreas.Add(ActionUseArea.POPUP_ACTION_AREA);
            // Constructors are offered only on class and association-class subjects, not on
            // interface or data type.
            initializer.Subjects.Add(DiagramCommon.CommonConstants.CLASS_20_ID);
            // The association-class subject is the second and last subject for constructors.
            initializer.Subjects.Add(DiagramCommon.CommonConstants.ASSOCIATION_CLASS_20_ID);

            // Creates CONSTRUCTOR_20_ID through the operation action class.
            return new CreateOperation20Action(
                initializer,
                UMLDiagrams20.DiagramCommon.CommonConstants.CONSTRUCTOR_20_ID);
        }

        /// <summary>
        /// Popup enumeration creation. It additionally accepts interface subjects, which the class
        /// popup action does not.
        /// </summary>
        private IAction CreateAddEnumerationAction()
        {
            // Uses 150. The same 150 is reused by the link-started enumeration variant.
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 150, 131150);

            // Creates ENUMERATION_20_ID on diagrams, classes, association classes, interfaces,
            // namespaces or the project.
            return new Elrevia.Together.UMLDiagrams1x.Common.Actions.CreateUmlNodeAction(
                new ActionInitializer(
                    UMLDiagrams20.DiagramCommon.CommonConstants.CREATE_ENUMERATION_20_ACTION_ID,
                    ActionKind.PopupAction,
                    uiDescriptor)
                        {
                            UseAreas={ActionUseArea.PREFERENCES_ACTION_AREA,ActionUseArea.POPUP_ACTION_AREA},
                            Diagrams = { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID},
                            Subjects = { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_20_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.ASSOCIATION_CLASS_20_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.INTERFACE_20_ID,
                            DiagramCommon.CommonConstants.NAMESPACE_20_ID,
                            DiagramCommon.CommonConstants.PROJECT_20_ID  }
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.ENUMERATION_20_ID,
                UMLDiagrams20.DiagramCommon.CommonConstants.UML_GENERATION_ID,
                true);
        }

        /// <summary>
        /// Toolbox enumeration creation; its subjects are the popup ones without PROJECT_20_ID.
        /// </summary>
        private IAction CreateEnumerationFromToolboxAction()
        {
            // Uses "$create" with 27.
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$create", 27, 131150);

            // Builds the action with the same CreateUmlNodeAction arguments as the popup version,
            // only with toolbox use areas.
            return new Elrevia.Together.UMLDiagrams1x.Common.Actions.CreateUmlNodeAction(
                new ActionInitializer(
                    UMLDiagrams20.DiagramCommon.CommonConstants.CREATE_ENUMERATION_20_TOOLBOX_ACTION_ID,
                    ActionKind.PopupAction,
                    uiDescriptor)
                        {
                            UseAreas={ActionUseArea.TOOLBOX_ACTION_AREA,ActionUseArea.TOOLBOX_LINKS_ACTION_AREA},
                            Diagrams = { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID},
                            Subjects = { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_20_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.ASSOCIATION_CLASS_20_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.INTERFACE_20_ID,
                            DiagramCommon.CommonConstants.NAMESPACE_20_ID  }
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.ENUMERATION_20_ID,
                UMLDiagrams20.DiagramCommon.CommonConstants.UML_GENERATION_ID,
                true);
        }

        /// <summary>
        /// Link-started enumeration creation; its id is linkId + CREATE_ENUMERATION_20_ACTION_ID.
        /// </summary>
        private IAction CreateEnumerationWithLinkAction(String createLinkActionId)
        {
            // The descriptor group is the link id, paired with the enumeration popup value 150.
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor(createLinkActionId, 150);

            // Follows the standard link-variant shape: links area only, the two diagram subjects,
            // and the link id passed last.
            return new Elrevia.Together.UMLDiagrams1x.Common.Actions.CreateUmlNodeAction(
                new ActionInitializer(
                    createLinkActionId +  UMLDiagrams20.DiagramCommon.CommonConstants.CREATE_ENUMERATION_20_ACTION_ID,
                    ActionKind.PopupAction,
                    uiDescriptor)
                        {
                            UseAreas = { ActionUseArea.TOOLBOX_LINKS_ACTION_AREA },
                            Subjects = { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID}
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.ENUMERATION_20_ID,
                UMLDiagrams20.DiagramCommon.CommonConstants.UML_GENERATION_ID,
                true,
                createLinkActionId);
        }

        private IAction CreateEnumerationInPackageAction()
        {
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$diagram.class20.elements", 150, 131150);

            return new Elrevia.Together.UMLDiagrams1x.Common.Actions.CreateUmlNodeAction(
                new ActionInitializer(
                    UMLDiagrams20.DiagramCommon.CommonConstants.CREATE_ENUMERATION_20_IN_PACKAGE_ACTION_ID,
                    ActionKind.PopupAction,
                    uiDescriptor)
                        {
                            UseAreas={ActionUseArea.PREFERENCES_ACTION_AREA,ActionUseArea.POPUP_ACTION_AREA},
                            Subjects = { DiagramCommon.CommonConstants.NAMESPACE_20_ID, DiagramCommon.CommonConstants.PROJECT_20_ID  }
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.ENUMERATION_20_ID,
                UMLDiagrams20.DiagramCommon.CommonConstants.UML_GENERATION_ID,
                true);
        }

        /// <summary>
        /// Enumeration literals reuse CreateAttribute20Action and are offered only on enumerations.
        /// </summary>
        private IAction CreateAddEnumerationLiteralAction()
        {
            // Uses 111, placed next to the attribute's 110, with the same third number as the
            // attribute action.
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 111, 131159);

            // The element kind is ENUMERATION_LITERAL_20_ID.
            return new CreateAttribute20Action(
                new ActionInitializer(
                    UMLDiagrams20.DiagramCommon.CommonConstants.CREATE_ENUMERATION_LITERAL_20_ACTION_ID,
                    ActionKind.PopupAction,
                    uiDescriptor)
                        {
                            UseAreas={ActionUseArea.PREFERENCES_ACTION_AREA,ActionUseArea.POPUP_ACTION_AREA},
                            Subjects = { UMLDiagrams20.DiagramCommon.CommonConstants.ENUMERATION_20_ID }
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.ENUMERATION_LITERAL_20_ID);
        }

        /// <summary>
        /// Popup data-type creation, which accepts the widest container set of the popup node
        /// creators.
        /// </summary>
        private IAction CreateAddDataTypeAction()
        {
            // Uses 153, with no third number.
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 153);

            // The subject list includes diagrams, namespace, project, class, association class and
            // interface.
            return new Elrevia.Together.UMLDiagrams1x.Common.Actions.CreateUmlNodeAction(
                new ActionInitializer(
                    UMLDiagrams20.DiagramCommon.CommonConstants.CREATE_DATATYPE_20_ACTION_ID,
                    ActionKind.PopupAction,
                    uiDescriptor)
                        {
                            UseAreas={ActionUseArea.PREFERENCES_ACTION_AREA,ActionUseArea.POPUP_ACTION_AREA},
                            Diagrams = { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID},
                            Subjects = { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID,
                            DiagramCommon.CommonConstants.NAMESPACE_20_ID,
                            DiagramCommon.CommonConstants.PROJECT_20_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_20_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.ASSOCIATION_CLASS_20_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.INTERFACE_20_ID }
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.DATA_TYPE_20_ID,
                UMLDiagrams20.DiagramCommon.CommonConstants.UML_GENERATION_ID,
                true);
        }

        /// <summary>
        /// Link-started data-type creation; its id is linkId + CREATE_DATATYPE_20_ACTION_ID.
        /// </summary>
        private IAction CreateDataTypeWithLinkAction(String createLinkActionId)
        {
            // The descriptor group is the link id, paired with the data-type popup value 153.
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor(createLinkActionId, 153);

            // Follows the standard link-variant shape, creating DATA_TYPE_20_ID.
            return new Elrevia.Together.UMLDiagrams1x.Common.Actions.CreateUmlNodeAction(
                new ActionInitializer(
                    createLinkActionId +  UMLDiagrams20.DiagramCommon.CommonConstants.CREATE_DATATYPE_20_ACTION_ID,
                    ActionKind.PopupAction,
                    uiDescriptor)
                        {
                            UseAreas = { ActionUseArea.TOOLBOX_LINKS_ACTION_AREA },
                            Subjects = { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID}
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.DATA_TYPE_20_ID,
                UMLDiagrams20.DiagramCommon.CommonConstants.UML_GENERATION_ID,
                true,
                createLinkActionId);
        }

        /// <summary>
        /// Toolbox data-type creation; it has no PROJECT_20_ID subject.
        /// </summary>
        private IAction CreateDataTypeFromToolboxAction()
        {
            // Uses "$create" with 28.
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$create", 28);

            // Creates DATA_TYPE_20_ID in the toolbox areas.
            return new Elrevia.Together.UMLDiagrams1x.Common.Actions.CreateUmlNodeAction(
                new ActionInitializer(
                    UMLDiagrams20.DiagramCommon.CommonConstants.CREATE_DATATYPE_20_TOOLBOX_ACTION_ID,
                    ActionKind.PopupAction,
                    uiDescriptor)
                        {
                            UseAreas={ActionUseArea.TOOLBOX_ACTION_AREA,ActionUseArea.TOOLBOX_LINKS_ACTION_AREA},
                            Diagrams = { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID},
                            Subjects = { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID,
                            DiagramCommon.CommonConstants.NAMESPACE_20_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_20_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.ASSOCIATION_CLASS_20_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.INTERFACE_20_ID }
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.DATA_TYPE_20_ID,
                UMLDiagrams20.DiagramCommon.CommonConstants.UML_GENERATION_ID,
                true);
        }

        private IAction CreateDataTypeInPackageAction()
        {
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$diagram.class20.elements", 153);

            return new Elrevia.Together.UMLDiagrams1x.Common.Actions.CreateUmlNodeAction(
                new ActionInitializer(
                    UMLDiagrams20.DiagramCommon.CommonConstants.CREATE_DATATYPE_20_IN_PACKAGE_ACTION_ID,
                    ActionKind.PopupAction,
                    uiDescriptor)
                        {
                            UseAreas={ActionUseArea.PREFERENCES_ACTION_AREA,ActionUseArea.POPUP_ACTION_AREA},
                            Subjects = { DiagramCommon.CommonConstants.NAMESPACE_20_ID, DiagramCommon.CommonConstants.PROJECT_20_ID  }
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.DATA_TYPE_20_ID,
                UMLDiagrams20.DiagramCommon.CommonConstants.UML_GENERATION_ID,
                true);
        }


        //add UML  object to class diagram and package diagram
        private IAction CreateAddInstanceSpecAction()
        {
            // Instance specification creation uses 960, the largest popup value in this class.
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 960);

            // Creates INST_SPEC_20_ID on diagrams, namespaces or the project; no class-like
            // container is listed.
            return new Elrevia.Together.UMLDiagrams1x.Common.Actions.CreateUmlNodeAction(
                new ActionInitializer(
                    UMLDiagrams20.DiagramCommon.CommonConstants.CREATE_INST_SPEC_20_ACTION_ID,
                    ActionKind.PopupAction,
                    uiDescriptor)
                        {
                            UseAreas={ActionUseArea.PREFERENCES_ACTION_AREA,ActionUseArea.POPUP_ACTION_AREA},
                            Diagrams = { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID},
                            Subjects = { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID,
                            DiagramCommon.CommonConstants.NAMESPACE_20_ID,
                            DiagramCommon.CommonConstants.PROJECT_20_ID }
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.INST_SPEC_20_ID,
                UMLDiagrams20.DiagramCommon.CommonConstants.UML_GENERATION_ID,
                true);
        }

        /// <summary>
        /// Called only with the dependency link id, which matches the composite ActionInfo records
        /// at the end of RegisterActionInfos.
        /// </summary>
        private IAction CreateInstanceSpecWithLinkAction(String createLinkActionId)
        {
            // The descriptor group is the link id, paired with the instance-specification popup
            // value 960.
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor(createLinkActionId, 960);

            // The resulting id is linkId + CREATE_INST_SPEC_20_ACTION_ID.
            return new Elrevia.Together.UMLDiagrams1x.Common.Actions.CreateUmlNodeAction(
                new ActionInitializer(
                    createLinkActionId +  UMLDiagrams20.DiagramCommon.CommonConstants.CREATE_INST_SPEC_20_ACTION_ID,
                    ActionKind.PopupAction,
                    uiDescriptor)
                        {
                            UseAreas = { ActionUseArea.TOOLBOX_LINKS_ACTION_AREA },
                            Subjects = { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID}
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.INST_SPEC_20_ID,
                UMLDiagrams20.DiagramCommon.CommonConstants.UML_GENERATION_ID,
                true,
                createLinkActionId);
        }

        /// <summary>
        /// Toolbox instance-specification creation.
        /// </summary>
        private IAction CreateInstanceSpecFromToolboxAction()
        {
            // Uses "$create" with 73, no third number.
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$create", 73);

            // The subjects are the two diagrams and namespace only.
            return new Elrevia.Together.UMLDiagrams1x.Common.Actions.CreateUmlNodeAction(
                new ActionInitializer(
                    UMLDiagrams20.DiagramCommon.CommonConstants.CREATE_INST_SPEC_20_TOOLBOX_ACTION_ID,
                    ActionKind.PopupAction,
                    uiDescriptor)
                        {
                            UseAreas={ActionUseArea.TOOLBOX_ACTION_AREA,ActionUseArea.TOOLBOX_LINKS_ACTION_AREA},
                            Diagrams = { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID},
                            Subjects = { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID,
                            DiagramCommon.CommonConstants.NAMESPACE_20_ID  }
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.INST_SPEC_20_ID,
                UMLDiagrams20.DiagramCommon.CommonConstants.UML_GENERATION_ID,
                true);
        }

        private IAction CreateInstanceSpecInPackageAction()
        {
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$diagram.class20.elements", 960);

            return new Elrevia.Together.UMLDiagrams1x.Common.Actions.CreateUmlNodeAction(
                new ActionInitializer(
                    UMLDiagrams20.DiagramCommon.CommonConstants.CREATE_INST_SPEC_20_IN_PACKAGE_ACTION_ID,
                    ActionKind.PopupAction,
                    uiDescriptor)
                        {
                            UseAreas={ActionUseArea.PREFERENCES_ACTION_AREA,ActionUseArea.POPUP_ACTION_AREA},
                            Subjects = { DiagramCommon.CommonConstants.NAMESPACE_20_ID, DiagramCommon.CommonConstants.PROJECT_20_ID  }
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.INST_SPEC_20_ID,
                UMLDiagrams20.DiagramCommon.CommonConstants.UML_GENERATION_ID,
                true);
        }

        //add UML Slot back to class and package diagram
        private IAction CreateAddSlotAction()
        {
            // Slot creation uses 142, the same value as the association-class popup action.
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 142);

            // Uses the generic BaseCreateNodeAction rather than the UML node action. Its only
            // subject is INST_SPEC_20_ID.
            return new Elrevia.Together.Diagram.Basics.Actions.BaseCreateNodeAction(
                new ActionInitializer(
                    UMLDiagrams20.DiagramCommon.CommonConstants.CREATE_SLOT_20_ACTION_ID,
                    ActionKind.PopupAction,
                    uiDescriptor)
                        {
                            UseAreas={ActionUseArea.PREFERENCES_ACTION_AREA,ActionUseArea.POPUP_ACTION_AREA},
                            Subjects = { UMLDiagrams20.DiagramCommon.CommonConstants.INST_SPEC_20_ID }
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.SLOT_20_ID);
        }

        //add UML AssociationClass back to Class Diagram
        private IAction CreateAddAssociationClassAction()
        {
            // Association-class creation also uses 142.
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$diagram.basic.create_new", 142);

            // CreateAssociationClassAction receives the class id, the link-aspect id, the
            // connector-aspect id and the generation id. The final argument is null, in the
            // position where the link variant passes its link id.
            return new CreateAssociationClassAction(
                new ActionInitializer(
                    UMLDiagrams20.DiagramCommon.CommonConstants.CREATE_ASSOCIATION_CLASS_20_ACTION_ID,
                    ActionKind.PopupAction,
                    uiDescriptor)
                        {
                            UseAreas={ActionUseArea.PREFERENCES_ACTION_AREA,ActionUseArea.POPUP_ACTION_AREA},
                            Diagrams = { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID},
                            Subjects = { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID,
                            DiagramCommon.CommonConstants.NAMESPACE_20_ID,
                            DiagramCommon.CommonConstants.PROJECT_20_ID  }
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.ASSOCIATION_CLASS_20_ID,
                UMLDiagrams20.DiagramCommon.CommonConstants.ASSOCIATION_CLASS_LINK_ASPECT_20_ID,
                UMLDiagrams20.DiagramCommon.CommonConstants.ASSOCIATION_CLASS_CONNECTOR_ASPECT_ID,
                UMLDiagrams20.DiagramCommon.CommonConstants.UML_GENERATION_ID, null);
        }

        /// <summary>
        /// Link-started association-class creation. It is called for every link id in the
        /// RegisterActions loop.
        /// </summary>
        private IAction CreateAssociationClassWithLinkAction(String createLinkActionId)
        {
            // The descriptor group is the link id, paired with 142.
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor(createLinkActionId, 142);

            // Same constructor arguments as the popup version, except the last argument is
            // createLinkActionId instead of null.
            return new CreateAssociationClassAction(
                new ActionInitializer(
                    createLinkActionId +  UMLDiagrams20.DiagramCommon.CommonConstants.CREATE_ASSOCIATION_CLASS_20_ACTION_ID,
                    ActionKind.PopupAction,
                    uiDescriptor)
                        {
                            UseAreas= { ActionUseArea.TOOLBOX_LINKS_ACTION_AREA },
                            Subjects = { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID}
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.ASSOCIATION_CLASS_20_ID,
                UMLDiagrams20.DiagramCommon.CommonConstants.ASSOCIATION_CLASS_LINK_ASPECT_20_ID,
                UMLDiagrams20.DiagramCommon.CommonConstants.ASSOCIATION_CLASS_CONNECTOR_ASPECT_ID,
                UMLDiagrams20.DiagramCommon.CommonConstants.UML_GENERATION_ID,
                createLinkActionId);
        }

        /// <summary>
        /// Toolbox association-class creation.
        /// </summary>
        private IAction CreateAssociationClassFromToolboxAction()
        {
            // Uses "$create" with 25.
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$create", 25);

            // The subjects are the two diagrams and namespace; there is no project subject.
            return new CreateAssociationClassAction(
                new ActionInitializer(
                    UMLDiagrams20.DiagramCommon.CommonConstants.CREATE_ASSOCIATION_CLASS_20_TOOLBOX_ACTION_ID,
                    ActionKind.PopupAction,
                    uiDescriptor )
                        {
                            UseAreas = { ActionUseArea.TOOLBOX_ACTION_AREA, ActionUseArea.TOOLBOX_LINKS_ACTION_AREA },//without second one it is just nodes action area
                            Diagrams = { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID},
                            Subjects = { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID,
                            DiagramCommon.CommonConstants.NAMESPACE_20_ID  }
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.ASSOCIATION_CLASS_20_ID,
                UMLDiagrams20.DiagramCommon.CommonConstants.ASSOCIATION_CLASS_LINK_ASPECT_20_ID,
                UMLDiagrams20.DiagramCommon.CommonConstants.ASSOCIATION_CLASS_CONNECTOR_ASPECT_ID,
                UMLDiagrams20.DiagramCommon.CommonConstants.UML_GENERATION_ID, null);
        }

        private IAction CreateAssociationClassInPackageAction()
        {
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$diagram.class20.elements", 142); 

            return new CreateAssociationClassAction(
                new ActionInitializer(
                    UMLDiagrams20.DiagramCommon.CommonConstants.CREATE_ASSOCIATION_CLASS_20_IN_PACKAGE_ACTION_ID,
                    ActionKind.PopupAction,
                    uiDescriptor )
                        {
                            UseAreas = { ActionUseArea.PREFERENCES_ACTION_AREA, ActionUseArea.POPUP_ACTION_AREA},
                            Subjects = { DiagramCommon.CommonConstants.NAMESPACE_20_ID, DiagramCommon.CommonConstants.PROJECT_20_ID  }
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.ASSOCIATION_CLASS_20_ID,
                UMLDiagrams20.DiagramCommon.CommonConstants.ASSOCIATION_CLASS_LINK_ASPECT_20_ID,
                UMLDiagrams20.DiagramCommon.CommonConstants.ASSOCIATION_CLASS_CONNECTOR_ASPECT_ID,
                UMLDiagrams20.DiagramCommon.CommonConstants.UML_GENERATION_ID, null);
        }

        //Add Association End to Class and Package Diagram
        private IAction CreateAddAssociationEndLinkAction()
        {
            // The association end is created as a link rather than a node, through
            // BaseCreateLinkAction.
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$create", 70);

            // ActionKind.ToggleAction is used here, while every other factory in this class uses
            // PopupAction. The initializer lists diagrams but no subjects, and its subject list
            // comes from RegisterActionInfos through SUBJECTS_ASSOCIATION_LINK.
            return new Elrevia.Together.Diagram.Basics.Actions.BaseCreateLinkAction(
                new ActionInitializer(
                    UMLDiagrams20.DiagramCommon.CommonConstants.CREATE_ASSOCIATION_END_20_ACTION_ID,
                    ActionKind.ToggleAction,
                    uiDescriptor)
                        {
                            UseAreas = { ActionUseArea.TOOLBOX_ACTION_AREA, ActionUseArea.TOOLBOX_LINKS_ACTION_AREA },
                            Diagrams = { UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID},
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.ASSOCIATION_END_20_ID);
        }

        #endregion
 
        /// <summary>
        /// Class-diagram creation through CreateUml20DiagramAction. The diagram kind to create is
        /// CLASS_DIAGRAM_CONTENT_ID.
        /// </summary>
        private IAction CreateClassDiagramAction()
        {
            // The descriptor group is "$diagram.basic.create_other_diagram" with 50.
            ActionUIDescriptor uiDescriptor =
                new ActionUIDescriptor("$diagram.basic.create_other_diagram", 50);

            // Adds OVERVIEW_ACTION_AREA to the usual popup and preferences areas. It may be
            // invoked from a namespace, a package diagram or the project.
            return new CreateUml20DiagramAction(
                new ActionInitializer(
                    UMLDiagrams20.DiagramCommon.CommonConstants.CREATE_CLASS_DIAGRAM_20_ACTION_ID,
                    ActionKind.PopupAction,
                    uiDescriptor )
                        {
                            UseAreas= { ActionUseArea.OVERVIEW_ACTION_AREA,ActionUseArea.PREFERENCES_ACTION_AREA,ActionUseArea.POPUP_ACTION_AREA},
                            Subjects = { UMLDiagrams20.DiagramCommon.CommonConstants.NAMESPACE_20_ID,UMLDiagrams20.DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID,
                            DiagramCommon.CommonConstants.PROJECT_20_ID}
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID);
        }


        /// <summary>
        /// The insert actions use string-literal ids ("$add_operation_20" and so on) instead of
        /// CommonConstants. Anything that refers to them must use exactly these strings.
        /// </summary>
        private IAction CreateInsertOperationAction()
        {
            // Inserts are numbered 1, 2 and 3 under "$diagram.basic.insert". Attribute, class and
            // interface all use 3.
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$diagram.basic.insert", 1, 131149);
            // The menu title comes from TEXT_ADD_OPERATION through the shared resource provider.
            uiDescriptor.SetUIResourceText(ActionUIResource.COMMON_TITLE, CommonConstants.TEXT_ADD_OPERATION,
                Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);// use resource
            // BaseCreateMemberAction creates OPERATION_20_ID when an operation, attribute or
            // constructor is the subject.
            return new BaseCreateMemberAction(
                new ActionInitializer(
                    "$add_operation_20",
                    ActionKind.PopupAction,
                    uiDescriptor)
                        {
                            UseAreas = { ActionUseArea.POPUP_ACTION_AREA, ActionUseArea.PREFERENCES_ACTION_AREA },
                            Subjects = { UMLDiagrams20.DiagramCommon.CommonConstants.OPERATION_20_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.ATTRIBUTE_20_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.CONSTRUCTOR_20_ID
                            }
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.OPERATION_20_ID);
        }

        /// <summary>
        /// The constructor insert is offered only when a constructor is selected.
        /// </summary>
        private IAction CreateInsertConstructorAction()
        {
            // Uses 2, with a third number of 45.
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$diagram.basic.insert", 2, 45);
            // The title comes from the TEXT_ADD_CONSTRUCTOR resource.
            uiDescriptor.SetUIResourceText(ActionUIResource.COMMON_TITLE, CommonConstants.TEXT_ADD_CONSTRUCTOR,
                Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);// use resource
            // Creates CONSTRUCTOR_20_ID.
            return new BaseCreateMemberAction(
                new ActionInitializer(
                    "$add_constructor_20",
                    ActionKind.PopupAction,
                    uiDescriptor)
                        {
                            UseAreas = { ActionUseArea.POPUP_ACTION_AREA, ActionUseArea.PREFERENCES_ACTION_AREA },
                            Subjects = { UMLDiagrams20.DiagramCommon.CommonConstants.CONSTRUCTOR_20_ID }
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.CONSTRUCTOR_20_ID);
        }

        /// <summary>
        /// The attribute insert uses the dedicated InsertAttributeAction; the other inserts use
        /// BaseCreateMemberAction.
        /// </summary>
        private IAction CreateInsertAttributeAction()
        {
            // Uses 3, with the attribute third number.
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$diagram.basic.insert", 3, 131159);
            // The title comes from the TEXT_ADD_ATTRIBUTE resource.
            uiDescriptor.SetUIResourceText(ActionUIResource.COMMON_TITLE, CommonConstants.TEXT_ADD_ATTRIBUTE,
                Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);// use resource

            // Accepts attribute, operation or constructor subjects.
            return new InsertAttributeAction(
                new ActionInitializer(
                    "$add_attribute_20",
                    ActionKind.PopupAction,
                    uiDescriptor)
                        {
                            UseAreas = { ActionUseArea.POPUP_ACTION_AREA, ActionUseArea.PREFERENCES_ACTION_AREA },
                            Subjects = { UMLDiagrams20.DiagramCommon.CommonConstants.ATTRIBUTE_20_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.OPERATION_20_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.CONSTRUCTOR_20_ID
                            }
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.ATTRIBUTE_20_ID);
        }

        /// <summary>
        /// The class insert is triggered from a selected member but creates a CLASS_20_ID element.
        /// </summary>
        private IAction CreateInsertClassAction()
        {
            // Uses 3, with the class third number.
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$diagram.basic.insert", 3, 131148);
            // The title comes from the TEXT_ADD_CLASS resource.
            uiDescriptor.SetUIResourceText(ActionUIResource.COMMON_TITLE, CommonConstants.TEXT_ADD_CLASS,
                Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);// use resource

            // Subjects are the three member kinds; the element created is CLASS_20_ID.
            return new BaseCreateMemberAction(
                new ActionInitializer(
                    "$add_class_20",
                    ActionKind.PopupAction,
                    uiDescriptor)
                        {
                            UseAreas = { ActionUseArea.POPUP_ACTION_AREA, ActionUseArea.PREFERENCES_ACTION_AREA },
                            Subjects = { UMLDiagrams20.DiagramCommon.CommonConstants.ATTRIBUTE_20_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.OPERATION_20_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.CONSTRUCTOR_20_ID
                            }
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.CLASS_20_ID);
        }

        /// <summary>
        /// The interface insert follows the class insert pattern but creates INTERFACE_20_ID.
        /// </summary>
        private IAction CreateInsertInterfaceAction()
        {
            // Uses 3, with the interface third number.
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$diagram.basic.insert", 3, 196684);
            // The title comes from the TEXT_ADD_INTERFACE resource.
            uiDescriptor.SetUIResourceText(ActionUIResource.COMMON_TITLE, CommonConstants.TEXT_ADD_INTERFACE,
                Elrevia.Together.OpenAPI3.ModuleManager.Basics.ActionExtensionProvider.ResProvider);// use resource

            // Subjects are the three member kinds; the element created is INTERFACE_20_ID.
            return new BaseCreateMemberAction(
                new ActionInitializer(
                    "$add_interface_20",
                    ActionKind.PopupAction,
                    uiDescriptor)
                        {
                            UseAreas = { ActionUseArea.POPUP_ACTION_AREA, ActionUseArea.PREFERENCES_ACTION_AREA },
                            Subjects = { UMLDiagrams20.DiagramCommon.CommonConstants.ATTRIBUTE_20_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.OPERATION_20_ID,
                            UMLDiagrams20.DiagramCommon.CommonConstants.CONSTRUCTOR_20_ID
                            }
                        },
                UMLDiagrams20.DiagramCommon.CommonConstants.INTERFACE_20_ID);
        }

        #region lists

        #region IRefactoringUIActions
        // uml20 new model elements Enumeration EnumerationLiteral  DataType
        private static string[] SUBJECTS_CUT = new String[] { DiagramCommon.CommonConstants.NAMESPACE_20_ID, DiagramCommon.CommonConstants.CLASS_20_ID,
                                            DiagramCommon.CommonConstants.INTERFACE_20_ID, DiagramCommon.CommonConstants.ATTRIBUTE_20_ID,
                                            DiagramCommon.CommonConstants.OPERATION_20_ID, DiagramCommon.CommonConstants.CONSTRUCTOR_20_ID,
                                            DiagramCommon.CommonConstants.ENUMERATION_20_ID, 
                                            DiagramCommon.CommonConstants.ENUMERATION_LITERAL_20_ID,
                                            DiagramCommon.CommonConstants.DATA_TYPE_20_ID,
                                            DiagramCommon.CommonConstants.ASSOCIATION_CLASS_LINK_ASPECT_20_ID,
                                            DiagramCommon.CommonConstants.ASSOCIATION_CLASS_20_ID,
                                            DiagramCommon.CommonConstants.CONSTRAINT_ID,
                                            DiagramCommon.CommonConstants.INST_SPEC_20_ID,
                                            DiagramCommon.CommonConstants.SLOT_20_ID,
                                            DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID};

        /// <summary>
        /// Assigning an array field copies the reference, so SUBJECTS_COPY and SUBJECTS_CUT are one
        /// object. Static initializers run in textual order, so this line must stay below
        /// SUBJECTS_CUT; moved above it, SUBJECTS_COPY would be null.
        /// </summary>
        private static string[] SUBJECTS_COPY = SUBJECTS_CUT;
        /// <summary>
        /// Paste subjects: the containers and node kinds that paste targets, plus both diagram
        /// kinds.
        /// </summary>
        private static string[] SUBJECTS_PASTE = new String[] { DiagramCommon.CommonConstants.NAMESPACE_20_ID, DiagramCommon.CommonConstants.CLASS_20_ID,
                                            DiagramCommon.CommonConstants.INTERFACE_20_ID, DiagramCommon.CommonConstants.ENUMERATION_20_ID, 
                                            DiagramCommon.CommonConstants.DATA_TYPE_20_ID, DiagramCommon.CommonConstants.ASSOCIATION_CLASS_LINK_ASPECT_20_ID,
                                            DiagramCommon.CommonConstants.ASSOCIATION_CLASS_20_ID, DiagramCommon.CommonConstants.INST_SPEC_20_ID,
                                            DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID, DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID
                                        };

        /// <summary>
        /// This array is also reached through SUBJECTS_ADD_AS_SHORTCUT, so it controls delete from
        /// view, add as shortcut and navigate to element.
        /// </summary>
        private static string[] SUBJECTS_DELETE_FROM_VIEW = new String[] { DiagramCommon.CommonConstants.NAMESPACE_20_ID, DiagramCommon.CommonConstants.CLASS_20_ID,
                                            DiagramCommon.CommonConstants.INTERFACE_20_ID, DiagramCommon.CommonConstants.ENUMERATION_20_ID, 
                                            DiagramCommon.CommonConstants.DATA_TYPE_20_ID, DiagramCommon.CommonConstants.ASSOCIATION_CLASS_LINK_ASPECT_20_ID,
                                            DiagramCommon.CommonConstants.ASSOCIATION_CLASS_20_ID, DiagramCommon.CommonConstants.CONSTRAINT_ID,
                                            DiagramCommon.CommonConstants.INST_SPEC_20_ID, DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                                            DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID
                                        };

        /// <summary>
        /// The widest list, covering every node, member, port, connector and link kind plus both
        /// diagrams. It is aliased by edit custom properties, select in model view and show/hide,
        /// so changes here reach all of those actions.
        /// </summary>
        private static string[] SUBJECTS_DELETE = new String[] {DiagramCommon.CommonConstants.NAMESPACE_20_ID, DiagramCommon.CommonConstants.CLASS_20_ID,
                                            DiagramCommon.CommonConstants.INTERFACE_20_ID, DiagramCommon.CommonConstants.ATTRIBUTE_20_ID,
                                            DiagramCommon.CommonConstants.OPERATION_20_ID, DiagramCommon.CommonConstants.CONSTRUCTOR_20_ID,
                                            DiagramCommon.CommonConstants.ENUMERATION_20_ID, 
                                            DiagramCommon.CommonConstants.ENUMERATION_LITERAL_20_ID, DiagramCommon.CommonConstants.DATA_TYPE_20_ID,
                                            DiagramCommon.CommonConstants.PORT_20_ID, DiagramCommon.CommonConstants.CONNECTOR_20_ID,
                                            DiagramCommon.CommonConstants.GENERALIZATION_LINK_20_ID, DiagramCommon.CommonConstants.DEPENDENCY_LINK_20_ID,
                                            DiagramCommon.CommonConstants.ASSOCIATION_LINK_20_ID,
                                            DiagramCommon.CommonConstants.IMPLEMENTATION_LINK_20_ID,
                                            DiagramCommon.CommonConstants.REQUIRED_INTERFACE_LINK_20_ID,
                                            DiagramCommon.CommonConstants.PROVIDED_INTERFACE_LINK_20_ID,
                                            DiagramCommon.CommonConstants.ASSOCIATION_CLASS_LINK_ASPECT_20_ID,
                                            DiagramCommon.CommonConstants.ASSOCIATION_CLASS_CONNECTOR_ASPECT_ID,
                                            DiagramCommon.CommonConstants.ASSOCIATION_CLASS_20_ID, 
                                            DiagramCommon.CommonConstants.CONSTRAINT_ID,
                                            DiagramCommon.CommonConstants.INST_SPEC_20_ID, 
                                            DiagramCommon.CommonConstants.SLOT_20_ID,
                                            DiagramCommon.CommonConstants.CONSTRAINT_LINK_ID,
                                            DiagramCommon.CommonConstants.ASSOCIATION_END_20_ID,
                                            DiagramCommon.CommonConstants.INSTANTIATES_LINK_20_ID,
                                            DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                                            DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID
                                            };

        #endregion

        #region ILayoutUIActions
        // uml20 new model elements Enumeration EnumerationLiteral  DataType
        private static string[] SUBJECTS_ALIGNMENT = new string[]{DiagramCommon.CommonConstants.NAMESPACE_20_ID, DiagramCommon.CommonConstants.CLASS_20_ID,  
                                                    DiagramCommon.CommonConstants.INTERFACE_20_ID,  DiagramCommon.CommonConstants.ASSOCIATION_CLASS_20_ID,
                                                    DiagramCommon.CommonConstants.ASSOCIATION_CLASS_LINK_ASPECT_20_ID,  DiagramCommon.CommonConstants.ENUMERATION_20_ID,
                                                    DiagramCommon.CommonConstants.DATA_TYPE_20_ID,  DiagramCommon.CommonConstants.CONSTRAINT_ID, DiagramCommon.CommonConstants.INST_SPEC_20_ID};

        /// <summary>
        /// Arrange links takes node kinds plus the connector and every link kind. Unlike
        /// SUBJECTS_ALIGNMENT, it omits the association-class link aspect.
        /// </summary>
        private static string[] SUBJECTS_ARRANGE_LINKS = new string[]{DiagramCommon.CommonConstants.NAMESPACE_20_ID, DiagramCommon.CommonConstants.CLASS_20_ID,  
                                                    DiagramCommon.CommonConstants.INTERFACE_20_ID,  DiagramCommon.CommonConstants.ASSOCIATION_CLASS_20_ID,
                                                    DiagramCommon.CommonConstants.ENUMERATION_20_ID, DiagramCommon.CommonConstants.DATA_TYPE_20_ID,  
                                                    DiagramCommon.CommonConstants.CONSTRAINT_ID, DiagramCommon.CommonConstants.INST_SPEC_20_ID,
                                                    DiagramCommon.CommonConstants.CONNECTOR_20_ID,
                                                    DiagramCommon.CommonConstants.GENERALIZATION_LINK_20_ID, DiagramCommon.CommonConstants.DEPENDENCY_LINK_20_ID,
                                                    DiagramCommon.CommonConstants.ASSOCIATION_LINK_20_ID,
                                                    DiagramCommon.CommonConstants.IMPLEMENTATION_LINK_20_ID,
                                                    DiagramCommon.CommonConstants.REQUIRED_INTERFACE_LINK_20_ID,
                                                    DiagramCommon.CommonConstants.PROVIDED_INTERFACE_LINK_20_ID,
                                                    DiagramCommon.CommonConstants.CONSTRAINT_LINK_ID,
                                                    DiagramCommon.CommonConstants.ASSOCIATION_END_20_ID,
                                                    DiagramCommon.CommonConstants.INSTANTIATES_LINK_20_ID};

        #endregion

        /// <summary>
        /// Partial layout shares the alignment array, so both actions are offered on the same node
        /// set.
        /// </summary>
        private static string[] SUBJECTS_PARTIAL_LAYOUT = SUBJECTS_ALIGNMENT;

        /// <summary>
        /// Aliases SUBJECTS_DELETE_FROM_VIEW, which is declared above it as textual initialization
        /// order requires.
        /// </summary>
        private static string[] SUBJECTS_ADD_AS_SHORTCUT = SUBJECTS_DELETE_FROM_VIEW;
        private static string[] SUBJECTS_SHOW_ELEMENT_INFO = SUBJECTS_DELETE;

        /// <summary>
        /// Custom properties can be edited on anything that can be deleted, because this field is
        /// the delete array.
        /// </summary>
        private static string[] SUBJECTS_EDIT_CUSTOM_PROPERTIES = SUBJECTS_DELETE;

        /// <summary>
        /// Constraints can be edited on classifiers and their members only; namespaces, links,
        /// instances and diagrams are not included.
        /// </summary>
        private static string[] SUBJECTS_EDIT_CONSTRAINTS = new String[] {DiagramCommon.CommonConstants.CLASS_20_ID,
                                            DiagramCommon.CommonConstants.INTERFACE_20_ID, DiagramCommon.CommonConstants.ATTRIBUTE_20_ID,
                                            DiagramCommon.CommonConstants.OPERATION_20_ID, DiagramCommon.CommonConstants.CONSTRUCTOR_20_ID,
                                             DiagramCommon.CommonConstants.ASSOCIATION_CLASS_20_ID, 
                                            DiagramCommon.CommonConstants.ENUMERATION_20_ID, DiagramCommon.CommonConstants.ENUMERATION_LITERAL_20_ID,
                                            DiagramCommon.CommonConstants.DATA_TYPE_20_ID};

        /// <summary>
        /// Hide covers nodes, members, ports and links; the diagrams themselves are not included.
        /// GENERALIZATION_LINK_20_ID appears twice in this list.
        /// </summary>
        private static string[] SUBJECTS_HIDE = new String[] {DiagramCommon.CommonConstants.NAMESPACE_20_ID, DiagramCommon.CommonConstants.CLASS_20_ID,
                                            DiagramCommon.CommonConstants.INTERFACE_20_ID, DiagramCommon.CommonConstants.ATTRIBUTE_20_ID,
                                            DiagramCommon.CommonConstants.OPERATION_20_ID, DiagramCommon.CommonConstants.CONSTRUCTOR_20_ID,
                                            DiagramCommon.CommonConstants.ENUMERATION_20_ID,
                                            DiagramCommon.CommonConstants.ENUMERATION_LITERAL_20_ID, DiagramCommon.CommonConstants.DATA_TYPE_20_ID,
                                            DiagramCommon.CommonConstants.PORT_20_ID, DiagramCommon.CommonConstants.CONNECTOR_20_ID,
                                            DiagramCommon.CommonConstants.GENERALIZATION_LINK_20_ID, DiagramCommon.CommonConstants.DEPENDENCY_LINK_20_ID,
                                            DiagramCommon.CommonConstants.ASSOCIATION_LINK_20_ID,
                                            DiagramCommon.CommonConstants.REQUIRED_INTERFACE_LINK_20_ID,
                                            DiagramCommon.CommonConstants.PROVIDED_INTERFACE_LINK_20_ID,
                                            DiagramCommon.CommonConstants.ASSOCIATION_CLASS_LINK_ASPECT_20_ID,
                                            DiagramCommon.CommonConstants.ASSOCIATION_CLASS_CONNECTOR_ASPECT_ID,
                                            DiagramCommon.CommonConstants.ASSOCIATION_CLASS_20_ID, DiagramCommon.CommonConstants.CONSTRAINT_ID,
                                            DiagramCommon.CommonConstants.INST_SPEC_20_ID, DiagramCommon.CommonConstants.SLOT_20_ID,
                                            DiagramCommon.CommonConstants.GENERALIZATION_LINK_20_ID,
                                            DiagramCommon.CommonConstants.IMPLEMENTATION_LINK_20_ID,
                                            DiagramCommon.CommonConstants.CONSTRAINT_LINK_ID,
                                            DiagramCommon.CommonConstants.ASSOCIATION_END_20_ID,
                                            DiagramCommon.CommonConstants.INSTANTIATES_LINK_20_ID
                                            };

        /// <summary>
        /// Select in model view is another alias of SUBJECTS_DELETE.
        /// </summary>
        private static string[] SUBJECTS_SELECT_IN_MODEL_VIEW = SUBJECTS_DELETE;

        /// <summary>
        /// Only the diagram kinds and namespaces can be opened as diagrams.
        /// </summary>
        private static string[] SUBJECTS_OPEN_DIAGRAM = new String[]{DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID, 
                                                                    DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                                                                    DiagramCommon.CommonConstants.NAMESPACE_20_ID};
        /// <summary>
        /// Show/hide reads SUBJECTS_DELETE, while hide reads SUBJECTS_HIDE, so the two actions can
        /// have different subject sets.
        /// </summary>
        private static String[] SUBJECTS_SHOW_HIDE = SUBJECTS_DELETE;
        /// <summary>
        /// Aliases SUBJECTS_HIDE, which is declared above it so that it is already initialized
        /// here.
        /// </summary>
        private static String[] SUBJECTS_SHOW_ON_DIAGRAM = SUBJECTS_HIDE;

        /// <summary>
        /// Rename covers named nodes, members, ports, connectors and links; the diagram kinds are
        /// not included.
        /// </summary>
        private static String[] SUBJECTS_RENAME = new String[]{DiagramCommon.CommonConstants.NAMESPACE_20_ID, DiagramCommon.CommonConstants.CLASS_20_ID,
                                            DiagramCommon.CommonConstants.INTERFACE_20_ID,
                                            DiagramCommon.CommonConstants.ATTRIBUTE_20_ID,
                                            DiagramCommon.CommonConstants.OPERATION_20_ID, DiagramCommon.CommonConstants.CONSTRUCTOR_20_ID,
                                            DiagramCommon.CommonConstants.ENUMERATION_20_ID,
                                            DiagramCommon.CommonConstants.ENUMERATION_LITERAL_20_ID, DiagramCommon.CommonConstants.DATA_TYPE_20_ID,
                                            DiagramCommon.CommonConstants.PORT_20_ID,
                                            DiagramCommon.CommonConstants.ASSOCIATION_CLASS_LINK_ASPECT_20_ID,
                                            DiagramCommon.CommonConstants.ASSOCIATION_CLASS_20_ID,
                                            DiagramCommon.CommonConstants.INST_SPEC_20_ID, 
                                            DiagramCommon.CommonConstants.SLOT_20_ID,
                                            DiagramCommon.CommonConstants.CONNECTOR_20_ID,
                                            DiagramCommon.CommonConstants.GENERALIZATION_LINK_20_ID, DiagramCommon.CommonConstants.DEPENDENCY_LINK_20_ID,
                                            DiagramCommon.CommonConstants.ASSOCIATION_LINK_20_ID,
                                            DiagramCommon.CommonConstants.IMPLEMENTATION_LINK_20_ID,
                                            DiagramCommon.CommonConstants.REQUIRED_INTERFACE_LINK_20_ID,
                                            DiagramCommon.CommonConstants.PROVIDED_INTERFACE_LINK_20_ID,
                                            DiagramCommon.CommonConstants.CONSTRAINT_LINK_ID,
                                            DiagramCommon.CommonConstants.ASSOCIATION_END_20_ID,
                                            DiagramCommon.CommonConstants.INSTANTIATES_LINK_20_ID
                                            };

        // uml20 new model elements Enumeration EnumerationLiteral  DataType 
        private static string[] OPTIMIZE_SIZE_SUBJECTS = new string[] {DiagramCommon.CommonConstants.NAMESPACE_20_ID, DiagramCommon.CommonConstants.CLASS_20_ID,  
                       DiagramCommon.CommonConstants.INTERFACE_20_ID,  DiagramCommon.CommonConstants.ASSOCIATION_CLASS_20_ID,
                       DiagramCommon.CommonConstants.ASSOCIATION_CLASS_LINK_ASPECT_20_ID, DiagramCommon.CommonConstants.INST_SPEC_20_ID,
                       DiagramCommon.CommonConstants.ENUMERATION_20_ID, DiagramCommon.CommonConstants.DATA_TYPE_20_ID};

        /// <summary>
        /// Holds the same eight ids as OPTIMIZE_SIZE_SUBJECTS but is a separate array, so the two
        /// can be changed independently.
        /// </summary>
        private static string[] ROUTE_SEL_LINKS_SUBJECTS = new string[] {DiagramCommon.CommonConstants.NAMESPACE_20_ID, DiagramCommon.CommonConstants.CLASS_20_ID,
                       DiagramCommon.CommonConstants.INTERFACE_20_ID,  DiagramCommon.CommonConstants.ASSOCIATION_CLASS_20_ID,
                       DiagramCommon.CommonConstants.ASSOCIATION_CLASS_LINK_ASPECT_20_ID, DiagramCommon.CommonConstants.INST_SPEC_20_ID,
                       DiagramCommon.CommonConstants.ENUMERATION_20_ID, DiagramCommon.CommonConstants.DATA_TYPE_20_ID};

        /// <summary>
        /// A single-entry list. The route and delete-link-point actions apply only to the
        /// association-class connector aspect.
        /// </summary>
        private static string[] ROUTE_LINK_SUBJECTS = new string[] {DiagramCommon.CommonConstants.ASSOCIATION_CLASS_CONNECTOR_ASPECT_ID};
        /// <summary>
        /// The node kinds that can be expanded, collapsed or shown in brief view. Data types and
        /// instance specifications are not included.
        /// </summary>
        private static string[] EXPAND_COLLAPSE_SUBJECTS = new string[] {DiagramCommon.CommonConstants.NAMESPACE_20_ID, DiagramCommon.CommonConstants.CLASS_20_ID,
                       DiagramCommon.CommonConstants.INTERFACE_20_ID,  DiagramCommon.CommonConstants.ASSOCIATION_CLASS_20_ID,
                       DiagramCommon.CommonConstants.ENUMERATION_20_ID};

        /// <summary>
        /// Shared by the hyperlink, dynamic hyperlink and hyperlink-to-new-diagram actions. It
        /// holds nodes, members, constraints, slots and both diagrams, but no links.
        /// </summary>
        private static string[] SUBJECTS_HYPERLINKS = new string[]{DiagramCommon.CommonConstants.NAMESPACE_20_ID, DiagramCommon.CommonConstants.CLASS_20_ID,
                                            DiagramCommon.CommonConstants.INTERFACE_20_ID, DiagramCommon.CommonConstants.ATTRIBUTE_20_ID,
                                            DiagramCommon.CommonConstants.OPERATION_20_ID, DiagramCommon.CommonConstants.CONSTRUCTOR_20_ID,
                                            DiagramCommon.CommonConstants.ENUMERATION_20_ID,
                                            DiagramCommon.CommonConstants.ENUMERATION_LITERAL_20_ID, DiagramCommon.CommonConstants.DATA_TYPE_20_ID,
                                            DiagramCommon.CommonConstants.ASSOCIATION_CLASS_LINK_ASPECT_20_ID,
                                            DiagramCommon.CommonConstants.ASSOCIATION_CLASS_20_ID,DiagramCommon.CommonConstants.CONSTRAINT_ID,
                                            DiagramCommon.CommonConstants.INST_SPEC_20_ID, 
                                            DiagramCommon.CommonConstants.SLOT_20_ID,
                                            DiagramCommon.CommonConstants.CLASS_DIAGRAM_CONTENT_ID,
                                            DiagramCommon.CommonConstants.PACKAGE_DIAGRAM_CONTENT_ID
                                            };

        /// uml20 new model elements Enumeration EnumerationLiteral  DataType
        private static String[] SUBJECTS_GENERALIZATION_LINK = new String[] {DiagramCommon.CommonConstants.CLASS_20_ID,
                                DiagramCommon.CommonConstants.ASSOCIATION_CLASS_20_ID, DiagramCommon.CommonConstants.INTERFACE_20_ID,
                                DiagramCommon.CommonConstants.ENUMERATION_20_ID, DiagramCommon.CommonConstants.DATA_TYPE_20_ID};

        /// <summary>
        /// Used by the association and association-end actions; its contents are identical to
        /// SUBJECTS_GENERALIZATION_LINK.
        /// </summary>
        private static String[] SUBJECTS_ASSOCIATION_LINK = new String[] {DiagramCommon.CommonConstants.CLASS_20_ID,
                                DiagramCommon.CommonConstants.ASSOCIATION_CLASS_20_ID, DiagramCommon.CommonConstants.INTERFACE_20_ID, 
                                DiagramCommon.CommonConstants.ENUMERATION_20_ID, DiagramCommon.CommonConstants.DATA_TYPE_20_ID};

        /// <summary>
        /// The generalization set plus namespace and instance specification, the two kinds that get
        /// only a dependency-started create variant.
        /// </summary>
        private static String[] SUBJECTS_DEPENDENCY_LINK = new String[] {DiagramCommon.CommonConstants.CLASS_20_ID,
                                DiagramCommon.CommonConstants.ASSOCIATION_CLASS_20_ID, DiagramCommon.CommonConstants.INTERFACE_20_ID,
                                DiagramCommon.CommonConstants.ENUMERATION_20_ID, DiagramCommon.CommonConstants.DATA_TYPE_20_ID, 
                                DiagramCommon.CommonConstants.NAMESPACE_20_ID, DiagramCommon.CommonConstants.INST_SPEC_20_ID};

        /// <summary>
        /// Extends the dependency set with NOTE_ID and IMAGE_NODE_ID. It is used by both the note
        /// link and the image link.
        /// </summary>
        private static String[] SUBJECTS_NOTE_LINK = new String[] {DiagramCommon.CommonConstants.CLASS_20_ID,
                                DiagramCommon.CommonConstants.ASSOCIATION_CLASS_20_ID, DiagramCommon.CommonConstants.INTERFACE_20_ID,
                                DiagramCommon.CommonConstants.ENUMERATION_20_ID, DiagramCommon.CommonConstants.DATA_TYPE_20_ID, 
                                DiagramCommon.CommonConstants.NAMESPACE_20_ID, DiagramCommon.CommonConstants.INST_SPEC_20_ID,
                                DiagramCommon.CommonConstants.NOTE_ID, DiagramCommon.CommonConstants.IMAGE_NODE_ID};

        // uml20 new model elements Enumeration EnumerationLiteral  DataType
        private static string[] ADD_EXTERNAL_PARENT_SUBJECTS = new string[]{
                                                    DiagramCommon.CommonConstants.CLASS_20_ID, DiagramCommon.CommonConstants.ASSOCIATION_CLASS_20_ID,
                                                    DiagramCommon.CommonConstants.INTERFACE_20_ID,  DiagramCommon.CommonConstants.DATA_TYPE_20_ID};
        #endregion
    }
}
