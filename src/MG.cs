namespace MegaPart
{
    /// <summary>
    /// Column keys of Form2's component grid, as MyUtil.GetDataTable creates them. Where another
    /// reader names the same column, the key takes that reader's text, so both find one column.
    /// </summary>
    public static class MG
    {
        public static readonly string Use = "IsMarked";
        public static readonly string Name = "FileName";
        public static readonly string PART_NO = "GroupID";
        public static readonly string QTY = $"{(char)0xfffa}{(char)0xfff9}{(char)0xfff4}";
        public static readonly string SUB_QTY = $"{(char)0xfffa}{(char)0xfff9}{(char)0xfff5}";
        public static readonly string SET_QTY = $"{(char)0xfffa}{(char)0xfff9}{(char)0xfff6}";
        public static readonly string BOM = "BOMStructure";
        public static readonly string MTRL = "Description";
        public static readonly string Index = $"{(char)0xfffa}{(char)0xfffa}";
        public static readonly string Name_B = "Number";
        public static readonly string BOM_O = $"{(char)0xfffa}{(char)0xfff8}";
        public static readonly string MTRL_O = "Kit";
        public static readonly string Path = "Path";
        public static readonly string Path1 = "Comment";
        public static readonly string Type = "UseStatus";
        public static readonly string Type1 = "Level1";
        public static readonly string Clons = $"{(char)0xfffa}{(char)0xfff8}{(char)0xfff4}";
        public static readonly string IsConst = "Altparts";
    }
}
