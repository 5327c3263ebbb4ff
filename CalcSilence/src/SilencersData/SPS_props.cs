/*
 * A copy of this struct gets its own Dimensions but shares the Efektyvumas array.
 */
namespace CalcSilence.SilencersData
{
  public struct SPS_props
  {
    public int[] Efektyvumas;
    public int L;
    public SPS_dimensions Dimensions;
    public double k;
  }
}
