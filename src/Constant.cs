namespace MegaPart
{
    /// <summary>
    /// Grid keys, export formats, registry value names and messages of the export window. The grid
    /// keys are MySheet property names, which MyUtil.GetDataTable1 turns into columns. EXTEN_IAM and
    /// EXTEN_IPT are the assembly and part file types, whose rows ShowComponents2 gives their own icon.
    /// </summary>
    public static class Constant
    {
        public static readonly string GRID_CHECKBOX = "Checked";
        public static readonly string GRID_PATH = "Path";
        public static readonly string GRID_SHEET = "Name";
        public static readonly string GRID_SHEET_FIRST = "IsFirst";
        public static readonly string GRID_SHEET_ACTIVE = "Active";

        public static readonly string EXTEN_IAM = ".iam";
        public static readonly string EXTEN_IPT = ".ipt";
        public static readonly string EXTEN_DWG = ".dwg";
        public static readonly string EXTEN_DWF = ".dwf";
        public static readonly string EXTEN_DWFX = ".dwfx";
        public static readonly string EXTEN_DXF = ".dxf";
        public static readonly string EXTEN_PDF = ".pdf";
        public static readonly string EXTEN_JPG = ".jpg";
        public static readonly string EXTEN_PNG = ".png";
        public static readonly string EXTEN_TIF = ".tif";
        public static readonly string EXTEN_BMP = ".bmp";

        public static readonly string REGISTRY_FORMAT = "ExportFormat";
        public static readonly string REGISTRY_COLOR = "ExportColor";
        public static readonly string REGISTRY_DPI = "ExportDpi";
        public static readonly string REGISTRY_EXPORT_FOLDER = "ExportFolder";

        public static readonly string CHECKBOX_NONE = "No sheet is checked.";
        public static readonly string NOT_FOUND_DRAWING = "Drawing not found: ";
        public static readonly string GRID_LOADING_FILE = "Exporting ";
        public static readonly string EXPORT_FILE = "Saved ";
    }
}
