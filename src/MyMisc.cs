namespace MegaPart
{
    /// <summary>
    /// Key of the check column that marks a row for processing.
    /// </summary>
    public static class MyMisc
    {
        public static readonly string TOFIND = MG.Use;
    }
}
