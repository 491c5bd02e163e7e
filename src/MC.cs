namespace MegaPart
{
    /// <summary>
    /// Shared strings: EXPR, the pattern of characters an attribute key or name may not hold, and EXPR1, the
    /// allowed-characters text Form6 shows; the Pilcrow between a file path and an occurrence name; the
    /// Component, Icon and Level keys of Form2's component grid; the folder separator Bslash and the
    /// line break Cr.
    /// static readonly rather than const, so callers read these at run time.
    /// </summary>
    public static class MC
    {
        public static readonly string GEMBOX_LICENSE = "";
        public static readonly string GEMBOX_LICENSE1 = "";
        public static readonly string EMPTY = "";
        public static readonly string EMPTY1 = "";
        public static readonly string EXPR = @"[^\da-zA-Z_]";
        public static readonly string EXPR1 = "";
        public static readonly string Pilcrow = "|";
        public static readonly string Component = "Name";
        public static readonly string Index11 = "";

        // Grid keys of Form2's component grid; each names a column MyUtil.GetDataTable creates.
        public static readonly string Icon = "Part_Number";
        public static readonly string Level = "Level";

        public static readonly string Bslash = System.IO.Path.DirectorySeparatorChar.ToString();
        public static readonly string Cr = "\r\n";
    }
}
