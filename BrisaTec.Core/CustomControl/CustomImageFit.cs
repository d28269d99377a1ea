/*
 * Measures an image so that it keeps its natural aspect ratio. It first gets the image's
 * unconstrained size, then fills any infinite constraint from the other one, or scales uniformly
 * to fit inside both constraints.
 */
using Xamarin.Forms;

namespace BrisaTec.Core.CustomControl
{

    /// <summary>
    /// Subclass of Xamarin.Forms.Image that retains the aspect ratio of images when measuring.
    /// </summary>
    class CustomImageFit : Xamarin.Forms.Image
    {
        protected override SizeRequest OnMeasure (double widthConstraint, double heightConstraint)
        {
            // Measuring with infinite bounds gives the image's own size, which every scaling step
            // below depends on.
            var measure = base.OnMeasure (double.PositiveInfinity, double.PositiveInfinity);
            var ratio = measure.Request.Width / measure.Request.Height;

            // The ratio is NaN when width and height are both zero, as with no image, so that
            // plain measure is returned.
            if (double.IsNaN(ratio))
                return measure;

            if (double.IsInfinity (heightConstraint)) {
                if (double.IsInfinity (widthConstraint)) {
                    // With no constraint on either side, the natural size is used as is.
                    widthConstraint = measure.Request.Width;
                    heightConstraint = measure.Request.Height;
                } else {
                    // With only the width fixed, the height follows the ratio, e.g. a natural
                    // 200x100 at width 100 gives height 50.
                    heightConstraint = widthConstraint * measure.Request.Height / measure.Request.Width;
                }
            } else if (double.IsInfinity (widthConstraint)) {
                // With only the height fixed, the width follows the ratio, e.g. a natural 200x100
                // at height 50 gives width 100.
                widthConstraint = heightConstraint * measure.Request.Width / measure.Request.Height;
            } else {
                var constraintRatio = widthConstraint / heightConstraint;
                // A wider image than the box fits by width, otherwise by height. For example, a
                // natural 200x100 in a 100x100 box has ratio 2 against 1, so the scale is 0.5 and
                // the result is 100x50.
                var scaleFactor = (ratio >= constraintRatio) ? widthConstraint / measure.Request.Width : heightConstraint / measure.Request.Height;
                widthConstraint = measure.Request.Width * scaleFactor;
                heightConstraint = measure.Request.Height * scaleFactor;
            }

            return new SizeRequest(new Size(widthConstraint, heightConstraint));
        }
    }
}
