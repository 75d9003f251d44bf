/*
 * Event-argument types that carry a failure message or a custom native template ad to handlers.
 */
using GoogleMobileAds.Common;
using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
    public class CustomNativeEventArgs : EventArgs
    {
        public CustomNativeTemplateAd nativeAd { get; set; }
    }

}
