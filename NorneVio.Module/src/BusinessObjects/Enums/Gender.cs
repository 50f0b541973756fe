/*
 * Gender choice whose zero default, NotSelected, is captioned Not specified through the Display
 * attribute.
 */
using System.ComponentModel.DataAnnotations;

namespace NorneVio.Module.BusinessObjects.Enums
{
    public enum Gender
    {
        [Display(Name = "Not specified")]
        NotSelected = 0,
        Male = 1,
        Female = 2
    }
}
