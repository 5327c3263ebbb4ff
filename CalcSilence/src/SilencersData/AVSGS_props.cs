namespace CalcSilence.SilencersData
{
  /// <summary>
  /// One AVSGS catalogue record, with the same layout as ASGS_props.
  /// </summary>
  public struct AVSGS_props
  {
    public int[] Efektyvumas;
    public int L;
    public AVSGS_dimensions Dimensions;
    public string BuhKodas;

    // Naudojami skaiciuojant, bei tik duomenu bazej saugomo lenteles gerinimui.
    internal double Mass;
    internal double Price;
  }
}
