/*
 * Declares lookup of registry items by int id or UIN string, creation of a child item placed
 * relative to an anchor, and rehashing.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.Model3.Uniquename
{
	internal interface IUINRegistry
	{
		IUINRegistryItem Find(int Id);
		IUINRegistryItem Find(String uin);
		String getUin(int id);
		IUINRegistryItem Create(IUINRegistryItem parent, UniqueNameDescriptor[] descriptors,
			Element objModelElement, IUINRegistryItem anchor, bool before);
		void Rehash(IUINRegistryItem item);
	}
}
