/*
 * A data-contract wrapper whose only member is a MainViewModel. The member is serialized even
 * though the field is internal, and it is left out when null.
 */
using System.Runtime.Serialization;
using Caliburn.Micro;
using AlvoFen.Enums;
using AlvoFen.ViewModels;

namespace AlvoFen.Models
{
    [DataContract]
    public class SilencerProjectSaver
    {
        [DataMember(EmitDefaultValue = false, Order = 1)]
        internal MainViewModel MainViewModel;

        internal SilencerProjectSaver(MainViewModel mainViewModel)
        {
            MainViewModel = mainViewModel;
        }
    }
}
