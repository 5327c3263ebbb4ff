namespace CalcSilence.SilencersData
{
  /// <summary>
  /// One ASTS catalogue record, with the same layout as ASGS_props.
  /// </summary>
  public struct ASTS_props
  {
    public int[] Efektyvumas;
    public int L;
    public ASTS_dimensions Dimensions;
    public string BuhKodas;

    // Naudojami skaiciuojant, bei tik duomenu bazej saugomo lenteles gerinimui.
    internal double Mass;
    internal double Price;
  }
}
