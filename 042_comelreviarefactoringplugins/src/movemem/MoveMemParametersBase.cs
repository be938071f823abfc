using System.Collections.Generic;
using Elrevia.SCI;
using com.elrevia.refactoring.service;

namespace com.elrevia.refactoring.plugins.movemem
{
	/// <summary>
	/// The members a move takes, in order: those the user chose and those they depend on; and
	/// which member needs which.
	/// </summary>
	public abstract class MoveMemParametersBase : RefactoringParameters
	{
		private List<MSInfo> infos = new List<MSInfo>();
		protected Dictionary<string, List<string>> dependencies = new Dictionary<string, List<string>>();

		public virtual int MembersCount => infos.Count;

		public virtual MSInfo getMemberInfo(int index)
		{
			return infos[index];
		}

		public virtual MSInfo getMemberInfo(SciMember member)
		{
			return infos.Find(info => info.Signature == member.Signature);
		}

		public virtual MSInfo addMember(SciMember member, bool selected)
		{
			MSInfo info = new MSInfo(member, selected);
			infos.Add(info);
			return info;
		}

		/// <summary>
		/// member needs dependent: moving member takes dependent along.
		/// </summary>
		public virtual void addDependency(SciMember member, SciMember dependent)
		{
			List<string> list;
			if (!dependencies.TryGetValue(member.Signature, out list))
				dependencies[member.Signature] = list = new List<string>();
			if (!list.Contains(dependent.Signature))
				list.Add(dependent.Signature);
		}

		/// <summary>
		/// The chosen members first, then the dependencies, each group in its order.
		/// </summary>
		public virtual void sortSelectedMemberInfos()
		{
			List<MSInfo> sorted = infos.FindAll(info => info.Selected);
			sorted.AddRange(infos.FindAll(info => !info.Selected));
			infos = sorted;
		}

		/// <summary>
		/// True when a selected member needs the member of this signature.
		/// </summary>
		public virtual bool shouldBeSelected(string signature)
		{
			for (int i = 0; i < MembersCount; i++)
			{
				MSInfo info = getMemberInfo(i);
				List<string> needed;
				if (info.Selected && dependencies.TryGetValue(info.Signature, out needed) && needed.Contains(signature))
					return true;
			}
			return false;
		}

		public virtual bool hasSelectedMembers()
		{
			return infos.Exists(info => info.Selected);
		}
	}
}
