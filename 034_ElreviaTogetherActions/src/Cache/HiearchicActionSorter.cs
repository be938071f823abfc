/*
 * Turns a flat list of actions into a tree that mirrors their action groups, with each level
 * ordered by priority. Sort asks every action for its UI descriptor in the given context, then
 * builds or reuses a GroupNode for that action's group and for each of its ancestor groups. It
 * files the action under its group and returns the top-level children of an unnamed root.
 * PlainSort walks that tree depth-first and returns only the actions, so groups affect order but
 * do not appear in the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.InternalAPI.Diagnostics;
namespace Elrevia.Together.Actions.Cache
{
	internal class HiearchicActionSorter
	{
      /// <summary>
      /// Example: group A with priority 1 holds action x (priority 5) and action y (priority 2),
      /// and a top-level action z has priority 3. The root's children are then A and z, and the
      /// result is y, x, z.
      /// </summary>
      public static List<IAction> PlainSort(List<IAction> actions, IActionContext context)
      {
         List<IAction> result = new List<IAction>();
         processNodes( Sort(actions, context), result );
         return result;
      }

      /// <summary>
      /// Recursive: a group node adds nothing itself, only its children, in ascending priority
      /// order.
      /// </summary>
      private static void processNodes(ICollection nodes, List<IAction> actions)
      {
         foreach (Node node in nodes)
         {
            if (node is ActionNode)
            {
               actions.Add(((ActionNode)node).Action);
            } else if (node is GroupNode)
            {
               processNodes(((GroupNode)node).Children, actions);
            }
         }
      }

		public static ICollection Sort(List<IAction> actions, IActionContext context) 
		{
			GroupNode rootNode = new GroupNode();

			//An Hashtable that will be used to match groups ID with corresponding GroupNode object
			System.Collections.Hashtable groupNodes = new Hashtable();	

			foreach (IAction action in actions) 
			{
				//Get the UIdescriptor of the current action in the current context
				IActionUIDescriptor descriptor = action.GetUIDescriptor(context);

				//Look for the parent group of the current action if doesn't exit create it
				GroupNode parentGroupNode = getGroupNode(descriptor.ActionGroup, groupNodes, rootNode);
				
				//Add the current action to its parent group
				parentGroupNode.AddChild( new ActionNode(action, descriptor.Priority) );
			}
			return rootNode.Children;
		}

		/// <summary>
		/// Groups are matched by Name only, so two group objects with the same name share one node.
		/// A missing group's parent chain is resolved recursively before the group is attached, and
		/// the group is recorded in the map only after that. A group with no parent goes directly
		/// under root. The group argument must not be null, since its Name is read first.
		/// </summary>
		private static GroupNode getGroupNode(IActionGroup group, Hashtable map, GroupNode root)
		{
			GroupNode node = map[group.Name] as GroupNode;
			
			if (node == null)
			{
				//Create the node since it doesn't exits yet 
				node = new GroupNode(group);

				//Find the parent group
				IActionGroup parent = group.ParentGroup;

				if (parent == null) 
				{
					//If this group has no parent then attach it to the root group
					root.AddChild(node);
				} 
				else 
				{
					GroupNode gParent = getGroupNode(parent, map, root);
					gParent.AddChild(node);
				}
				map[group.Name] = node;
			}
			return node;
		}

		public abstract class Node
		{
			public Node(string id, int priority)
			{
				myId = id;
				myPriority = priority;
			}

			public string ID
			{
				get { return myId;}
			}

			public int Priority
			{
				get {return myPriority;}
			}

			private string myId;
			private int myPriority;
		}

		public class ActionNode : Node
		{
			public ActionNode(IAction action, int priority) : base(action.Id, priority)
			{
				myAction = action;
			}

			public IAction Action
			{
				get {return myAction;}
			}

			public override string ToString()
			{
				return String.Format("[Action:{0},Priority:{1}]",myAction.Id, Priority);
			}
			private IAction myAction;
		}

		public class GroupNode: Node
		{
			public GroupNode(IActionGroup group) : base(group.Name, group.Priority)
			{
				myGroup = group;
			}

			/// <summary>
			/// Root node: it has no group, a null ID and priority 0, and ToString prints
			/// &lt;null&gt; for it.
			/// </summary>
			internal GroupNode() : base(null, 0)
			{}

			/// <summary>
			/// Children are keyed by priority in a SortedList, which rejects duplicate keys, so a
			/// clash is traced and the key is moved up by one. Example: adding priorities 10, 10,
			/// 11 stores them under 10, 11 and 12.
			/// </summary>
			internal void AddChild(Node node)
			{
				int priority = node.Priority;
				while(myChildren.ContainsKey(priority)) {
					DebugMonitor.Trace(this, "ACTION_ERROR", 
						String.Format("Node {0} has the same priority as node {1}, trying to increment priority ", node.ToString(), myChildren[priority].ToString() ));
					priority++;
				}
				myChildren.Add(priority, node);
			}

			public ICollection Children
			{
				get {return myChildren.Values;}
			}

			public IActionGroup Group
			{
				get {return myGroup;}
			}

			public override string ToString()
			{
				return String.Format("[Group:{0},Priority:{1}]", 
					myGroup == null?"<null>" : myGroup.Name,
					myGroup == null?"<null>" : myGroup.Priority.ToString());
			}
			private IActionGroup myGroup;

			private SortedList myChildren = new SortedList();
		}
	}
}
