// Stand-in for the Google Mobile Ads plug-in's API types that the ad client interfaces in src/ name.
// Plain types only: no ad service is written, and no code calls the interfaces.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest { }

	public class AdSize { }

	public class AdFailedToLoadEventArgs : EventArgs { }

	public class CustomNativeEventArgs : EventArgs { }
}
