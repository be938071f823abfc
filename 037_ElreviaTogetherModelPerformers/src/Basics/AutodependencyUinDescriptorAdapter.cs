/*
 * Describes a dependency link by a UIN string alone. It uses the metaclass "Dependency Link", the
 * design language, and a name taken from the resource for the design DependencyLink metaclass.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils.UniqueName;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;
using Elrevia.SCI;
namespace Elrevia.Together.ModelPerformers.Basics {
	public class AutodependencyUinDescriptorAdapter : UniqueNameDescriptorAdapter {
		private String myUin;

		internal AutodependencyUinDescriptorAdapter() : base("Dependency Link", GetLinkName()) {
			// The parameterless form derives its UIN by prefixing "autodependency#" to the UIN the
			// base descriptor produces.
			this.myUin = "autodependency#" + base.getUin();
		}

		internal AutodependencyUinDescriptorAdapter(String uin) : base("Dependency Link", GetLinkName()) {
			this.myUin = uin;
		}

		public override String getUin() {
			return myUin;
		}

		public override int GetHashCode()
		{
			return myUin.GetHashCode();
		}

		public override bool Equals(Object obj)
		{
			// Equality compares the hash codes of the two UIN strings, so descriptors built from
			// equal UINs are equal.
			return obj is AutodependencyUinDescriptorAdapter && GetHashCode() == obj.GetHashCode();
		}

		public override String getLanguage() {
			return "design";
		}

		public override String ToString() {
			return myUin;
		}

		public override String getElementKind() {
			return "entity";
		}

		private static String GetLinkName() {
			return ResManager.GetStringResource("MetaclassName", new Object[]{"rc:design:DependencyLink"});
		}
	}
}
