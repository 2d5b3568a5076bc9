/*
 * Serializable holder for two app IDs, one for iPhone and one for Android.
 */
using System;
using System.Security;
using UnityEngine;
using SDK;
using LitJson;

[Serializable]
public class AdfurikunMovieRewardAdConfig
{
	public string iPhoneAppID;
	public string androidAppID;
}
