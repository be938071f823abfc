/*
 * Declares eight yes-or-no queries, each telling whether one search category or option is turned
 * on.
 */
namespace com.elrevia.refactoring.service.sfu
{
    public interface SfuParametersHelper
    {
        bool IsUsagesEnabled();
        bool IsMembersEnabled();
        bool IsDerivedEnabled();
        bool IsOverridingEnabled();
        bool IsImplementingEnabled();
        bool IsImportsEnabled();
        bool IsSkipSelfEnabled();
        bool IsFullInheritanceEnabled();
    }
}
