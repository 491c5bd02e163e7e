namespace MegaPart
{
    /// <summary>
    /// static readonly rather than const, so callers read these at run time.
    /// </summary>
    public static class MC
    {
        public static readonly string GEMBOX_LICENSE = "";
        public static readonly string GEMBOX_LICENSE1 = "";
        public static readonly string EMPTY = "";
        public static readonly string EMPTY1 = "";
        public static readonly string EXPR = "";
        public static readonly string EXPR1 = "";
        public static readonly string Pilcrow = "";
        public static readonly string Component = "";
        public static readonly string Index11 = "";
    }
}
