/*
 * Builds the control by loading the theme resource dictionary and storing its three styles in the
 * static fields that ProgressChanged picks from. The control then starts in the first style.
 */
namespace NORVIFEN.Wpf.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;

    public partial class Bf4ProgressIndicator
    {
        #region Public Constructors

        public Bf4ProgressIndicator()
        {
            var resources =
                (ResourceDictionary)
                    Application.LoadComponent(
                        new Uri("/Bf4ProgressIndicator;component/Themes/Bf4ProgressIndicatorStyle.xaml",
                            UriKind.Relative));
            style1 = (Style)resources["Bf4ProgressIndicatorStyle1"];
            style2 = (Style)resources["Bf4ProgressIndicatorStyle2"];
            style3 = (Style)resources["Bf4ProgressIndicatorStyle3"];
            // The lowest-third style matches the default Value of 0 with Minimum 0 and Maximum
            // 100.
            Style =  style1;
        }

        #endregion
    }
}
