using System.Collections.Generic;
using System.IO;
using System.Linq;
using VideokeSB.Resource;

namespace VideokeSB.Utils
{
    /// <summary>
    /// The favorites store: the ids of the favorite songs, one a line, in the app's data folder.
    /// </summary>
    public class FavoritesManager
    {
        public static FavoritesManager Instance { get; } = new FavoritesManager();

        private static string FilePath => Path.Combine(Settings.DataFolder, "favorites.txt");

        public List<PreLoadedSong> GetFavorites()
        {
            var ids = ReadIds();
            return ResourceLoader.GetAllSongs().Where(x => ids.Contains(x.Id)).ToList();
        }

        /// <summary>
        /// Adds the song, or removes it when it is a favorite already; returns whether it is one now.
        /// </summary>
        public bool ToggleFavorite(PreLoadedSong song)
        {
            var ids = ReadIds();
            bool isFavorite = ids.Add(song.Id);
            if (!isFavorite)
            {
                ids.Remove(song.Id);
            }

            Directory.CreateDirectory(Settings.DataFolder);
            File.WriteAllLines(FilePath, ids.Select(x => x.ToString()));
            return isFavorite;
        }

        private static HashSet<int> ReadIds()
        {
            return File.Exists(FilePath) ? new HashSet<int>(File.ReadAllLines(FilePath).Select(int.Parse)) : new HashSet<int>();
        }
    }
}
