/*
 * Declares a tab header button that exposes an image, a hot image, a caption and a checked flag as
 * dependency properties for its style, plus a plain field linking it to the tab group it stands
 * for. StudioContentControl sets these when it builds the headers and flips Checked so that only
 * the selected header is marked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Devart.SytaTor.StartPage
{
    internal class TabHeaderButton : Button
    {
        /// <summary>
        /// A plain field rather than a dependency property, so it cannot be styled or bound; the
        /// header click handler reads it to fetch the tab's commands.
        /// </summary>
        private TabGroupInfo tabInfo;

        public static readonly DependencyProperty ImageNormalProperty;
        public static readonly DependencyProperty ImageHotProperty;
        public static readonly DependencyProperty CaptionProperty;
        public static readonly DependencyProperty CheckedProperty;

        public TabHeaderButton()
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

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public bool Checked
        {
            get { return (bool)GetValue(CheckedProperty); }
            set { SetValue(CheckedProperty, value); }
        }

        internal TabGroupInfo TabInfo
        {
            get { return tabInfo; }
            set { tabInfo = value; }
        }

        #endregion

        /// <summary>
        /// Registers each key once for the type; the CLR wrappers route through GetValue and
        /// SetValue, so template triggers on Checked see every change.
        /// </summary>
        static TabHeaderButton()
        {
            ImageNormalProperty = DependencyProperty.Register("ImageNormal", typeof(ImageSource), typeof(TabHeaderButton), new UIPropertyMetadata(null));
            ImageHotProperty = DependencyProperty.Register("ImageHot", typeof(ImageSource), typeof(TabHeaderButton), new UIPropertyMetadata(null));
            CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(TabHeaderButton), new UIPropertyMetadata(null));
            CheckedProperty = DependencyProperty.Register("Checked", typeof(bool), typeof(TabHeaderButton), new UIPropertyMetadata(null));
        }
    }
}
