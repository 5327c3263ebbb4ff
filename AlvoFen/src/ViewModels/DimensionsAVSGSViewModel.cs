using Caliburn.Micro;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Runtime.Serialization;

namespace AlvoFen.ViewModels
{
    /// <summary>
    /// AVSGS is chosen like AVGS; its catalogue has d 315..630 (L 900 and 1200).
    /// </summary>
    [DataContract]
    public class DimensionsAVSGSViewModel : DimensionsAVGSViewModel
    {
        [ImportingConstructor]
        public DimensionsAVSGSViewModel(IEventAggregator events) : base(events)
        {
        }

        public override List<int> SilencerConnectionDiameter => new List<int> { 315, 400, 500, 630 };
    }
}
