using CalcSilence.Enums;
using System;

namespace CalcSilence.SilencerParameters
{
  /// <summary>
  /// Search limits for STS units. The range and material values are instance properties.
  /// </summary>
  public class ParametersSTS : SilencerParameters
  {
    /// <summary>
    /// Width of silencer. In Millimeters.
    /// </summary>
    public int B_min { get; private set; }

    /// <summary>
    /// Width of silencer. In Millimeters.
    /// </summary>
    public int B_max { get; private set; }

    /// <summary>
    /// Height of silencer. In Millimeters.
    /// </summary>
    public int H_min { get; private set; }

    /// <summary>
    /// Height of silencer. In Millimeters.
    /// </summary>
    public int H_max { get; private set; }

    /// <summary>
    /// Length of silencer. In Millimeters.
    /// </summary>
    public int L_min { get; private set; }

    /// <summary>
    /// Length of silencer. In Millimeters.
    /// </summary>
    public int L_max { get; private set; }

    /// <summary>
    /// Width of channel. In Millimeters.
    /// </summary>
    public int A_min { get; private set; }

    /// <summary>
    /// Width of channel. In Millimeters.
    /// </summary>
    public int A_max { get; private set; }

    /// <summary>
    /// Count of silencers. No units.
    /// </summary>
    public int N_min { get; private set; }

    /// <summary>
    /// Count of silencers. No units.
    /// </summary>
    public int N_max { get; private set; }

    /// <summary>
    /// Is silencer cleanable.
    /// </summary>
    public bool IsCleanable { get; private set; }

    /// <summary>
    /// Material of silencer casing.
    /// </summary>
    public CasingMaterial CasingMaterial { get; private set; }

    /// <summary>
    /// Material of silencer coating.
    /// </summary>
    public CoatingMaterial CoatingMaterial { get; private set; }

    /// <summary>
    /// Material of supportive element of silencer.
    /// </summary>
    public SuppElementMaterial SuppElementMaterial { get; private set; }

    /// <summary>
    /// Is silencer integrated
    /// </summary>
    public bool IsIntegrated { get; private set; }

    /// <summary>
    /// Constructor that translates Excel form input to silencer parameters model.
    /// </summary>
    /// <param name="b_min">Width of silencer. In Millimeters.</param>
    /// <param name="b_max">Width of silencer. In Millimeters.</param>
    /// <param name="h_min">Height of silencer. In Millimeters.</param>
    /// <param name="h_max">Height of silencer. In Millimeters.</param>
    /// <param name="l_min">Length of silencer. In Millimeters.</param>
    /// <param name="l_max">Length of silencer. In Millimeters.</param>
    /// <param name="a_min">Width of channel. In Millimeters.</param>
    /// <param name="a_max">Width of channel. In Millimeters.</param>
    /// <param name="n_min">Count of silencers in row.</param>
    /// <param name="n_max">Count of silencers in row.</param>
    /// <param name="isCleanable">Is silencer cleanable.</param>
    /// <param name="casingMaterial">Material of silencer casing.</param>
    /// <param name="suppElementMaterial">Material of supportive element of silencer.</param>
    /// <param name="coatingMaterial">Material of silencer coating.</param>
    /// <param name="isIntegrated">Is silencer integrated.</param>
    public ParametersSTS(

        int b_min = 200,
        int b_max = 4000,
        int h_min = 200,
        int h_max = 1500,
        int l_min = 500,
        int l_max = 2500,
        int a_min = 100,
        int a_max = 200,
        int n_min = 1,
        int n_max = 0,

        bool isCleanable = false,
        CasingMaterial casingMaterial = CasingMaterial.ZinkBody,
        SuppElementMaterial suppElementMaterial = SuppElementMaterial.RockWool,
        CoatingMaterial coatingMaterial = CoatingMaterial.GlassFibre,
        bool isIntegrated = false) : base()
    {

      // The max values stored here are only provisional; the caps at the end of the constructor
      // may lower B_max, H_max and L_max.
      B_min = b_min;
      B_max = b_max;

      H_min = h_min;
      H_max = h_max;

      L_min = l_min;
      L_max = l_max;

      A_min = a_min;
      A_max = a_max;

      N_min = n_min;
      N_max = n_max;

      // An integrated unit is never cleanable, whatever was passed. The order of the checks below
      // relies on this, because the cleanable branch would otherwise win.
      IsCleanable = isCleanable && !isIntegrated;
      IsIntegrated = isIntegrated;

      CasingMaterial = casingMaterial;
      SuppElementMaterial = suppElementMaterial;
      CoatingMaterial = coatingMaterial;

      // GlassFabric coating cannot be combined with a Dacron support element, so the coating falls
      // back to GlassFibre instead of failing.
      if (CoatingMaterial == CoatingMaterial.GlassFabric && SuppElementMaterial == SuppElementMaterial.Dacron)
        CoatingMaterial = CoatingMaterial.GlassFibre; // This shouldn't happen when using model from GUI.

      // Each branch only lowers the maxima and never raises them. For example, b_max 8000 gives
      // B_max 6000, while b_max 3000 stays at 3000.
      if (IsCleanable)
      {
        // Cleanable units are the only ones allowed up to 2700 mm long.
        B_max = Math.Min(B_max, 6000);
        // h_max is the argument, but B_max has already been set from it, so the result is the same
        // as using H_max.
        H_max = Math.Min(h_max, 4000);
        L_max = Math.Min(L_max, 2700);
        // The early return stops the general caps below from pulling the length back down to 2500.
        return;
      }

      if (IsIntegrated)
      {
        // Integrated units use the same caps as the general case. The separate branch keeps them
        // from reaching the cleanable length limit.
        B_max = Math.Min(B_max, 6000);
        H_max = Math.Min(h_max, 4000);
        L_max = Math.Min(L_max, 2500);
        return;
      }

      // Caps for units that are neither cleanable nor integrated.
      B_max = Math.Min(B_max, 6000);
      H_max = Math.Min(h_max, 4000);
      L_max = Math.Min(L_max, 2500);

    }
  }
}
