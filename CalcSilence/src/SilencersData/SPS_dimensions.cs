/*
 * Value struct of three integer fields, held by SPS_props in Dimensions.
 */
namespace CalcSilence.SilencersData
{
  public struct SPS_dimensions
  {
    public int B_min;
    public int B_max;
    public int H;
  }
}
