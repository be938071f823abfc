/*
 * Builds a two-way reference graph among members of registered classes and answers which members
 * use, or are used by, a given member. processClass registers a class first and then visits every
 * reference made by each of its members. A reference whose target member belongs to an already
 * registered class is stored in both maps. References into classes registered later are dropped,
 * so the order of processClass calls matters. getClients and getServers read those maps,
 * optionally following them transitively, and clear resets all three collections.
 */
using System;

namespace com.elrevia.refactoring.plugins.util.sci
{
	
	
	using SciMember = Elrevia.SCI.SciMember;
	using SciElement = Elrevia.SCI.SciElement;
	using SciClass = Elrevia.SCI.SciClass;
	using SciReference = Elrevia.SCI.SciReference;
	using SciReferenceVisitor = Elrevia.SCI.SciReferenceVisitor;
	
	using BaseSet = com.elrevia.refactoring.plugins.util.sci.collections.BaseSet;
	
	public class CrossRef
	{
		public virtual BaseSet getClients(SciMember server, bool deep)
		{
			return gather(server, serversToClients, deep);
		}
        
		public virtual BaseSet getServers(SciMember client, bool deep)
		{
			return gather(client, clientsToServers, deep);
		}
		
        
		/// <summary>
		/// Copies the direct set so callers never hold the map's own set, and returns BaseSet.EMPTY
		/// when the member has no entry; with deep the copy grows into the transitive closure.
		/// </summary>
		private static BaseSet gather(SciMember member, System.Collections.IDictionary map, bool deep)
		{
			BaseSet memberSet = (BaseSet) map[member];
			if (memberSet == null)
			{
				return BaseSet.EMPTY;
			}
			BaseSet mset = new BaseSet();
			
			foreach (SciMember m in memberSet.elements())
			{
				mset.add(m);
			}
			
			if (deep)
			{
				gather(mset, memberSet, map);
			}
			return mset;
		}
        
		/// <summary>
		/// Recurses only on members newly added to bucket, which ends cycles. Example with A→B and
		/// B→A, starting from A: bucket {B}, then B adds A, then A's B is already present, giving
		/// {A, B}, including the start member itself.
		/// </summary>
		private static void  gather(BaseSet bucket, BaseSet lastSet, System.Collections.IDictionary map)
		{
			foreach (SciMember member in lastSet.elements())
			{
				BaseSet memberSet = (BaseSet) map[member];
				if (memberSet != null)
				{
					BaseSet mb = new BaseSet();
					foreach (SciMember m in memberSet.elements())
					{
						if (!bucket.contains(m))
						{
							mb.add(m);
							bucket.add(m);
						}
					}
					if (!mb.Empty)
					{
						gather(bucket, mb, map);
					}
				}
			}
		}
		
		public virtual void  clear()
		{
			clientsToServers.Clear();
			serversToClients.Clear();
			classes.clear();
		}
		
		public virtual void  processClass(SciClass cls)
		{
			classes.add(cls);
			
			foreach (SciMember m in cls.Members)
				processClient(m);
		}
		
		virtual protected internal void  processClient(SciMember member)
		{
			// The visitor keeps member so every visited reference is recorded with it as the
			// client.
			member.VisitReferences(new SciReferenceVisitor(new AnonymousClassSciReferenceVisitor(member, this).visitReference));
		}
		
		class AnonymousClassSciReferenceVisitor
		{
			public AnonymousClassSciReferenceVisitor(SciMember member, CrossRef enclosingInstance)
			{
				this.member = member;
				this.enclosingInstance = enclosingInstance;
			}
			private SciMember member;
			private CrossRef enclosingInstance;
			public void  visitReference(SciReference refer)
			{
				SciElement referenced = refer.ReferencedElement;
				// Targets that are not members, or do not resolve, are skipped.
				if (referenced != null && referenced is SciMember)
					enclosingInstance.processMemRef(member, refer, (SciMember) referenced);
			}
		}
		virtual protected internal void  processMemRef(SciMember client, SciReference refer, SciMember server)
		{
			// Only servers in classes registered so far are linked.
			if (classes.contains(server.ContainingClass))
			{
				addRef(client, server);
			}
		}
        
		/// <summary>
		/// Creates and stores an empty set on first use, so addRef never sees null.
		/// </summary>
		private static BaseSet getMemberSet(System.Collections.IDictionary map, SciElement key)
		{
			BaseSet set = (BaseSet) map[key];
			if (set == null)
			{
				set = new BaseSet();
				map[key] = set;
			}
			return set;
		}
		
		private void  addRef(SciMember client, SciMember server)
		{
			BaseSet clientSet = getMemberSet(clientsToServers, client);
			clientSet.add(server);
			
			BaseSet serverSet = getMemberSet(serversToClients, server);
			serverSet.add(client);
		}
		
		public virtual void  dump()
		{
		}
		
		private void  dumpMap(System.Collections.IDictionary map, System.String title)
		{
		}
		
		/// <summary>
		/// Member to the set of members it references; addRef keeps this map the mirror of
		/// serversToClients.
		/// </summary>
		private System.Collections.IDictionary clientsToServers = new System.Collections.Hashtable();
		private System.Collections.IDictionary serversToClients = new System.Collections.Hashtable();
		private BaseSet classes = new BaseSet();
	}
}
