// Stand-in for the share plug-ins (Twitter posting and the system share sheet): each share is
// logged with its text, link and image path.
using UnityEngine;

public static class Twitter
{
	public static void Post(string text, string url, string imagePath)
	{
		Debug.Log("Share(Twitter): " + text + " " + url + " image=" + imagePath);
	}
}

public static class SocialConnector
{
	public static void Share(string text, string url, string imagePath)
	{
		Debug.Log("Share: " + text + " " + url + " image=" + imagePath);
	}
}
