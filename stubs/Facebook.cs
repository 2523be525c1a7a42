// Stand-in for the Prime31 Facebook plugin (FacebookManager, FacebookBinding, Facebook, Prime31.Utils,
// ResultLogger). The host and tests raise FacebookManager's events as the native plugin would.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum FacebookSessionDefaultAudience
{
	OnlyMe
}

public static class FacebookManager
{
	public static event Action sessionOpenedEvent;
	public static event Action<string> loginFailedEvent;
	public static event Action<string> dialogCompletedWithUrlEvent;
	public static event Action<string> dialogFailedEvent;
	public static event Action<object> graphRequestCompletedEvent;
	public static event Action<string> graphRequestFailedEvent;
	public static event Action<object> restRequestCompletedEvent;
	public static event Action<string> restRequestFailedEvent;
	public static event Action<bool> facebookComposerCompletedEvent;
	public static event Action<string> reauthorizationFailedEvent;
	public static event Action reauthorizationSucceededEvent;
	public static event Action<string> shareDialogFailedEvent;
	public static event Action<Dictionary<string, object>> shareDialogSucceededEvent;

	public static void RaiseSessionOpened() { sessionOpenedEvent?.Invoke(); }
	public static void RaiseLoginFailed(string error) { loginFailedEvent?.Invoke(error); }
	public static void RaiseDialogCompletedWithUrl(string url) { dialogCompletedWithUrlEvent?.Invoke(url); }
	public static void RaiseDialogFailed(string error) { dialogFailedEvent?.Invoke(error); }
	public static void RaiseGraphRequestCompleted(object result) { graphRequestCompletedEvent?.Invoke(result); }
	public static void RaiseGraphRequestFailed(string error) { graphRequestFailedEvent?.Invoke(error); }
	public static void RaiseRestRequestCompleted(object result) { restRequestCompletedEvent?.Invoke(result); }
	public static void RaiseRestRequestFailed(string error) { restRequestFailedEvent?.Invoke(error); }
	public static void RaiseFacebookComposerCompleted(bool didSucceed) { facebookComposerCompletedEvent?.Invoke(didSucceed); }
	public static void RaiseReauthorizationFailed(string error) { reauthorizationFailedEvent?.Invoke(error); }
	public static void RaiseReauthorizationSucceeded() { reauthorizationSucceededEvent?.Invoke(); }
	public static void RaiseShareDialogFailed(string error) { shareDialogFailedEvent?.Invoke(error); }
	public static void RaiseShareDialogSucceeded(Dictionary<string, object> result) { shareDialogSucceededEvent?.Invoke(result); }
}

public static class FacebookBinding
{
	public static List<object> Permissions = new List<object> { "basic_info" };	// the session's grants

	public static List<object> getSessionPermissions()
	{
		return new List<object>(Permissions);
	}

	public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience audience)
	{
		Permissions.AddRange(permissions);
		FacebookManager.RaiseReauthorizationSucceeded();
	}
}

public class Facebook
{
	public static Facebook instance = new Facebook();
	public static List<Dictionary<string, object>> Posts = new List<Dictionary<string, object>>();	// posts made
	public static string FailNext;	// set by a test: the next post fails with this error

	/// <summary>
	/// The handler runs before this call returns and no network request is made; the real plugin
	/// calls back later, after Facebook replies.
	/// </summary>
	public void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption, Action<string, object> completionHandler)
	{
		string error = FailNext;
		FailNext = null;
		if(error != null){
			completionHandler(error, null);
			return;
		}
		Dictionary<string, object> post = new Dictionary<string, object> { { "message", message }, { "link", link }, { "name", linkName }, { "picture", linkToImage }, { "caption", caption } };
		Posts.Add(post);
		completionHandler(null, post);
	}
}

public static class ResultLogger
{
	public static void logObject(object result)
	{
		Debug.Log(result);
	}
}

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj)
		{
			Debug.Log(obj);
		}
	}
}
