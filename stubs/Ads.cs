// Stand-in for the ads service: no ad is shown, each call is only printed.
using System;

public class AdsManager
{
    public static readonly AdsManager Instance = new();

    static void Show(string call) => Console.WriteLine("Ads: " + call);
    public void ShowBannerAtTopLeft() => Show(nameof(ShowBannerAtTopLeft));
    public void ShowBannerAtTopRight() => Show(nameof(ShowBannerAtTopRight));
    public void ShowBannerAtBottom() => Show(nameof(ShowBannerAtBottom));
    public void HideBanner() => Show(nameof(HideBanner));
    public void ShowAppLovin() => Show(nameof(ShowAppLovin));
    public void ShowInterstitial() => Show(nameof(ShowInterstitial));
    public void nativeaddLarge() => Show(nameof(nativeaddLarge));
    public void Nativealargedestroy() => Show(nameof(Nativealargedestroy));
}
