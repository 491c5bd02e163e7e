namespace MegaPart
{
    /// <summary>
    /// Texts shared by the add-in's windows.
    /// </summary>
    public static class MyUI
    {
        public static string Caption => MyAddin.Version;
    }
}
