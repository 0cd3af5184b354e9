/*
 * A named group of song rows, keyed by a title's first character.
 */
using System.Collections.ObjectModel;

namespace VideokeSB.ViewModels
{
    public class SongListGroupViewModel : ObservableCollection<SongListItemViewModel>
    {
        public string GroupName { get; set; }
    }
}
