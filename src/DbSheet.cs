namespace MegaPart
{
    /// <summary>
    /// File types that ShowComponents2 gives their own icon: assemblies and parts.
    /// </summary>
    public static class DbSheet
    {
        public static readonly string Optional = ".iam";
        public static readonly string DoNotPlant = ".ipt";
    }
}
