// Stand-in for the phone's share sheet: prints what would be shared.
using System;
using UnityEngine;

public static class AndroidSocialGate
{
	public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern)
	{
		Console.WriteLine("share sheet: " + caption + " | " + message + " | picture " + texture.width + "x" + texture.height);
	}
}
