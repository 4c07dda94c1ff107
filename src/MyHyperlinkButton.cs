/*
 * Hyperlink button whose ClickMe runs its own OnClick click handling from code, as a user click
 * would.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace GIFSlideshow
{
    public class MyHyperlinkButton : HyperlinkButton
    {
        public void ClickMe()
        {
            this.OnClick();
        }
    }
}
