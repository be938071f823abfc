using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.ModelBasics.DesignPerformers;

namespace Elrevia.Together.ModelBasics.BasicPerformers
{
	/// <summary>
	/// Performer abstract implementation for copying links. Concrete performer should inherit this one and
	/// implement the non-abstract performer methods (non-inherited), and, if needed, the following methods:
	/// <see cref="GetTemplate"/>, <see cref="ResolveLinkParticipants"/>
	/// </summary>
	public abstract class BasicPasteLinkPerformer : BasicPasteElementPerformer
	{
		/// <summary>
		/// Checks if element could be copied (if user can paste a copy of a link at the destination).
		/// </summary>
		/// <param name="element">Element to be pasted.</param>
		/// <param name="template">Template element</param>
		/// <param name="container">Parent of the link</param>
		protected override bool CanCopy (Element element, Entity container, IClipboardBuffer buffer, Entity template)
		{
			// Copy and move use the same rule: the container must accept a child of the link's
			// registration class.
			return CanPasteLink (element, container, template);
		}

		/// <summary>
		/// Returns TRUE if element could be moved (if user can paste link at the destination location)
		/// </summary>
		protected override bool CanMove (Element element, Entity container, Entity template)
		{
			return CanPasteLink (element, container, template);
		}

		/// <summary>
		/// Performer that will be used as a template for new link.
		/// Could be overrode in the subcalss if necessary
		/// </summary>
		/// <param name="element">Element to be pasted</param>
		/// <param name="template">Template element</param>
		/// <returns>Entity that is used as a template for the new link, by default <paramref>template</paramref>
		/// is used.</returns> 
		protected virtual Entity GetTemplate (Element element, Entity template)
		{
			return template;
		}

		#region Private_Area

		private bool CanPasteLink (Element element, Entity container, Entity template)
		{
			bool rc = false;
			Entity entity = ModelSearchHelper.GetEntity (element);
			if ((entity != null) && LinkHelper.IsLink (entity))
			{
				int newSupplierId = -1, newClientId = -1;
				// container is dereferenced here, so a null container throws as soon as the
				// element is a link.
				int newParentId = container.getUniqueName ().getID ();
				string registrationClass = entity.getPropertyValue ("$registrationClass");
				// The inert buffer reports no copied elements, so the participants are resolved
				// without any clipboard mapping. This calls DMPerformerUtil directly, so an
				// override of ResolveLinkParticipants does not affect this check.
				DMPerformerUtil.ResolveLinkParticipants (entity, newParentId, ref newClientId, ref newSupplierId, ourDummyBufer);
				Entity tmpTemplate = GetTemplate (element, template);
				Entity newClient = ModelAccess.getInstance ().findElement (newClientId) as Entity;
				Entity newSupplier = ModelAccess.getInstance ().findElement (newSupplierId) as Entity;
				// The template may be replaced through ref here, so the check uses the template
				// built for the resolved client and supplier.
				TemplateHelper.CreateTemplateForLink (ref tmpTemplate, newClient, newSupplier);
				rc = container.canCreateChildEntity (registrationClass, tmpTemplate);
			}
			return rc;
		}

		/// <summary>
		/// An inert buffer: it ignores every add or set, reports zero counts, and returns -1 for
		/// every lookup.
		/// </summary>
		private class ClipboardBuffer : IClipboardBuffer
		{
			#region IClipboardBuffer Members

			public void addOutgoingLink (int id) { }

			public void addShortcut (int id) { }

			public int OutgoingLinkCount { get { return 0; } }

			public int getOutgoingLinkAt (int index) { return -1; }

			public int ShortcutCount { get { return 0; } }

			public int getShortcutAt (int index) { return -1; }

			public void setCreatedId (int oldId, int newId) { }

			public int getCreatedId (int oldId) { return -1; }

			public int getOriginId (int newId) { return -1; }
			#endregion
		}

		#endregion Private_Area

		/// <summary>
		/// Resolves new supplier and client IDs for the link copy, by default the default behavior
		/// is implemented: if the old client and(or) supplier are in the copied set (in the buffer)
		/// its copies will be used, otherwise the same participants will be used as the original link has
		/// </summary>
		/// <param name="oldChild"> link which is to be copied</param>
		/// <param name="newParentId">UIN of the parent container where the copy is going to be</param>
		/// <param name="newClientId">UIN of the client</param>
		/// <param name="newSupplierId">UIN of the supplier</param>
		/// <param name="buffer">Clipboard buffer</param>
		protected virtual void ResolveLinkParticipants (Entity oldChild, int newParentId, ref int newClientId, ref int newSupplierId, IClipboardBuffer buffer)
		{
			DMPerformerUtil.ResolveLinkParticipants (oldChild, newParentId, ref newClientId, ref newSupplierId, buffer);
		}

		/// <summary>
		/// A single shared instance is safe to share because it keeps no state.
		/// </summary>
		private static IClipboardBuffer ourDummyBufer = new ClipboardBuffer ();
	}
}
