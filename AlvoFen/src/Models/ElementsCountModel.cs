/*
 * A data-contract pair of an ElementsCount mode and its display text, with both properties
 * serialized as data members.
 */
using Caliburn.Micro;
using AlvoFen.Enums;
using System;
using System.Runtime.Serialization;

namespace AlvoFen.Models
{
    [DataContract]
    public class ElementsCountModel
    {

        [DataMember]
        public ElementsCount Mode { get; set; }
        [DataMember]
        public String Type { get; set; }

        public ElementsCountModel()
        {
        }
    }
}
