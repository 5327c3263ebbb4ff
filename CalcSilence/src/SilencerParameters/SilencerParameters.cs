/*
 * Empty abstract base that ParametersSTS derives from; it holds no state.
 */
using CalcSilence.Enums;

namespace CalcSilence.SilencerParameters
{
  public abstract class SilencerParameters
  {
    protected SilencerParameters()
    {
    }
  }
}
