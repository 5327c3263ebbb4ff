/*
 * Message classes published through the event aggregator and matched to IHandle handlers by type;
 * LanguageChanged carries no data and only signals a language switch.
 */
using CalcSilence;
using CalcSilence.Enums;

namespace AlvoFen.Events
{
    public class LanguageChanged
    {
    }

    public class CleanableChanged
    {
        public bool IsCleanable { get; set; }
    }

    public class IntegratedChanged
    {
        public bool IsIntegrated { get; set; }
    }

    public class SilencerModelChanged
    {
        public SilencerModel SilencerModel { get; set; }
        public SilencerType SilencerType { get; set; }
    }

    public class NoiseLevelsChanged
    {
        public double[] LwLevels { get; set; }
    }

    public class SelectedSilencerChanged
    {
        /// <summary>
        /// May be null; PriceViewModel then shows a price of 0.
        /// </summary>
        public Silencer Silencer { get; set; }
    }

    public class PriceChanged
    {
        public double Price { get; set; }
    }
}
