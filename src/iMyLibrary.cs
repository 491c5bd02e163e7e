namespace iMyLibrary
{
    /// <summary>
    /// MyGrid.6.cs imports this namespace but calls nothing in it; this empty class lets the
    /// import resolve.
    /// </summary>
    internal static class Library
    {
    }
}
