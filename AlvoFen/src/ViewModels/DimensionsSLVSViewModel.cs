using Caliburn.Micro;
using System.ComponentModel.Composition;
using System.Runtime.Serialization;

namespace AlvoFen.ViewModels
{
    /// <summary>
    /// SLVS takes the same fields and ranges as SLHS (ParametersSLVS mirrors ParametersSLHS).
    /// </summary>
    [DataContract]
    public class DimensionsSLVSViewModel : DimensionsSLHSViewModel
    {
        [ImportingConstructor]
        public DimensionsSLVSViewModel(IEventAggregator events) : base(events)
        {
        }
    }
}
