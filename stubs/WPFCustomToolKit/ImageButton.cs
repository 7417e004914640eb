// Stand-in for WPFCustomToolKit.ImageButton, which no package registry here serves: a button that
// shows a caption given as ButtonText.
using System.Windows.Controls;

namespace WPFCustomToolKit
{
    public class ImageButton : Button
    {
        /// <summary>The caption the button shows.</summary>
        public string ButtonText
        {
            get { return Content as string; }
            set { Content = value; }
        }
    }
}
