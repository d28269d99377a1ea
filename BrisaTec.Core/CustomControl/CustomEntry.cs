/*
 * Declares an Entry subtype that adds nothing beyond an empty constructor.
 */
namespace BrisaTec.Core.CustomControl
{
    public class CustomEntry : Xamarin.Forms.Entry
    {
        public CustomEntry()
        {
        }
    }
}
