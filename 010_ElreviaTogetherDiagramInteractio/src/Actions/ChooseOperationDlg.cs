/*
 * Shows a modal chooser of the operations a caller may invoke on a class and on the classes it
 * derives from, so that one can be picked. ChooseOperationDlg builds a ClassTreeModel, which walks
 * the class with CollectMethods before the tree is drawn. Every visited class becomes a root with
 * its visible operations as children, and properties, indexers and events appear with their
 * accessors beneath them. A signature buffer shared across the walk lets a member found first hide
 * same-signature members met later in base classes. Member visibility is judged against the caller
 * class passed in.
 */
using System;
using System.Collections;

using System.Collections.Generic;

using System.Text;

using Elrevia.Together.InternalAPI.UI.Choosers;
using Elrevia.Together.Diagram.Basics;
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.InternalAPI.UI.Trees;
using Elrevia.Together.OpenAPI3.ModelView;
using Elrevia.Together.DiagramInteraction.Signature;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;


namespace Elrevia.Together.DiagramInteraction.Actions
{
    /// <summary>
    /// Operation chooser dialog.
    /// </summary>
    public class ChooseOperationDlg : ElementChooser
    {

        /// <summary>
        /// clazz supplies the tree content, operation is preselected when not null, and caller
        /// decides which visibility levels are listed.
        /// </summary>
        public ChooseOperationDlg(
            Entity clazz,
            Entity operation,
            Entity caller)
            : base(new ClassTreeView(new ClassTreeModel(clazz, caller)))
        {

            this.CustomInitializeComponent(operation);
        }

        /// <summary>
        /// Nodes for which ActionUtil.IsOperation is false may still be shown in the tree but
        /// cannot be chosen.
        /// </summary>
        override protected bool CanSelectElement(Element element)
        {
            return ActionUtil.IsOperation(element);
        }

        private void CustomInitializeComponent(Entity operation)
        {

            ModelTree.SortType = Elrevia.Together.OpenAPI3.Config.ModelViewSortType.None;

            this.Text = ResourcesAccess.ResManager.CallerResourceProvider().GetString("chooseopertaion.dialog.title");
            HelpKeyword = 15038;
            ModelTree.Rebuild();

            if (operation != null)
            {
                ModelTree.Selection.SetSelection(operation.getUniqueName().getID());
            }
        }
    }

    /// <summary>
    /// Tree model representation for ChooseOperationDlg.
    /// </summary>
    class ClassTreeModel : ElementTreeModel
    {
        private Entity myClass;
        private Entity myCaller;
        /// <summary>
        /// Maps a class's unique ID to the list of members shown under it; its keys become the tree
        /// roots.
        /// </summary>
        private Hashtable myClasses2methods = new Hashtable();

        /// <summary>
        /// Maps a property, indexer or event unique ID to the accessors shown beneath it.
        /// </summary>
        private Hashtable myProperties2Accessors = new Hashtable();

        public ClassTreeModel(Entity clazz, Entity caller)
        {
            myClass = clazz;
            myCaller = caller;
            Init();
        }

        /// <summary>
        /// Reads tree content from myClass.
        /// </summary>
        private void Init()
        {
            // The signature buffer lives only for this build and is shared by the whole recursion,
            // so the first class to claim a signature keeps it.
            Hashtable methodsBuffer = new Hashtable();
            if (myClass != null)
            {
                CollectMethods(myClass, methodsBuffer, myClasses2methods, true, new Hashset(), 
                                myProperties2Accessors);
                // Roots follow Hashtable key order, which need not match the order in which
                // classes were visited.
                foreach (int uniqueId in myClasses2methods.Keys)
                {
                    AddRoot(uniqueId);
                }
            } 
        }

