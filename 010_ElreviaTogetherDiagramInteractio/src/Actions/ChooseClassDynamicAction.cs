/*
 * Builds a context submenu of candidate classes for the selected diagram subject, with one entry
 * per class, so the user can choose which class the subject instantiates. Actions finds the
 * subject's parent package and gathers qualifying children of that package, then qualifying
 * elements referenced on the current diagram, one metaclass at a time, and returns at most 20
 * entries. Each candidate must pass CheckClass and is sorted by its menu caption through
 * ElementComparer. CreateAction then wraps it in a ChooseMenuAction, which makes the change when
 * the entry is chosen. The myProcessedClasses list is shared by the two collecting passes within
 * one Actions call.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using Elrevia.Together.Diagram.Basics;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.DiagramClass;
using Elrevia.Together.DiagramClass.Actions;
using Elrevia.Together.DiagramClass.Util;
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.InternalAPI;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.ModelView;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;

namespace Elrevia.Together.DiagramInteraction.Actions
{
    /// <summary>
    /// Works as a container item: Apply returns false and changes nothing, and the menu entries
    /// come from Actions through IDynamicAction.
    /// </summary>
    public class ChooseClassDynamicAction : BaseDiagramAction, IDynamicAction
    {
        /// <summary>
        /// Running number for generated actions; it is never reset, so each action this instance
        /// creates gets a new number, across calls to Actions.
        /// </summary>
        private int myCounter;
        /// <summary>
        /// Cap on returned entries; any beyond it are dropped from the end of the collected list.
        /// </summary>
        private int myMaxActionCount = 20;

        /// <summary>
        /// Classes already turned into entries from the parent package during the current Actions
        /// call; the diagram pass uses it to avoid listing them again.
        /// </summary>
        private ArrayList myProcessedClasses = new ArrayList();

        public ChooseClassDynamicAction
            (AbstractAction.ActionInitializer initializer)
            : base(initializer)
        {
        }

        public override bool CanApply(IActionContext context)
        {
            return context.Subject != null;
        }

        public override bool Apply(IActionContext context)
        {
            return false;
        }

        public IAction[] Actions(IActionContext context)
        {
            ArrayList actions = new ArrayList();
            Entity subject = GetRealSubject(context);
            if (subject != null)
            {
                // Without a parent package nothing is collected and an empty array is returned.
                Entity parent = GetParentPackage(subject);
                if (parent != null)
                {
                    // The subject's current $Instantiates value, which CheckClass uses to leave
                    // out the class the subject already instantiates.
                    String instantiates = subject.getPropertyValue("$Instantiates");

                    // Must come before both collecting passes, or classes recorded by an earlier
                    // call would hide diagram references in this one.
                    myProcessedClasses.Clear();

                    // The call order sets the menu order: package classes grouped by metaclass
                    // (module, class, interface, struct, design class, design interface), each
                    // group sorted by caption, then diagram-only elements in the same metaclass
                    // order.
                    actions.AddRange
                        (CollectClassesFromPackage(parent, instantiates, 
                                                       "mt:Module", 
                                                       context));
                    actions.AddRange
                        (CollectClassesFromPackage(parent, instantiates, 
                                                       "mt:Class", 
                                                       context));
                    actions.AddRange
                        (CollectClassesFromPackage(parent, instantiates, 
                                                       "mt:Interface", 
                                                       context));
                    actions.AddRange
                        (CollectClassesFromPackage(parent, instantiates, 
                                                       "mt:Struct", 
                                                       context));
				    actions.AddRange
					    (CollectClassesFromPackage(parent, instantiates, 
												    "mt:design:Class",
												    context));
				    actions.AddRange
					    (CollectClassesFromPackage(parent, instantiates, 
												    "mt:design:Interface",
												    context));

                    ReferenceCollection diagram = context.Diagram;
                    if (diagram != null)
                    {
                        actions.AddRange
                            (CollectShortcutsFromDiagram(diagram, instantiates, 
                                                             "mt:Module", 
                                                             context));
                        actions.AddRange
                            (CollectShortcutsFromDiagram(diagram, instantiates,
                                                             "mt:Class",
                                                             context));
                        actions.AddRange
                            (CollectShortcutsFromDiagram(diagram, instantiates,
                                                             "mt:Interface",
                                                             context));
                        actions.AddRange
                            (CollectShortcutsFromDiagram(diagram, instantiates,
                                                             "mt:Struct",
                                                             context));
				        actions.AddRange
					        (CollectShortcutsFromDiagram(diagram, instantiates,
														    "mt:design:Class",
														    context));
				        actions.AddRange
					        (CollectShortcutsFromDiagram(diagram, instantiates,
														    "mt:design:Interface",
														    context));
                    }
                }
            }

            // Example: 26 collected entries give len 20, and the last six, which belong to the
            // diagram pass or to later metaclasses, are dropped; 7 entries give len 7.
            int len = (myMaxActionCount > actions.Count) ? 
                            actions.Count : myMaxActionCount;
            IAction[] res = new IAction[len];
            actions.CopyTo(0, res, 0, len);

            return res;
        }

        /**
         * Create one dynamic action 
         */
        private IAction CreateAction(Entity clazz, IActionContext context, bool shortcut)
        {
            String actionCode = "$diagram.class.object_choose_class_dynamic";

            // The descriptor gets the number from before the increment, while the initializer id
            // below reads myCounter after it.
            int counter = myCounter++;

            ActionUIDescriptor actionUIDescr = 
                    new ActionUIDescriptor(actionCode, counter);

            actionUIDescr.SetUIResourceText
                    (ActionUIResource.ACTION_NAME, 
                    GetMenuCaption(context, clazz), null);
            actionUIDescr.SetUIResourceImage
                    (ActionUIResource.ACTION_MENU_IMAGE, 
                    GetMenuImage(clazz, shortcut), null);
            // The description text is looked up by resource key through the caller's resource
            // provider, unlike the name and image set above, which are passed as values.
            actionUIDescr.SetUIResourceText
                    (ActionUIResource.ACTION_DESCRIPTION, 
                     "action_description_choose_class",
                     ResourcesAccess.ResManager.CallerResourceProvider());

            AbstractAction.ActionInitializer myInit = 
                new AbstractAction.ActionInitializer( 
                    "$diagram.interaction.choose_class_dynamic" + 
                        myCounter,
                    ActionKind.CONTEXT, actionUIDescr);

            // The entry is offered in both the dialog and the menu of analysis diagrams, and only
            // on diagrams of kind "Object".
            myInit.UseAreas.Add(ActionUseArea.ANALYSIS_DIAG_DIALOG);
            myInit.UseAreas.Add(ActionUseArea.ANALYSIS_DIAG_MENU);
            myInit.Diagrams.Add("Object");

            // Copies each metaclass from GetSubjectMetaclasses into the new action, so it applies
            // to the same kinds of subject.
            StringEnumerator subjectMetaclasses = GetSubjectMetaclasses();
            while (subjectMetaclasses.MoveNext())
            {
                myInit.Subjects.Add(subjectMetaclasses.Current);
            }
            // The chosen class travels with the action; ChooseMenuAction writes it to the subject
            // when the entry is applied.
            ChooseMenuAction action = new ChooseMenuAction(myInit, clazz);
			return action;
        }

        /**
        * Get Parent package
        */
        private Entity GetParentPackage(Entity subject)
        {
            Entity parentPackage = null;
		    parentPackage = ModelSearchHelper.FindParentPackage(subject);
            return parentPackage;
        }

        /// <summary>
        /// Orders candidates by their menu caption (short or qualified name) using string
        /// CompareTo. An object that is not an Entity has no caption and sorts before any captioned
        /// one, and two such objects compare equal.
        /// </summary>
        internal class ElementComparer : IComparer
	    {
		    private IActionContext myContext;
            private ChooseClassDynamicAction myAction;

		    public ElementComparer(IActionContext context, ChooseClassDynamicAction action)
		    {
			    myContext = context;
                myAction = action;
		    }

            public int Compare(Object op1, Object op2)
            {
                int returnValue = 0;
                Entity o1 = op1 as Entity;
                Entity o2 = op2 as Entity;
                String resultForFirst = null;
                String resultForSecond = null;
                if (o1 != null)
                {
                    resultForFirst = myAction.GetMenuCaption(myContext, o1);
                }
                if (o2 != null)
                {
                    resultForSecond = myAction.GetMenuCaption(myContext, o2);
                }
                // Example: captions "Alpha" and "Beta" give a negative result; a missing caption
                // against "Beta" gives -1, so the one without a caption comes first.
                if (resultForFirst != null && resultForSecond != null)
                {
                    returnValue = resultForFirst.CompareTo(resultForSecond);
                }
                else if (resultForFirst != null && resultForSecond == null)
                {
                    returnValue = 1;
                }
                else if (resultForSecond != null && resultForFirst == null)
                {
                    returnValue = -1;
                }
                else
                {
                    returnValue = 0;
                }
                return returnValue;
            }
        }

        /**
         * Collect class actions from given package
         */
        private ArrayList CollectClassesFromPackage(Entity parent, String instantiates, 
                                                String metaclass, IActionContext context)
        {
            ArrayList actions = new ArrayList();
            
            //Sorting elements
            ArrayList forSorting = new ArrayList();
            EntityEnumeration children = parent.childEntities();
            while (children.hasMoreElements())
            {
                Entity child = children.next();
                if (CheckClass(child, instantiates, metaclass, GetRealSubject(context)))
                {
                    forSorting.Add(child);
                }
            }
            // Sorting happens within one metaclass only; Actions joins the sorted groups in call
            // order.
            forSorting.Sort(new ElementComparer(context, this));
            //End sorting
            for (int i = 0; i < forSorting.Count; i++)
            {
                Entity child = forSorting[i] as Entity;
                actions.Add(CreateAction(child, context, false));
                // Recorded so that CollectShortcutsFromDiagram skips this class; the diagram pass
                // does not record its own entries.
                myProcessedClasses.Add(child);
            }
            return actions;
        }

        /**
         * Collect class actions from the elements referenced on the diagram
         */
        private ArrayList CollectShortcutsFromDiagram(ReferenceCollection diagram, String instantiates,
                                                     String metaclass, IActionContext context)
        {
            ArrayList actions = new ArrayList();
            //Sorting elements
            ArrayList forSorting = new ArrayList();
            // Each diagram reference is resolved to its entity, so a class from another package
            // that is placed on the diagram can still be offered.
            ReferenceEnumeration refs = diagram.references();
            while (refs.hasMoreElements())
            {
                Entity subject = refs.next().getEntity();
                if (CheckClass(subject, instantiates, metaclass, GetRealSubject(context)) &&
                    !(myProcessedClasses.Contains (subject)))
                {
                    forSorting.Add(subject);
                }
            }
            forSorting.Sort(new ElementComparer(context, this));
            //End sorting
            for (int i = 0; i < forSorting.Count; i++)
            {
                Entity subject = forSorting[i] as Entity;
                // Reference entries are also created with shortcut false, so they get the same
                // icons as package entries.
                actions.Add(CreateAction(subject, context, false));
            }
            return actions;
        }


        /// <summary>
        /// Accepts a candidate only if all of these hold: its metatype equals metaType exactly; it
        /// is not the class named by instantiates (a null instantiates admits every class);
        /// canSetPropertyValue allows $Instantiates on the subject; and ActionUtils.CanBeReferenced
        /// approves. A VetoException from these checks leaves the candidate rejected.
        /// </summary>
        private bool CheckClass(Element clazz, String instantiates, 
                                String metaType, Entity subject)
        {
            bool applicable = false;
            MetaInfo metaInfo = ModelAccess.getInstance().getMetaInfo(ModelSearchHelper.GetEntity(clazz));
            if (metaType != null && metaType.Equals (metaInfo.TheMetaType))
            {
                if (instantiates == null ||
                    !instantiates.Equals
                        (clazz.getPropertyValue("$qualified_name")))
                {
                    try
                    {
                        if (subject != null && subject.canSetPropertyValue			
                                ("$Instantiates", instantiates))
					    {
                            applicable = ActionUtils.CanBeReferenced(subject, clazz);
					    }
				    }
				    catch (VetoException){}
                }
            }
            return applicable;
        }

        /**
	     * Get caption for the given clazz.
	     * If clazz packege is the same as diagram parent package, then 
         * caption is class name, else full qualified class name.
	     *
	     * @param clazz
	     * @return class string for the given clazz
	     */
	    private String GetMenuCaption(IActionContext context, Entity clazz)
	    {
		    String result = clazz.getPropertyValue("$qualified_name");
		    ReferenceCollection root = context.Diagram;
		    if (clazz != null && root != null)
		    {
			    Entity parent = clazz.getParent();
			    Entity diagparent = root.getParent();
			    if (diagparent != null && parent != null && diagparent.getUniqueName().getID() == parent.getUniqueName().getID())
			    {
				    result = clazz.getPropertyValue("$name");
			    }
		    }
		    return result;
	    }

        /// <summary>
        /// Picks a bitmap resource name from the class's metatype and loads it from the assembly
        /// that holds ClassDiagramMenuItemImage. The two branches differ only for interfaces:
        /// tb_interface16 with shortcut, t_interface without. An unlisted metatype leaves the name
        /// empty.
        /// </summary>
        private Image GetMenuImage(Entity clazz, bool shortcut)
        {
		    String imagename = "";					
            MetaInfo metaInfo = MetaInfoUtils.GetMetaInfo(clazz);
            if (shortcut)
            {
                switch (metaInfo.TheMetaType)
                {
				    case "mt:Class":
				    case "mt:design:Class":	   imagename = "tb_class16"; break;
				    case "mt:Interface":
				    case "mt:design:Interface":  imagename = "tb_interface16"; break;
				    case "mt:Struct":   imagename = "t_structure"; break;
				    case "mt:Module":   imagename = "tb_module16"; break;

                    default:
                        break;
                }
            }
            else
            {
                switch (metaInfo.TheMetaType)
                {
				    case "mt:Class":
				    case "mt:design:Class":   imagename = "tb_class16"; break;
				    case "mt:Interface":
				    case "mt:design:Interface":  imagename = "t_interface"; break;
				    case "mt:Struct":   imagename = "t_structure"; break;
				    case "mt:Module":   imagename = "tb_module16"; break;
                    default:
                        break;
                }
            }
            return ResourcesAccess.ResManager.AssemblyResourceProvider
				(typeof(Elrevia.Together.DiagramClass.Actions.ClassDiagramMenuItemImage).Assembly).
				GetBitmap(imagename);
        }
    }
}
