namespace CalcSilence.Enums
{
  /// <summary>
  /// Available casint materials.
  /// </summary>
  public enum CasingMaterial
  {
    ZinkBody,
    PaintedBody,
    StainlessBody304,
    StainlessBody316
  }

  /// <summary>
  /// Available coating materials.
  /// </summary>
  public enum CoatingMaterial
  {
    GlassFibre,
    GlassFabric
  }

  /// <summary>
  /// Available supportive materials for headers.
  /// </summary>
  public enum SuppElementMaterial
  {
    RockWool,
    Dacron,
  }

  /// <summary>
  /// Available metal thickness for silencer casing.
  /// </summary>
  public enum CasingMetalThick
  {
    mm05,
    mm07,
    mm1
  }

  /// <summary>
  /// Pressure weigthing types
  /// </summary>
  public enum WeightingType
  {
    A,
    C,
    none
  }

  /// <summary>
  /// Available silencer models.
  /// </summary>
  public enum SilencerModel
  {
    /// <summary>
    /// The enum order matters wherever members are stored or compared as integers. Add new models
    /// at the end.
    /// </summary>
    AGS,  // Rectangular.
    ALGS, // Round.
    ASGS, // Rectangular.
    AVGS, // Round.
    /// <summary>
    /// This is the only family whose shape is a mix of rectangular and round, which matches
    /// SilencerType.RectangularRound.
    /// </summary>
    AVSGS, // Rectangular-round
    SLHS,  // no.
    SLVS,  // no.
    SPS, // Rectangular.
    STS, // Rectangular
    ASTS // Rectangular
  }

  /// <summary>
  /// Shape classes that the comments on SilencerModel assign to each model.
  /// </summary>
  public enum SilencerType
  {
    Rectangular,
    RectangularRound,
    Round
  }

  /// <summary>
  /// Kinds of air-handling unit sections.
  /// </summary>
  public enum ElementType
  {
    PanelFilter,
    BagFilter,
    HepaFilter,
    CarbonFilter,
    RotaryHeatExchanger,
    PlateHeatExchanger,
    WaterHeater,
    ElectricHeater,
    GasHeater,
    WaterCooler,
    DropEliminator,
    AdiabaticHumidifier,
    SteamHumidifier,
    Valve,
    CornerSection,
    Custom,
    Fan,
    MixingSection
  }
  public enum FilterClass
  {
    G3G4,
    M5,
    M6F9
  }

  /// <summary>
  /// Outcome classes for a gap calculation. Impossible marks a case where no gap fits.
  /// </summary>
  public enum GapState
  {
    Regular,
    IrRegular,
    Fractional,
    Impossible
  }
}
