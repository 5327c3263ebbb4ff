namespace CalcSilence.SilencersData
{
  /// <summary>
  /// The fields in lower case describe the duct opening, and the ones in capitals describe the
  /// whole casing.
  /// </summary>
  public struct ASGS_dimensions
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
