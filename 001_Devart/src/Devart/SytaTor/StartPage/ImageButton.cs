/*
 * Declares a WPF button that carries two image sources and a stretch mode as dependency
 * properties, so a style or template can bind to them; the class adds no behavior beyond
 * registering and exposing those three values.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Devart.SytaTor.StartPage
{
    internal class ImageButton : Button 
    {
        /// <summary>
        /// Registered once in the static constructor; the CLR properties below only wrap GetValue
        /// and SetValue on these keys, so bindings and style setters use the same storage.
        /// </summary>
        public static readonly DependencyProperty ImageNormalProperty;
        public static readonly DependencyProperty ImageHotProperty;
        public static readonly DependencyProperty ImageStretchProperty;

        public ImageButton()
        {    
        }

        #region Properties

        public ImageSource ImageNormal
        {
            get { return (ImageSource)GetValue(ImageNormalProperty); }
            set { SetValue(ImageNormalProperty, value); }
        }

        public ImageSource ImageHot
        {
            get { return (ImageSource)GetValue(ImageHotProperty); }
            set { SetValue(ImageHotProperty, value); }
        }

        public Stretch ImageStretch
        {
            get { return (Stretch)GetValue(ImageStretchProperty); }
            set { SetValue(ImageStretchProperty, value); }
        }

        #endregion

        static ImageButton()
        {
            ImageNormalProperty = DependencyProperty.Register("ImageNormal", typeof(ImageSource), typeof(ImageButton), new UIPropertyMetadata(null));
            ImageHotProperty = DependencyProperty.Register("ImageHot", typeof(ImageSource), typeof(ImageButton), new UIPropertyMetadata(null));
            ImageStretchProperty = DependencyProperty.Register("ImageStretch", typeof(Stretch), typeof(ImageButton), new UIPropertyMetadata(null));
        }
    }
}
