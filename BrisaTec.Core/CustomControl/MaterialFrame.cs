/*
 * Declares a Frame subtype that adds nothing beyond an empty constructor.
 */
using Xamarin.Forms;

namespace BrisaTec.Core.CustomControl
{
    public class MaterialFrame : Frame
    {
        public MaterialFrame()
        {
        }
    }
}
