using System;

namespace AlvoFen.Models
{
    /// <summary>
    /// Pairs an ElementsCount value with a display text.
    /// </summary>
    public class ElementsCountModel
    {
        public Enums.ElementsCount Mode { get; set; }
        public string Type { get; set; }
    }
}
