/*
 * Outcome codes for silencer selection; NoError is first, so it is the default value.
 */
namespace CalcSilence.SilencersModels
{
  public enum ErrorCode { NoError, NoSilencers, TooHighFaceVelocity, TooHighChannelVelocity, TooLowChannelVelocity, TooHighPressureDrop, TooHighDesirableAttenuation, BadSTSgap }
}
