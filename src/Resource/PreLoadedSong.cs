/*
 * One song as read from one tab-separated list line; favorites are stored by its Id.
 */
namespace VideokeSB.Resource
{
    public class PreLoadedSong
    {
        public int Id { get; set; }
        public string Number { get; set; }
        public string Title { get; set; }
        public string Artist { get; set; }
        public string Volume { get; set; }
    }
}
