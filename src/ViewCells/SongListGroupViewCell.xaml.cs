/*
 * Code-behind of a ViewCell whose content is built from its XAML, which is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VideokeSB.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SongListGroupViewCell : ViewCell
    {
        public SongListGroupViewCell()
        {
            InitializeComponent();
        }
    }
}
