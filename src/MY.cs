namespace MegaPart
{
    /// <summary>
    /// Registry value names under which Form2 keeps its settings.
    /// </summary>
    public static class MY
    {
        public static readonly string SaveFolder = "SaveFolder";
        public static readonly string Size = "Size";
        public static readonly string Side = "Side";
        public static readonly string Location = "Location";
        public static readonly string Rule = "Rule";
    }
}
