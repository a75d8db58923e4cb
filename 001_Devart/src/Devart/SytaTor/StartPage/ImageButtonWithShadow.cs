/*
 * Declares a WPF button whose image, stretch mode, shadow color and shadow blur radius are
 * dependency properties for its template to bind to. The instance constructor gives the blur
 * radius a local value of 8, and a local value outranks any value a style setter supplies for that
 * property.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Devart.SytaTor.StartPage
{
    internal class ImageButtonWithShadow : Button
    {
        public static readonly DependencyProperty ImageNormalProperty;
        public static readonly DependencyProperty ShadowColorProperty;
        public static readonly DependencyProperty ImageStretchProperty;
        public static readonly DependencyProperty ShadowBlurRadiusProperty;

        public ImageButtonWithShadow()
        {
            // Set as a local value, so each new instance reports 8 unless code or markup on the
            // element itself assigns another value.
            ShadowBlurRadius = 8;
        }

        #region Properties

        public ImageSource ImageNormal
        {
            get { return (ImageSource)GetValue(ImageNormalProperty); }
            set { SetValue(ImageNormalProperty, value); }
        }

        public Stretch ImageStretch
        {
            get { return (Stretch)GetValue(ImageStretchProperty); }
            set { SetValue(ImageStretchProperty, value); }
        }

        public Color ShadowColor
        {
            get { return (Color)GetValue(ShadowColorProperty); }
            set { SetValue(ShadowColorProperty, value); }
        }

        public int ShadowBlurRadius
        {
            get { return (int)GetValue(ShadowBlurRadiusProperty); }
            set { SetValue(ShadowBlurRadiusProperty, value); }
        }
        
        #endregion

        /// <summary>
        /// The static constructor runs before the first instance is built, so every property key
        /// exists before the instance constructor writes ShadowBlurRadius.
        /// </summary>
        static ImageButtonWithShadow()
        {
            ImageNormalProperty = DependencyProperty.Register("ImageNormal", typeof(ImageSource), typeof(ImageButtonWithShadow), new UIPropertyMetadata(null));
            ShadowColorProperty = DependencyProperty.Register("ShadowColor", typeof(Color), typeof(ImageButtonWithShadow), new UIPropertyMetadata(null));
            ImageStretchProperty = DependencyProperty.Register("ImageStretch", typeof(Stretch), typeof(ImageButtonWithShadow), new UIPropertyMetadata(null));
            ShadowBlurRadiusProperty = DependencyProperty.Register("ShadowBlurRadius", typeof(int), typeof(ImageButtonWithShadow), new UIPropertyMetadata(null));
        }
    }
}
