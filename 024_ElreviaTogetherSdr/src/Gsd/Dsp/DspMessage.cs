/*
 * Represents one message send as an event in the diagram event tree, and its receiver is the event
 * context's variable. Callers set the text and flags, such as parameters, send time, creation,
 * destruction and base call. Other values come from the tree: whether the call targets the
 * parent's own object, whether the routine recurs among enclosing messages, and a call depth one
 * deeper than the parent's. Path strings made of a routine identity plus a target name give a
 * comparable signature of a call and the messages it makes.
 */
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.Sdr.Utils;

namespace Elrevia.Together.Sdr.Gsd.Dsp
{
	internal abstract class DspMessage : DspEvent
	{
		/// <summary>
		/// Chooses how GetPath names the target: either the target's own name, or the name of the
		/// static context of the class that owns the routine.
		/// </summary>
		internal enum PathMode
		{
			
			TargetName,
			
			TargetClassName
		}
		private string myParameters;
		private string mySendTime;
		private ClassContext myReturnVariable;
		private string myImprefix;
		private bool myCreation;
		private bool myDestruction;
		private bool myBaseCall;
		
		internal abstract SciRoutine Routine
		{
			get;
		}
		
		internal abstract string getRoutineName();
		
		internal DspMessage(DspEvent parentEvent, DspEventContext operationContext) : base(parentEvent, operationContext)
		{
		}
		
		internal override object accept(DspEventVisitor visitor, object o)
		{
			return visitor.visitMessage(this, o);
		}
		
		internal override ClassContext TargetContext
		{
			
			get
			{
				return Context.VariableContext;
			}
		}
		
		internal override SdaEventType SdaEventType
		{
			
			get
			{
				return SdaEventType.SEND_MESSAGE;
			}
		}
		
		internal bool ToSelf
		{
			
			get
			{
				return TargetContext == ParentEvent.TargetContext;
			}
		}
		
		/// <summary>
		/// Recurses through direct message children only. A child that is not a message, such as a
		/// loop body, is skipped without looking at the messages inside it.
		/// </summary>
		internal bool ToSelfWithChildren()
		{
			if(!ToSelf)
			{
				return false;
			}
			foreach(DspEvent evt in ChildEvents)
			{
				if(evt is DspMessage message)
				{
					if(!message.ToSelfWithChildren())
					{
						return false;
					}
				}
			}
			return true;
		}
		
		internal bool ToStatic
		{
			
			get
			{
				return TargetContext.IsStatic;
			}
		}
		
		internal virtual bool ToProperty
		{
			
			get
			{
				return false;
			}
		}
		
		internal bool BaseCall
		{
			
			get
			{
				return myBaseCall;
			}
			set
			{
				myBaseCall = value;
			}
		}
		
		internal string Parameters
		{
			
			get
			{
				return myParameters;
			}
			set
			{
				myParameters = value;
			}
		}
		
		internal virtual string VariableName
		{
			
			get
			{
				return null;
			}
		}
		
		/// <summary>
		/// Computed once and then cached. A null result is not kept, so it is computed again on the
		/// next read.
		/// </summary>
		internal ClassContext ReturnVariable
		{
			
			get
			{
				if(myReturnVariable == null)
				{
					myReturnVariable = getReturnVariable();
				}
				return myReturnVariable;
			}
		}
		
		/// <summary>
		/// For a creation, the new object is the target itself. Otherwise the result is the local
		/// variable named by the language's result-variable name.
		/// </summary>
		protected virtual ClassContext getReturnVariable()
		{
			if(IsCreation)
			{
				return TargetContext;
			}
			return Context.getLocalVariable(SciUtil.GetResultVariableName(Language));
		}
		
		internal string SendTime
		{
			
			get
			{
				return mySendTime;
			}
			set
			{
				mySendTime = value;
			}
		}
		
		internal virtual string GenericArgs
		{
			
			get
			{
				return null;
			}
		}
		
