// Stand-in for the Google Mobile Ads plugin: banners and interstitials load on a later frame and
// show or hide by printing a line; an interstitial closes on a later frame.
using System;
using UnityEngine;

namespace GoogleMobileAds.Common
{
    internal static class AdsLog
    {
        internal static void Say(string line) { EngineHost.Out.Say("[ads] " + line); }
    }
}

namespace GoogleMobileAds.Api
{
    using GoogleMobileAds.Common;

    public enum AdPosition { Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight, Center }

    public class AdSize
    {
        AdSize(int width, int height) { Width = width; Height = height; }
        public int Width { get; private set; }
        public int Height { get; private set; }

        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);
    }

    public class AdRequest
    {
        AdRequest() { }

        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class CustomNativeTemplateAd { }

    public class BannerView
    {
        readonly string adUnitId;

        /// <summary>
        /// The size and position are ignored and nothing is drawn, while the plugin places a banner
        /// of that size at that position.
        /// </summary>
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            Visible = true;
        }

        public event EventHandler<EventArgs> OnAdLoaded;

        public bool Loaded { get; private set; }
        public bool Visible { get; private set; }

        /// <summary>
        /// Loading here always succeeds on a later frame and never reports a failure, unlike the
        /// plugin, where a load can fail.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            EngineHost.Loop.Later(() =>
            {
                Loaded = true;
                EventHandler<EventArgs> handler = OnAdLoaded;
                if (handler != null) handler(this, EventArgs.Empty);
            });
        }

        public void Show()
        {
            Visible = true;
            AdsLog.Say("banner " + adUnitId + " shown");
        }

        public void Hide()
        {
            Visible = false;
            AdsLog.Say("banner " + adUnitId + " hidden");
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public event EventHandler<EventArgs> OnAdClosed;

        public bool Loaded { get; private set; }

        public void LoadAd(AdRequest request)
        {
            EngineHost.Loop.Later(() => Loaded = true);
        }

        public void Show()
        {
            AdsLog.Say("interstitial " + adUnitId + " shown");
            Loaded = false;
            EngineHost.Loop.Later(() =>
            {
                EventHandler<EventArgs> handler = OnAdClosed;
                if (handler != null) handler(this, EventArgs.Empty);
            });
        }
    }
}
