// Plain stand-ins for the AdMob, Twitter and Facebook plug-ins (ad and sign-in services are not
// rebuilt): each call is printed with its arguments.
using System.Collections.Generic;
using UnityEngine;

public enum AdMobAndroidAd { smartBanner }

public enum AdMobAdPlacement { BottomCenter }

public static class AdMobAndroid {
	public static void requestInterstital(string unitId) {
		Host.Print("AdMobAndroid.requestInterstital", unitId);
	}

	public static void createBanner(string unitId, AdMobAndroidAd type, AdMobAdPlacement placement) {
		Host.Print("AdMobAndroid.createBanner", unitId, type, placement);
	}

	public static void displayInterstital() {
		Host.Print("AdMobAndroid.displayInterstital");
	}
}

/// <summary>Logged out until the login dialog has been shown.</summary>
public static class TwitterAndroid {
	static bool loggedIn;

	public static void init(string consumerKey, string consumerSecret) {
		Host.Print("TwitterAndroid.init", consumerKey, consumerSecret);
	}

	public static bool isLoggedIn() {
		return loggedIn;
	}

	public static void showLoginDialog() {
		Host.Print("TwitterAndroid.showLoginDialog");
		loggedIn = true;
	}

	public static void postStatusUpdate(string status) {
		Host.Print("TwitterAndroid.postStatusUpdate", status);
	}
}

public static class FacebookAndroid {
	public static void showDialog(string method, Dictionary<string, string> parameters) {
		Host.Print("FacebookAndroid.showDialog", method, string.Join(", ", parameters));
	}
}
