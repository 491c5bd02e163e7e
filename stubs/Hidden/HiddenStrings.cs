// Stand-ins for the classes that hold the add-in's hidden strings. They decode nothing: every
// string comes back empty, and the start-up call does nothing.

namespace MegaPart
{
    public static class HiddenStrings
    {
        public static string Get(int n)
        {
            return string.Empty;
        }

        public static void Initialize()
        {
        }
    }

    public static class ZipString
    {
        public static string Get(int n)
        {
            return string.Empty;
        }
    }
}
