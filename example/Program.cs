/*
 * Builds a window with a progress indicator above a slider whose range is copied from the
 * indicator, so dragging the slider sets the indicator's value, and each change of that value is
 * echoed in the window title.
 */
namespace NORVIFEN.Wpf.Controls.Example
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public static class Program
    {
        #region Public Methods

        /// <summary>
        /// WPF needs the thread that creates these controls and runs the Application to be a
        /// single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            var indicator = new Bf4ProgressIndicator { Height = 40, Margin = new Thickness(10) };
            var slider = new Slider { Minimum = indicator.Minimum, Maximum = indicator.Maximum, Margin = new Thickness(10) };
            slider.ValueChanged += (sender, e) => indicator.Value = e.NewValue;
            var panel = new StackPanel();
            panel.Children.Add(indicator);
            panel.Children.Add(slider);
            var window = new Window { Title = "Bf4ProgressIndicator", Width = 400, Height = 160, Content = panel };
            indicator.ValueChanged += (sender, e) => window.Title = e.NewValue.ToString();
            new Application().Run(window);
        }

        #endregion
    }
}
