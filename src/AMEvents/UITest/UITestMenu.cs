using System.Collections.Generic;
using UnityEngine;

namespace AMEvents.UITest
{
	/// <summary>
	/// On-screen test menu: a TestFolder whose buttons raise the ad events.
	/// </summary>
	public class UITestMenu : MonoBehaviour
	{
		TestFolder folder;

		void Awake () {
			folder = new TestFolder ("Ads", new List<TestFolder> {
				new TestFolder ("Banner click", null) { click = Ad.Banner.RaiseClick },
				new TestFolder ("Interstitial impression", null) { click = Ad.Interstitial.RaiseImpression }
			});
		}

		void OnGUI () {
			folder.Show ();
		}
	}
}
