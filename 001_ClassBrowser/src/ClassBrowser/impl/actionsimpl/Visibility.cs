/*
 * Wraps a visibility value, maps it to the matching SciProperty flag and checks which visibilities
 * a language allows. The enum values from Public to Internal count up from zero, so their integers
 * index the toSciProperty table directly. Invisibility, Invalid and Unknown all share -1.
 */
using System;
using Elrevia.SCI;

namespace ClassBrowser.impl.actionsimpl
{
    class Visibility
    {
        private EVisibility visibility;
        public enum EVisibility {Invisibility = -1,  Public, Private, Protected, Published, ProtectedInternal, Internal, Invalid = Invisibility, Unknown = Invisibility};

        /// <summary>
        /// Entries must follow the enum order from Public (0) to Internal (5), because
        /// AsSciProperty indexes this array by the enum's integer value.
        /// </summary>
        private static SciProperty[] toSciProperty = { SciProperty.SciProperty_Public,
                                               SciProperty.SciProperty_Private,
                                               SciProperty.SciProperty_Protected,
                                               SciProperty.SciProperty_Published,
                                               SciProperty.SciProperty_ProtectedInternal,
                                               SciProperty.SciProperty_Internal };

        private static EVisibility[] delphiVisibilities = {EVisibility.Public, EVisibility.Private, EVisibility.Protected, EVisibility.ProtectedInternal, EVisibility.Internal, EVisibility.Published};
        private static EVisibility[] cppVisibilities = {EVisibility.Public, EVisibility.Private, EVisibility.Protected, EVisibility.Published};

        public static bool LanguageCheck(string language, EVisibility v)
        {
            switch (language)
            {
                case "delphi":
                    return Array.IndexOf<EVisibility>(delphiVisibilities, v) != -1;
                case "cpp":
                    return Array.IndexOf<EVisibility>(cppVisibilities, v) != -1;
            }
            // Any language other than "delphi" and "cpp" falls through, so every visibility is
            // reported as unsupported.
            return false;
        }

        public Visibility(EVisibility ev)
        {
            this.visibility = ev;
        }

        public SciProperty AsSciProperty
        {
            // For example, Protected (2) yields SciProperty_Protected, while a -1 value lies
            // outside the array and throws IndexOutOfRangeException.
            get { return Visibility.toSciProperty[(int)visibility]; }
        }

        public EVisibility AsVisibility
        {
            get { return this.visibility; }
        }
    }
}