        public override bool IsElementVisible(Element element)
        {
            bool result = ActionUtil.IsOperation(element) ||
                    IsPropertyOrEvent(element);
            return result;
        }

        
        /// <summary>
        /// Matches the metatype exactly; a null element gives false.
        /// </summary>
        public static bool IsPropertyOrEvent(Element element)
        {
            bool result = false;
            if (element != null)
            {
                string metaclass = element.getMetaInfo().TheMetaType;
                if (("mt:Property" == metaclass) ||
                    ("mt:Indexer" == metaclass) ||
                    ("mt:Event" == metaclass))
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Operations, constructors and destructors are labeled with a SignatureProcessor
        /// signature, where isCurrentClass tells whether the operation belongs to the chosen class
        /// itself. Class-like nodes show their qualified name, and every other node uses the base
        /// text.
        /// </summary>
        public override string GetNodeText(IModelTreeNode node)
        {
            String result = null;
            Entity entity = node.ModelElementAsEntity;
            if (entity != null)
            {
                String metatype = MetaInfoUtils.GetMetaType(entity);

                if (("mt:Operation" == metatype ||
                    "mt:Constructor" == metatype ||
                    "mt:Destructor" == metatype ||
                    "mt:design:Operation" == metatype))
                {
                    //create method's convenient signature
                    bool isCurrentClass = entity.getParent() == myClass;
                    result = SignatureProcessor.Instance.GetOperationSignature(entity, isCurrentClass, false);

                }
                else if (("mt:Class" == metatype ||
                    "mt:Interface" == metatype ||
                    "mt:Struct" == metatype ||
                    "mt:design:Class" == metatype ||
                    "mt:design:Interface" == metatype))
                {
                    result = entity.getPropertyValue("$qualified_name");
                }
                else
                {
                    result = base.GetNodeText(node);
                }
            }
            else
            {
                result = base.GetNodeText(node);
            }

            return result;
        }

        protected override Enumeration getNodeContent(IModelTreeNode node)
        {
            // A class node takes its children from the class map and a property-like node from the
            // accessor map; any other node gets an empty list and so shows as a leaf.
            ArrayList children = myClasses2methods[node.ModelElement.getUniqueName().getID()] as ArrayList;
            if (children == null)
            {
                children = myProperties2Accessors[node.ModelElement.getUniqueName().getID()] as ArrayList;
            }
            if (children == null)
            {
                children = new ArrayList();
            }

            return EnumerationConverter.CreateEntityEnumeration(children);
        }

        /// <summary>
        /// Registers clazz in classes2methods and adds each member that passes visibility and is
        /// not yet in buffer. It then descends into base classes with showConstructors false, so
        /// constructors and destructors appear only for the starting class.
        /// </summary>
        private void CollectMethods(Entity clazz, Hashtable buffer, Hashtable classes2methods,
                                    bool showConstructors, Hashset classes, 
                                    Hashtable properties2accessors)
        {
            // Defaults for a null caller: only public members and members with an unlisted
            // visibility value pass.
            bool canSeePrivate = false;
            bool canSeeInternal = false;
            bool canSeePublic = true;
            bool canSeeProtected = false;
            bool canSeeProtectedInternal = false;
            // The classes set stops repeat visits, which guards against cycles and keeps a base
            // reached along two paths from being walked twice.
            if (classes.Contains(clazz))
            {
                return;
            }
            classes.Add(clazz);
            IList iclassMethods = new ArrayList();
            // The list is registered before it is filled, so a class with no visible members still
            // becomes a root with no children.
            classes2methods[clazz.getUniqueName().getID()] = iclassMethods;

            if (myCaller != null)
            {
                // Private members are shown only when the class is the caller itself.
                canSeePrivate = clazz.Equals(myCaller);

                Entity projectClassParent = ModelSearchHelper.FindParentByMetaclass(clazz, 
                                                "Project");
                Entity projectMyClassParent = ModelSearchHelper.FindParentByMetaclass(myCaller, 
                                                "Project");

                // Internal members are visible when both classes sit under the same Project
                // ancestor, or when the class's project has $language "delphi".
                canSeeInternal = projectClassParent.Equals(projectMyClassParent) || 
                                    (projectClassParent.getPropertyValue 
                                        ("$language") 
                                        == "delphi");
                // Protected members are visible to the class itself or to a caller that
                // ActionUtil.IsInherit reports as inheriting from clazz.
                canSeeProtected = canSeePrivate || ActionUtil.IsInherit(myCaller, clazz);
            }
            // Protected internal is visible when either protected or internal is.
            canSeeProtectedInternal = canSeeProtected ? true : canSeeInternal;

            //In the first turn get only methods
            EntityEnumeration iter = clazz.childEntities();
            while (iter.hasMoreElements())
            {
                Entity child = iter.next();
                String regClass = child.getPropertyValue("$registrationClass");
                // Operations, properties, indexers and events are taken from every class;
                // constructor and destructor kinds only when showConstructors is true.
                if ("rc:design:Operation" == regClass ||
                    "rc:Operation" == regClass ||
                    "rc:Property" == regClass ||
                    "rc:Indexer" == regClass ||
                    "rc:Event" == regClass ||
                    (
                        (   "rc:Constructor" == regClass ||
                            "rc:Destructor" == regClass ||
                            "rc:design:Constructor" == regClass
                        ) 
                        && showConstructors == true))
                {
                    //Check here if method (operation, property or event) can be added to buffer or not
                    String name = ActionUtil.GetOperationSignature(child);
				    // A member whose signature is already buffered, from this class or one visited
				    // earlier, is skipped.
				    if (!buffer.ContainsKey(name))
				    {
                        String atrVisibility = child.getPropertyValue("@visibility");

                        // A continue inside this switch moves to the next child, so the member is
                        // dropped.
                        switch(atrVisibility)
                        {
                            case "public":
                                if (!canSeePublic)
                                {
                                    continue;
                                }
                                break;
                            case "private":
                                if (!canSeePrivate)
                                {
                                    continue;
                                }
                                break;
                            case "protected":
                                if (!canSeeProtected)
                                {
                                    continue;
                                }
                                break;
                            case "internal":
                                if (!canSeeInternal)
                                {
                                    continue;
                                }
                                break;
                            case "protected internal":
                                if (!canSeeProtectedInternal)
                                {
                                    continue;
                                }
                                break;
                            default:
                                break;
                        }

                        // Properties, indexers and events are listed through their accessors. Each
                        // accessor with a new shortened signature is buffered and kept, and the
                        // member itself is added only if at least one accessor was kept.
                        if ("rc:Property" == regClass ||
                            "rc:Indexer" == regClass ||
                            "rc:Event" == regClass)
                        {
                            bool canAddElement = false;
                            IList accessors = new ArrayList();
                            //If element is property or event it shouldn't been added to chooser.
                            //Here we check if property (or event) has accessors. In this case we 
                            //add "accessors" at chooser, not the property or event.
                            EntityEnumeration accessorsIter = child.childEntities();
                            while (accessorsIter.hasMoreElements())
                            {
                                Entity accessor = accessorsIter.next();
                                
                                String accesorName = ActionUtil.GetOperationSignature(accessor);
                                String prefix = clazz.getPropertyValue("$qualified_name");
                                // Example: if the class's qualified name has 5 characters, a
                                // signature starting with it loses its first 6, the prefix plus
                                // one following character, so the buffer key no longer carries
                                // this class's name.
                                if (accesorName.StartsWith(prefix)) 
                                {
                                    accesorName = accesorName.Substring(prefix.Length + 1);
                                }
                                if (!buffer.ContainsKey(accesorName))
                                {
                                    buffer.Add(accesorName, accessor);
                                    accessors.Add(accessor);
                                    canAddElement = true;
                                }
                            }


                            if (canAddElement)
                            {
                                iclassMethods.Add(child);
                                properties2accessors[child.getUniqueName().getID()] = accessors;
                            }
                        }
                        else
                        {
                            buffer.Add(name, child);
					        iclassMethods.Add(child);
                        }
				    }
                }
            }

            // Records whether any generalization or implementation link led to a base class.
            bool base_class_flag = false;

            //In the second turn between classes
            EntityEnumeration iter2 = clazz.childEntities();
            while (iter2.hasMoreElements())
            {
                Entity child = iter2.next();
                String metaType = child.getUniqueName().getMetaclass();
                if ("Generalization Link" == metaType ||
                    "Implementation Link" == metaType)
                {
                    Entity child_class = child.Destination as Entity;
                    if (child_class != null)
                    {
                        base_class_flag = true;
                        // Bases share the same buffer and classes set, so members of derived
                        // classes, visited earlier, hide same-signature members of their bases.
                        CollectMethods(child_class, buffer, classes2methods, false, classes, 
                                        properties2accessors);
                    }
                }
            }

            // Only when no inheritance link was found does ModelSearchHelper.FindBaseSuperClass
            // supply a base class to walk.
            if (!base_class_flag)
            {
                Entity baseClass = ModelSearchHelper.FindBaseSuperClass(clazz);
                if (baseClass != null)
                {
                    CollectMethods(baseClass, buffer, classes2methods, false, classes, 
                                    properties2accessors);
                }
            }
        }
    }

    /// <summary>
    /// Tree view for ChooseOperationDlg.
    /// </summary>
    class ClassTreeView : ElementTreeView
    {
        /// <summary>
        /// A tree view over the given model, with no behaviour of its own.
        /// </summary>
        public ClassTreeView(ElementTreeModel model) : base(model)
        {
        }
    }
}
