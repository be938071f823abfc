/*
 * Push-members-down dialog that differs from its base only by its help-topic key.
 */
namespace Elrevia.Together.Refactoring.Plugins.UI {
	public class PushDownDialog : UpDownDialog {
		protected override string HelpTopicKey {
			get {
				return "Help.Topic.PushMembersDownDialog";
			}
		}
	}
	
}
