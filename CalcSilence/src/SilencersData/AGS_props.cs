using CalcSilence.SilencersData;

namespace CalcSilence.SilencersData
{
  /// <summary>
  /// One catalogue record for an AGS model. Efektyvumas holds the attenuation values, and L is the
  /// length.
  /// </summary>
  public struct AGS_props
  {
    public int[] Efektyvumas;
    public int L;
    public AGS_dimensions Dimensions;
    public string BuhKodas;

    // Naudojami skaiciuojant, bei tik duomenu bazej saugomo lenteles gerinimui.
    internal double Mass;
    internal double Price;
  }
}
