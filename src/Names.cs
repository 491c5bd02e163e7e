namespace MegaPart
{
    /// <summary>
    /// Names of the host's property sets that the add-in reads and writes.
    /// </summary>
    public static class Names
    {
        public static readonly string ViewPropertySetName = "Summary Information";
        public static readonly string VisManPropertySetName = "Document Summary Information";
        public static readonly string PartNumberPropertySetName = "Design Tracking Properties";
        public static readonly string ProjectPropertySetName = "User Defined Properties";
    }
}
