/*
 * Provides two menu entries that jump to the definition of a property's getter or setter. Both are
 * shown only for properties and share position 110. PropertyAccessorUtil scans the property's
 * accessors for the requested kind and maps the match through the project's Delphi language helper
 * to the member's definition. IsEnabled runs the same lookup, so the entry is disabled whenever
 * Invoke would find nothing to open.
 */
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Resources;
using ClassBrowser.impl.actions;
using Elrevia.Together.InternalAPI.IDEInterop;

namespace ClassBrowser.impl.actionsimpl {
	internal class CBGotoGetterDefinition: CBMenuAction {
		public CBGotoGetterDefinition()
				: base("image_menuitem_goto_getter_definition", "text_menuitem_goto_getter_definition", 110) {
		}
				
		public override void Invoke(SciElement context) {
			SciObject accessor = PropertyAccessorUtil.getAccessor(context as SciCompoundMember, SciElementKind.SCI_PROPERTY_GETTER);
				
			if (accessor != null) {
				IdeService.Instance.OpenSourceFile(accessor);
			}
		}
				
		public override bool IsEnabled(SciElement context) {
			return base.IsEnabled(context) && context.Kind == SciElementKind.SCI_PROPERTY && PropertyAccessorUtil.getAccessor(context as SciCompoundMember, SciElementKind.SCI_PROPERTY_GETTER) != null;
		}

		public override bool IsVisible(SciElement context) {
			return context != null && context.Kind == SciElementKind.SCI_PROPERTY;
		}

	}
//---------------------------------------------------------------------
	internal class CBGotoSetterDefinition: CBMenuAction {
		public CBGotoSetterDefinition()
				: base("image_menuitem_goto_setter_definition", "text_menuitem_goto_setter_definition", 110) {
		}
				
		public override void Invoke(SciElement context) {
			SciObject accessor = PropertyAccessorUtil.getAccessor(context as SciCompoundMember, SciElementKind.SCI_PROPERTY_SETTER);
				
			if (accessor != null) {
				IdeService.Instance.OpenSourceFile(accessor);
			}
		}
				
		public override bool IsEnabled(SciElement context) {
			return base.IsEnabled(context) && context.Kind == SciElementKind.SCI_PROPERTY && PropertyAccessorUtil.getAccessor(context as SciCompoundMember, SciElementKind.SCI_PROPERTY_SETTER) != null;
		}

		public override bool IsVisible(SciElement context) {
			return context != null && context.Kind == SciElementKind.SCI_PROPERTY;
		}
	}//---------------------------------------------------------------------
	internal sealed class PropertyAccessorUtil {
		private PropertyAccessorUtil() {
		}
				
		/// <summary>
		/// Returns null for a null compound, which includes a non-compound element cast with as. It
		/// also returns null when no accessor matches, when the helper is not a Delphi helper, or
		/// when the helper finds no member. Only the first accessor of the requested kind is
		/// considered, since the loop either returns or breaks on it.
		/// </summary>
		public static SciObject getAccessor(SciCompoundMember compound, SciElementKind kind) {
			if (compound != null) {
				foreach (SciAccessor accessor in compound.Accessors) {
					if (accessor.Kind != kind)
						continue;
					SciDelphiHelper helper = accessor.Project.GetLanguageHelper() as SciDelphiHelper;
					if (helper == null)
						break;
					SciMember member = helper.GetAccessorMember(accessor);
					return member != null ? member.Definition : null;
				}
			}
					
			return null;
		}
	}
}
