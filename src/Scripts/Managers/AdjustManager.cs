/*
 * Sends an Adjust tracking event for a game event name, using GetToken to map the name to an event
 * token.
 */
using System.Collections.Generic;
using com.adjust.sdk;
using UnityEngine;

public class AdjustManager : MonoBehaviour {

	public static void LogEvent(string str)
	{
		//get token and send
		string token = GetToken(str);
		// Names that map to an empty token are dropped without sending anything.
		if (token == string.Empty)
			return;
		
		AdjustEvent adjustEvent = new AdjustEvent(token);
		Adjust.trackEvent(adjustEvent);
	}

	private static string GetToken(string str)
	{
		string token = string.Empty;

		//LEVEL
		if (str.Remove(3) == "lvl")
		{
			int level = int.Parse(str.Remove(0, 3));
			token = "";
		}
		else if (str == "interstitial-click")
		{
			token = "YOUR_ADJUST_EVENT_TOKEN";
		}
		else
		{
			token = "";
		}
		return token;
	}
}
