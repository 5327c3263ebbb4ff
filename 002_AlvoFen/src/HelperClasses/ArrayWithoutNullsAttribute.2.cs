using Caliburn.Micro;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace AlvoFen.HelperClasses
{
    /// <summary>
    /// Validation that fails when a band value is missing. The value must be a
    /// BindableCollection&lt;double?&gt;.
    /// </summary>
    public class ArrayWithoutNullsAttribute : ValidationAttribute
    {
        public override bool IsValid(object value)
        {
            var suppList = value as BindableCollection<double?>;
            if (suppList.Contains(null))
                return false;
            return true;
        }
    }
}
