/*
 * Validation passes only when the value, a BindableCollection of nullable doubles, has no null
 * entry, which means every slot must be filled.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Caliburn.Micro;

namespace AlvoFen.HelperClasses
{
    public class ArrayWithoutNullsAttribute : ValidationAttribute
    {
        public override bool IsValid(object value)
        {

            if ((value as BindableCollection<double?>).Contains(null))
            {
                return false;
            }
            else
            {
                return true;
            }

        }
    }
}
