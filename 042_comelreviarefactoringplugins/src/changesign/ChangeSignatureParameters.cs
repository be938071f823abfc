using System.Collections.Generic;
using Elrevia.SCI;
using com.elrevia.refactoring.service;

namespace com.elrevia.refactoring.plugins.changesign
{
	/// <summary>
	/// What Change Parameters works on: the method, and its parameter list as the user edits it
	/// (the old parameters, renamed, retyped, moved or deleted, and new ones with the value the
	/// calls pass); whether the methods it overrides change too.
	/// </summary>
	public class ChangeSignatureParameters : RefactoringParameters
	{
		private SciMethod operation;
		private ParamInfoSet infos;
		private bool canRefactorAncestors;
		private bool refactorAncestors;
		private ChangeSignatureWorker worker;

		public ChangeSignatureParameters(SciMethod operation)
		{
			this.operation = operation;
			infos = new ParamInfoSet(operation);
		}

		public override SciProject Project
		{
			get { return operation.Project; }
		}

		public SciMethod Operation
		{
			get { return operation; }
		}

		public ParamInfoSet ParametersInfos
		{
			get { return infos; }
		}

		public bool CanRefactorAncestors
		{
			get { return canRefactorAncestors; }
			set { canRefactorAncestors = value; }
		}

		public bool RefactorAncestors
		{
			get { return refactorAncestors; }
			set { refactorAncestors = value; }
		}

		public ChangeSignatureWorker Worker
		{
			get { return worker; }
		}

		internal void setWorker(ChangeSignatureWorker worker)
		{
			this.worker = worker;
		}

		/// <summary>
		/// The parameter list in its new order; OldParameterDeleted and NewParameterInserted tell
		/// whether the count changes.
		/// </summary>
		public class ParamInfoSet
		{
			private List<ParamInfo> infos = new List<ParamInfo>();
			private int oldCount;

			internal ParamInfoSet(SciMethod operation)
			{
				int order = 0;
				foreach (SciParameter parameter in operation.ParameterList.Parameters)
					infos.Add(new OldParamInfo(parameter, order++));
				oldCount = order;
			}

			public int size()
			{
				return infos.Count;
			}

			public ParamInfo this[int index]
			{
				get { return infos[index]; }
			}

			public bool OldParameterDeleted
			{
				get { return infos.FindAll(delegate(ParamInfo pi) { return pi.OldOrder >= 0; }).Count < oldCount; }
			}

			public bool NewParameterInserted
			{
				get { return infos.Exists(delegate(ParamInfo pi) { return pi.OldOrder < 0; }); }
			}

			/// <summary>
			/// A new parameter at index; calls pass defaultValue for it.
			/// </summary>
			public NewParamInfo insert(int index, string type, string name, string defaultValue)
			{
				NewParamInfo info = new NewParamInfo(type, name, defaultValue);
				infos.Insert(index, info);
				return info;
			}

			public void remove(int index)
			{
				infos.RemoveAt(index);
			}

			/// <summary>
			/// The parameter at index goes one place up (toward the start) or down.
			/// </summary>
			public void move(int index, bool up)
			{
				int other = up ? index - 1 : index + 1;
				ParamInfo info = infos[index];
				infos[index] = infos[other];
				infos[other] = info;
			}
		}

		public abstract class ParamInfo
		{
			protected string type;
			protected string name;
			private bool used;

			/// <summary>
			/// The parameter's place in the old list; -1 for a new one.
			/// </summary>
			public abstract int OldOrder { get; }

			public abstract SciParameter Parameter { get; }

			public abstract bool NameChanged { get; }

			public string Name
			{
				get { return name; }
				set { name = value; }
			}

			public string Type
			{
				get { return type; }
				set { type = value; }
			}

			/// <summary>
			/// The parameter's passing modifiers as the signature text spells them ("ref" for a
			/// by-reference parameter), empty for a value parameter.
			/// </summary>
			public virtual string CanonicalModifiers
			{
				get { return ""; }
			}

			/// <summary>
			/// Whether the method's body reads the parameter (an old one the worker found used).
			/// </summary>
			public bool Used
			{
				get { return used; }
			}

			internal void setUsed(bool used)
			{
				this.used = used;
			}
		}

		public class OldParamInfo : ParamInfo
		{
			private SciParameter parameter;
			private int oldOrder;

			internal OldParamInfo(SciParameter parameter, int oldOrder)
			{
				this.parameter = parameter;
				this.oldOrder = oldOrder;
				name = parameter.Name;
				type = parameter.Type == null ? "" : parameter.Type.GetText().Trim();
			}

			public override int OldOrder
			{
				get { return oldOrder; }
			}

			public override SciParameter Parameter
			{
				get { return parameter; }
			}

			public override bool NameChanged
			{
				get { return !parameter.Name.Equals(name); }
			}

			public override string CanonicalModifiers
			{
				get
				{
					SciProperties props = parameter.SciProperties;
					foreach (SciProperty p in new SciProperty[] { SciProperty.Parameter_ByRef, SciProperty.Parameter_InOut, SciProperty.Parameter_Out })
					{
						if (props.Readable(p) && props[p])
							return p == SciProperty.Parameter_Out ? "out" : "ref";
					}
					return "";
				}
			}
		}

		public class NewParamInfo : ParamInfo
		{
			private string defaultValue;

			internal NewParamInfo(string type, string name, string defaultValue)
			{
				this.type = type;
				this.name = name;
				this.defaultValue = defaultValue;
			}

			public override int OldOrder
			{
				get { return -1; }
			}

			public override SciParameter Parameter
			{
				get { return null; }
			}

			public override bool NameChanged
			{
				get { return false; }
			}

			/// <summary>
			/// The value the calls pass for the new parameter.
			/// </summary>
			public string DefaultValue
			{
				get { return defaultValue; }
				set { defaultValue = value; }
			}
		}
	}
}
