/*
 * Lets the user switch between two fixed songbooks: the command shows an action sheet, compares
 * the chosen name with the current Songbook's type, and passes only a different choice to
 * PickSongbook, which sets Songbook to a new instance.
 */
using System;
using System.Threading.Tasks;
using VideokeSB.Songbook;
using Xamarin.Forms;


namespace VideokeSB.ViewModels
{
    public class SongListViewModel : SongListBaseViewModel
    {

        public System.Windows.Input.ICommand ChangeSongbookCommand
        {
            // The getter builds a new Command on every read, so each binding that reads it gets
            // its own object.
            get => new Command(async () => await ChangeSongbook());
        }

        private async Task ChangeSongbook()
        {
            string userResult = await Application.Current.MainPage.DisplayActionSheet(
                "Select Songbook", "Cancel", null,
                new string[] { "Platinum", "Megapro" });

            if (userResult != null ) {
                switch (userResult) {
                    case "Platinum":
                        // Choosing the songbook already in use does nothing, so the current
                        // instance is kept rather than replaced.
                        if (Songbook is Platinum) break;
                        else {
                            PickSongbook(userResult);
                            break;
                        }
                    case "Megapro":
                        if (Songbook is Megapro) break;
                        else
                        {
                            PickSongbook(userResult);
                            break;
                        }
                    case "Cancel": 
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Null or any other name leaves Songbook unchanged; matching is case-sensitive, so
        /// "platinum" is ignored.
        /// </summary>
        public void PickSongbook(string songbookName)
        {
            if (songbookName != null)
            {
                if (songbookName == "Platinum")
                {
                    Songbook = new Platinum();
                }
                else if (songbookName == "Megapro")
                {
                    Songbook = new Megapro();
                }
                else
                {
                    return;
                }
            }
        }
    }
}
