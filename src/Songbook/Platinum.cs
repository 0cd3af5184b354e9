/*
 * The Platinum songbook; its Name picks the embedded song list it reads.
 */
namespace VideokeSB.Songbook
{
    public class Platinum : SongbookBase
    {
        public override string Name => "Platinum";
    }
}
