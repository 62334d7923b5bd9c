using System;

namespace AMEvents
{
	/// <summary>
	/// Events of the ad side: it calls the Raise methods, the game listens.
	/// </summary>
	public static class Ad
	{
		public static class Banner
		{
			public static event Action Click;

			public static void RaiseClick () {
				if (Click != null)
					Click ();
			}
		}

		public static class Interstitial
		{
			public static event Action Impression;

			public static void RaiseImpression () {
				if (Impression != null)
					Impression ();
			}
		}
	}
}
