// Stand-ins for the classes that hold the add-in's hidden strings. They decode nothing: every
// string comes back empty, and the start-up call does nothing.

namespace yQwCLd8yaJGe3O0Pw4
{
    public static class VlsBir4l5cmZfpIRaw
    {
        public static string G3CQ30GEbN(int n)
        {
            return string.Empty;
        }
    }
}

namespace tCHrctrW1FOZLxMFMaF
{
    public static class AAogXurK71m2xGOJRxe
    {
        public static void FicArgNzCegXs()
        {
        }
    }
}

namespace MegaPart
{
    public static class ZipString
    {
        public static string Get(int n)
        {
            return string.Empty;
        }
    }
}
