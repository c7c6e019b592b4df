// Stand-in of the Google Mobile Ads (AdMob) plug-in: no ads are fetched; a banner keeps its loaded/visible state and prints each call.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top }

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize("Banner");
		private readonly string name;

		private AdSize(string name) { this.name = name; }

		public override string ToString() { return name; }
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView
	{
		public static BannerView Last;
		private readonly string adUnitId;
		public bool IsLoaded { get; private set; }
		public bool IsVisible { get; private set; }

		public event Action AdLoaded;
		public event Action<string> AdFailedToLoad;
		public event Action AdOpened;
		public event Action AdClosing;
		public event Action AdClosed;
		public event Action AdLeftApplication;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			this.adUnitId = adUnitId;
			Last = this;
			Engine.Print("AdMob BannerView " + adUnitId + " " + adSize + " " + position);
		}

		/// <summary>
		/// Marks the banner loaded and visible and raises AdLoaded at once, never AdFailedToLoad;
		/// the real plug-in loads from AdMob asynchronously and may report failure.
		/// </summary>
		public void LoadAd(AdRequest request)
		{
			Engine.Print("AdMob LoadAd " + adUnitId);
			IsLoaded = true;
			IsVisible = true;
			if (AdLoaded != null)
				AdLoaded();
		}

		public void Show()
		{
			Engine.Print("AdMob Show");
			IsVisible = true;
		}

		public void Hide()
		{
			Engine.Print("AdMob Hide");
			IsVisible = false;
		}

		public void Destroy()
		{
			Engine.Print("AdMob Destroy");
			IsLoaded = false;
			IsVisible = false;
		}
	}
}
