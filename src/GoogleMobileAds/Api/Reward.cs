/*
 * Event arguments carrying a reward's type and its amount.
 */
using System;
using UnityEngine;
using GoogleMobileAds;

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs
    {
        public String Type { get; set; }
        public double Amount { get; set; }
    }
}
