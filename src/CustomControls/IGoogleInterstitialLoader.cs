/*
 * Contract to request, check and show an interstitial ad.
 */
namespace VideokeSB.CustomControls
{
    public interface IGoogleInterstitialLoader
    {
        void RequestNewInterstitial(string AdUnitId);

        bool IsLoaded();

        void Show();
    }
}
