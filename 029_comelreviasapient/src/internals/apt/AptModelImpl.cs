/*
 * Acts as the root declaration for the whole project and delegates package and class lookups to a
 * source accessor. A static Instance property exposes the most recently constructed model. The
 * model also forwards methods to an optional loader so their known behaviour descriptions can be
 * attached. Visiting goes to the model hook and then descends into the packages.
 */
using System;

using AptKinds = com.elrevia.sapient.apt.AptKinds;
using AptAnalyzer = com.elrevia.sapient.apt.AptAnalyzer;
using AptAttribute = com.elrevia.sapient.apt.AptAttribute;
using AptClass = com.elrevia.sapient.apt.AptClass;
using AptDeclaration = com.elrevia.sapient.apt.AptDeclaration;
using AptModel = com.elrevia.sapient.apt.AptModel;
using AptPackage = com.elrevia.sapient.apt.AptPackage;
using AptVisitor = com.elrevia.sapient.apt.AptVisitor;
using KnownInfoLoader = com.elrevia.sapient.internals.dataflow.known.KnownInfoLoader;

namespace com.elrevia.sapient.internals.apt
{				
	public class AptModelImpl:AptDeclarationImpl, AptModel
	{
		/// <summary>
		/// Set by every constructor call, so building a second model replaces the first as
		/// Instance; it is null before any model is built and after disposal.
		/// </summary>
		private static AptModelImpl aptModelInstance;
		internal static AptModelImpl Instance
		{
			get { return aptModelInstance; }			
		}
		
        // Used by AptBuildSession to remove the instance
        static internal void DisposeModelInstance()
        {
            aptModelInstance = null;
        }

		override public System.String QualifiedName
		{
			get
			{
				return "<project>";
			}
			
		}
		public AptPackage[] Packages
		{
			get
			{
				return sourceAccessor.Packages;
			}
			
		}
		override public int Language
		{
			get
			{
				return - 1;
			}
			
		}

		private KnownInfoLoader knownProvider = null;
		public KnownInfoLoader KnownInfoProvider
		{
			set
			{
				this.knownProvider = value;
			}
			
		}
		public com.elrevia.sapient.apt.AptMethod KnownInfo
		{
			// Write-only hook: assigning a method asks the loader to load that method's
			// description, and nothing happens when no loader has been set.
			set
			{
				if (knownProvider != null)
					knownProvider.loadMethodDescription(value);
			}
			
		}
		private readonly AptSourceAccessor sourceAccessor;

		public AptSourceAccessor SourceAccessor
		{
			get
			{
				return sourceAccessor;
			}

		}

		public  override bool hasSources()
		{
			return false;
		}
		
		public AptPackage findPackage(System.String name)
		{
			return sourceAccessor.findPackage(name);
		}
		
		public AptClass findClass(System.String name)
		{
			return sourceAccessor.findClass(name);
		}
		
		public override void  visit(AptVisitor visitor)
		{
			visitor.visitModel(this);
		}
		
		public override void  analyze(AptAnalyzer analyzer)
		{
			analyzer.analyzeModel(this);
		}
		
		public override void  visitChildren(AptVisitor visitor)
		{
			visitor.visitDeclarations(Packages);
		}
		
		public AptModelImpl(AptSourceAccessor sourceAccessor):base(AptKinds.AptCompilationUnit, null, new AptAttribute[0], 0)
		{
			// Marks this node as the top scope in the declaration mask before the accessor is
			// stored.
			mask |= TOP_SCOPE;
			this.sourceAccessor = sourceAccessor;
            aptModelInstance = this;
		}
	}
}
