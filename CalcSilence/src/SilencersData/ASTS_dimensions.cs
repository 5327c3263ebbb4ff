namespace CalcSilence.SilencersData
{
  /// <summary>
  /// Same layout as ASGS_dimensions. The lower-case fields are the duct opening and the capitals
  /// are the casing.
  /// </summary>
  public struct ASTS_dimensions
  {
    public int d;
    public int L_i;
    /// <summary>
    /// laido plotis
    /// </summary>
    public int b;
    /// <summary>
    /// Korpuso pilnas plotis
    /// </summary>
    public int B;
    /// <summary>
    /// laido aukstis
    /// </summary>
    public int h;
    /// <summary>
    /// korpuso pilnas aukstis
    /// </summary>
    public int H;
  }
}
