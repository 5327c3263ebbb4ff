namespace AlvoFen.Interfaces
{
    /// <summary>
    /// Marker of the dimension view models of each silencer model.
    /// </summary>
    public interface IDimensions
    {
    }
}
