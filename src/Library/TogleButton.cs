/*
 * An ImageButton that flips IsChecked on each click and swaps its caption between Text when
 * unchecked and AlternateText when checked. IsChecked is registered as an attached property that
 * binds two-way by default, so bound state follows the clicks.
 */
using System.Windows;
using System.Windows.Controls;
using WPFCustomToolKit;

namespace POS.Library
{
    class TogleButton : ImageButton
    {
        private string _Text;
        public string Text
        {
            get { return _Text; }
            // Setting Text shows it at once, whatever the checked state is.
            set { _Text = value; base.ButtonText = value; }
        }
        private string _AlternateText;
        public string AlternateText
        {
            get { return _AlternateText; }
            set { _AlternateText = value; }
        }

        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.RegisterAttached("IsChecked",  typeof(bool), typeof(TogleButton),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static void SetIsChecked(UIElement element, bool value)
        {
            element.SetValue(IsCheckedProperty, value);
        }

        public static bool GetIsChecked(UIElement element)
        {
            return (bool)element.GetValue(IsCheckedProperty);
        }

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            // The value is stored first, then the caption is chosen: true shows AlternateText and
            // false restores Text. For example, with Text "Start" and AlternateText "Stop", the
            // button reads "Stop" after the first click.
            set
            {
                SetValue(IsCheckedProperty, value);
                if (value)
                {
                    base.ButtonText = AlternateText;
                    return;
                }
                base.ButtonText = Text;
                
            }
        }

        private System.Windows.Controls.TextBlock _Content;


        public TogleButton()
        {
            this.Click += TogleButton_Click;
            
           
        }

        private void TogleButton_Click(object sender, RoutedEventArgs e)
        {
            // Each click goes through the IsChecked setter, so the caption changes along with the
            // value.
            IsChecked = !IsChecked;

            
        }
    }
}
