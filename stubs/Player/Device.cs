// Stand-in for the Android device side (the Java activity behind AndroidJavaObject): channel code, exit, share and payment.
using System.Collections.Generic;
using UnityEngine;

public static class Device
{
	/// <summary>The payment answers unpaid; only a test's own call may set this.</summary>
	public static bool PayAnswersPaid;
	public static string ChannelCode = "1";
	public static readonly List<string> Calls = new List<string>();

	public static object Call(string className, string method, object[] args)
	{
		Calls.Add(method);
		switch (method)
		{
			case "getChannelCode":
				return ChannelCode;
			case "Pay":
				EngineHost.SendMessageToObject("AndroidPayPrefabs", "SDKBackMsg", PayAnswersPaid ? "0|0" : "1|1|支付失败!");
				break;
		}
		return null;
	}
}
