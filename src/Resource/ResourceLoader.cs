using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace VideokeSB.Resource
{
    public static class ResourceLoader
    {
        // Each list is read once, so a song is the same instance wherever it is listed.
        private static readonly ConcurrentDictionary<string, List<PreLoadedSong>> Lists = new ConcurrentDictionary<string, List<PreLoadedSong>>();

        public static IEnumerable<PreLoadedSong> GetSongs(string listName) => Lists.GetOrAdd(listName, Read);

        public static IEnumerable<PreLoadedSong> GetNewSongs() => GetSongs("NewSongs");

        public static IEnumerable<PreLoadedSong> GetAllSongs() => GetSongs("Platinum").Concat(GetSongs("Megapro")).Concat(GetNewSongs());

        /// <summary>
        /// One song a line, tab-separated: Id, Number, Title, Artist, Volume. Sorted by title, then
        /// artist, as the grouping by first letter needs.
        /// </summary>
        private static List<PreLoadedSong> Read(string listName)
        {
            using (var stream = typeof(ResourceLoader).Assembly.GetManifestResourceStream($"VideokeSB.Resource.{listName}.txt"))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd()
                             .Split(new[] { '\n', '\r' }, System.StringSplitOptions.RemoveEmptyEntries)
                             .Select(line => line.Split('\t'))
                             .Select(x => new PreLoadedSong { Id = int.Parse(x[0]), Number = x[1], Title = x[2], Artist = x[3], Volume = x[4] })
                             .OrderBy(x => x.Title)
                             .ThenBy(x => x.Artist)
                             .ToList();
            }
        }
    }
}
