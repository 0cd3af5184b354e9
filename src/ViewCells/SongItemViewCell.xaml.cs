/*
 * A list cell whose layout is declared in XAML and compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VideokeSB.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SongItemViewCell : ViewCell
    {
        public SongItemViewCell()
        {
            // Builds the XAML-declared views; without this call the cell stays empty.
            InitializeComponent();
        }
    }
}
