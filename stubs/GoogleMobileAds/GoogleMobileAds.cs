/*
 * Stand-in for the mobile ads plug-in's API (BannerView, InterstitialAd, AdRequest, AdSize). Every
 * call goes through a client that prints what it was asked to do: no ad is fetched and nothing is
 * ever bought. Compiled into the game, beside src/GoogleMobileAds which holds the clients' contracts.
 */
using System;
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class BannerView
    {
        readonly IGoogleMobileAdsBannerClient client = new PrintingAdsClient();
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) => client.CreateBannerView(adUnitId, adSize, position);
        public void LoadAd(AdRequest request) => client.LoadAd(request);
        public void Hide() => client.HideBannerView();
    }

    public class InterstitialAd
    {
        readonly IGoogleMobileAdsInterstitialClient client = new PrintingAdsClient();
        public InterstitialAd(string adUnitId) => client.CreateInterstitialAd(adUnitId);
        public void LoadAd(AdRequest request) => client.LoadAd(request);
        public bool IsLoaded() => client.IsLoaded();
        public void Show() => client.ShowInterstitial();
    }
}

namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    // A request counts as loaded at once; showing it only prints.
    internal class PrintingAdsClient : IGoogleMobileAdsBannerClient, IGoogleMobileAdsInterstitialClient
    {
        string kind, unit;
        bool loaded;

        static void Print(string line) => Debug.Log("[ads] " + line);

        public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position) { kind = "banner"; unit = adUnitId; Print("create banner " + adUnitId + " " + position); }
        public void CreateInterstitialAd(string adUnitId) { kind = "interstitial"; unit = adUnitId; Print("create interstitial " + adUnitId); }
        public void LoadAd(AdRequest request) { loaded = true; Print("load " + kind + " " + unit); }
        public bool IsLoaded() => loaded;
        public void ShowBannerView() => Print("show banner " + unit);
        public void HideBannerView() => Print("hide banner " + unit);
        public void ShowInterstitial() { loaded = false; Print("show interstitial " + unit); }
        public void DestroyBannerView() => Print("destroy banner " + unit);
        public void DestroyInterstitial() => Print("destroy interstitial " + unit);
        public void SetInAppPurchaseParams(IInAppPurchaseListener listener, string androidPublicKey) { }
    }
}