		internal bool IsCreation
		{
			
			get
			{
				return myCreation;
			}
			set
			{
				myCreation = value;
			}
		}
		
		internal bool IsDestruction
		{
			
			get
			{
				return myDestruction;
			}
			set
			{
				myDestruction = value;
			}
		}
		
		internal string Imprefix
		{
			
			get
			{
				return myImprefix;
			}
			set
			{
				myImprefix = value;
			}
		}
		
		/// <summary>
		/// Each message adds one level beyond its parent's depth.
		/// </summary>
		protected override void setCallStackDepth(int parentCallStackDepth)
		{
			base.setCallStackDepth(parentCallStackDepth + 1);
		}
		
		internal bool IsRecursiveInvocation
		{
			
			get
			{
				// Walks outward through the enclosing messages and compares routines by reference.
				for(DspMessage message = ParentMessage; message != null;  message = message.ParentMessage)
				{
					if(message.Routine == Routine)
					{
						return true;
					}
				}
				return false;
			}
		}
		
		internal string GetPath(PathMode pathMode)
		{
			var sb = new System.Text.StringBuilder();
			// Uses the routine's hash code when the routine is known, and otherwise uses its name.
			if(Routine != null)
			{
				sb.Append(Routine.GetHashCode());
			}
			else
			{
				sb.Append(getRoutineName());
			}
			sb.Append("#");
			switch(pathMode)
			{
				
				case PathMode.TargetName:
				{
					sb.Append(TargetContext.Name);
					break;
				}
				
				case PathMode.TargetClassName:
				{
					string targetName = null;
					// For a member routine, the target name comes from the class that owns it,
					// found by climbing out of enclosing code blocks.
					if(Routine is SciMember member)
					{
						var ownerClass = getContainingClass(member);
						var ownerCtx = ClassContextFactory.Instance.GetStaticContext(ownerClass);
						targetName = ownerCtx.Name;
					}
					else
					{
						targetName = TargetContext.StaticContext.Name;
					}
					sb.Append(targetName);
					break;
				}
			}
			return sb.ToString();
		}
		
		private SciClass getContainingClass(SciMember member)
		{
			SciClass ownerClass = null;
			// Climbs from a member that has no containing class to the member that owns its code
			// block. It stops when a class is found or when the scope is not a code block, so the
			// result can be null.
			do
			{
				ownerClass = member.ContainingClass;
				if(ownerClass == null)
				{
					SciScope scope = member.ContainingScope;
					if(scope is SciCodeBlock block)
					{
						member = block.Owner as SciMember;
					}
					else
					{
						member = null;
					}
				}
			}
			while(ownerClass == null && member != null);
			return ownerClass;
		}
		
		internal string GetPathWithChildren(PathMode pathMode)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(GetPath(pathMode));
			AppendChildrenPathes(this, pathMode, sb);
			return sb.ToString();
		}
		
		/// <summary>
		/// Adds #path for each message child. Non-message children are descended into, so messages
		/// nested inside them are flattened in order. A message child's own children are not added.
		/// Creation messages always use the class name.
		/// </summary>
		private void AppendChildrenPathes(DspEvent evt, PathMode pathMode, System.Text.StringBuilder sb)
		{
			foreach(DspEvent child in evt.ChildEvents)
			{
				if(child is DspMessage message)
				{
					PathMode pm = message.IsCreation?PathMode.TargetClassName:pathMode;
					sb.Append("#").Append(((DspMessage)child).GetPath(pm));
				}
				else
				{
					AppendChildrenPathes(child, pathMode, sb);
				}
			}
		}
		
		public override string ToString()
		{
			return "Message " + getRoutineName() + " to " + TargetContext;
		}
		
		/// <summary>
		/// Taken from the routine, or from the enclosing message when the routine is unknown.
		/// </summary>
		protected string Language
		{
			
			get
			{
				if(Routine != null)
				{
					return Routine.Language;
				}
				return ParentMessage.Language;
			}
		}
	}
}
