/*
 * Value struct of four integer fields, held by AVGS_props in Dimensions.
 */
namespace CalcSilence.SilencersData
{
  public struct AVGS_dimensions
  {
    public int h;
    public int d;
    public int D;
    public int L_i;
  }
}
