/*
 * Value struct of five integer fields, held by ALGS_props in Dimensions.
 */
namespace CalcSilence.SilencersData
{
  public struct ALGS_dimensions
  {
    public int h;
    public int d;
    public int D;
    public int L_i;
    public int R;
  }
}
