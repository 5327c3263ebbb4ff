namespace CalcSilence.SilencersData
{
  /// <summary>
  /// One AVGS catalogue record, with the same layout as AGS_props.
  /// </summary>
  public struct AVGS_props
  {
    public int[] Efektyvumas;
    public int L;
    public AVGS_dimensions Dimensions;
    public string BuhKodas;

    // Naudojami skaiciuojant, bei tik duomenu bazej saugomo lenteles gerinimui.
    internal double Mass;
    internal double Price;
  }
}
