/*
 * The Megapro songbook; its Name picks the embedded song list it reads.
 */
namespace VideokeSB.Songbook
{
    public class Megapro : SongbookBase
    {
        public override string Name => "Megapro";
    }
}
