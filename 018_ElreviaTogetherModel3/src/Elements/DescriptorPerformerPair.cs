/*
 * Holds a unique-name descriptor together with a performer as two read-only fields.
 * UinDescriptorTable keeps lists of these pairs per UIN, and toDescriptorArray maps a pair array
 * back to its descriptors, index for index.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.Performers;

namespace Elrevia.Together.Model3.Elements {
  internal class DescriptorPerformerPair {
    public readonly UniqueNameDescriptor Descriptor;
    public readonly IPerformer Performer;

    public DescriptorPerformerPair(UniqueNameDescriptor descriptor, IPerformer performer) {
      this.Descriptor = descriptor;
      this.Performer = performer;
    }

    public static UniqueNameDescriptor[] toDescriptorArray(DescriptorPerformerPair[] uppairs) {
      UniqueNameDescriptor[] ndescriptors = new UniqueNameDescriptor[uppairs.Length];
      for (int i = 0; i < ndescriptors.Length; i++) {
        ndescriptors[i] = uppairs[i].Descriptor;
      }
      return ndescriptors;
    }
  }
}
