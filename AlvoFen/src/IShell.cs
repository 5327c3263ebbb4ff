namespace AlvoFen
{
    /// <summary>
    /// Marker of the view models; MEF exports the main one as the shell.
    /// </summary>
    public interface IShell
    {
    }
}
