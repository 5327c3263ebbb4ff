namespace CalcSilence.SilencersData
{
  /// <summary>
  /// One ASGS catalogue record, with the same layout as AGS_props.
  /// </summary>
  public struct ASGS_props
  {
    public int[] Efektyvumas;
    public int L;
    public ASGS_dimensions Dimensions;
    public string BuhKodas;

    // Naudojami skaiciuojant, bei tik duomenu bazej saugomo lenteles gerinimui.
    internal double Mass;
    internal double Price;
  }
}
