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
        public static readonly string EXPR = @"[^\da-zA-Z_]";
        public static readonly string EXPR1 = "";
        public static readonly string Pilcrow = "|";
        public static readonly string Component = "Name";
        public static readonly string Index11 = "";

        // Grid keys of Form2's component grid; each names a column MyUtil.GetDataTable creates.
        public static readonly string Icon = "Part_Number";
        public static readonly string Level = "Level";
        public static readonly string Check = MG.Use;
        public static readonly string F_TO_PROCESS = MG.Use;
        public static readonly string Path = MG.Path;
        public static readonly string FullPath = MG.Path;
        public static readonly string F_FILE_PATH = MG.Path;
        public static readonly string Index = MG.Index;
        public static readonly string ChngDirPath = MG.Path1;
        public static readonly string F_DEST_FILE_FOLDER = MG.Path1;
        public static readonly string F_DEST_FILE_NAME = MG.Name_B;
        public static readonly string F_FILE_ENDING_NEW = MG.Type;
        public static readonly string F_MASTER_FILE_ENDING = MG.Type1;
        public static readonly string RowRelationshipIndex = MG.Clons;
        public static readonly string Invalid = MG.IsConst;
        public static readonly string NameView = MG.Name;
        public static readonly string RuleColumn = MG.Type1;
        public static readonly string Blank = Icon;
        public static readonly string RelativePath = Level;

        public static readonly string Bslash = System.IO.Path.DirectorySeparatorChar.ToString();
        public static readonly string Bslash1 = Pilcrow;
        public static readonly string Cr = "\r\n";
        public static readonly string de_DE__0 = Names.PartNumberPropertySetName;
    }
}
