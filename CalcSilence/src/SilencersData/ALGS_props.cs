namespace CalcSilence.SilencersData
{
  /// <summary>
  /// Unlike AGS_props, this record has no L field.
  /// </summary>
  public struct ALGS_props
  {
    public int[] Efektyvumas;
    public ALGS_dimensions Dimensions;
    public string BuhKodas;

    // Naudojami skaiciuojant, bei tik duomenu bazej saugomo lenteles gerinimui.
    internal double Mass;
    internal double Price;
  }
}
