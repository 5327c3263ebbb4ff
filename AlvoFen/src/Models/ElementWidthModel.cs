/*
 * A plain pair of an ElementWidth mode and its display text, with no serialization attributes.
 */
using Caliburn.Micro;
using AlvoFen.Enums;
using System;

namespace AlvoFen.Models
{
    public class ElementWidthModel
    {
        public ElementWidth Mode { get; set; }
        public String Type { get; set; }

        public ElementWidthModel()
        {
        }
    }
}
