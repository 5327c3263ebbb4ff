using System;

namespace AlvoFen.Models
{
    /// <summary>
    /// Pairs an ElementWidth value with a display text.
    /// </summary>
    public class ElementWidthModel
    {
        public Enums.ElementWidth Mode { get; set; }
        public string Type { get; set; }
    }
}
