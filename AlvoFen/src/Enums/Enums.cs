namespace AlvoFen.Enums
{
    /// <summary>
    /// Index 0 is the maximum (automatic) choice and 1 the fixed one, as in the maxX/fixedX labels.
    /// </summary>
    public enum DimensionType { Max, Fixed }

    public enum ElementWidth { Auto, Fixed }

    public enum ElementsCount { Auto, Fixed }

    /// <summary>
    /// In the order of the SupressionElement label list, whose index is cast to it.
    /// </summary>
    public enum BaseElementType { Filter, HeatExchanger, Heater, Cooler, DropEliminator, Humidifier, Valve, CornerSection, CustomElement }
}
