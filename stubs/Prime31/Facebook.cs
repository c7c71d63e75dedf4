// Stand-in for the Prime31 Facebook plug-in (namespace Prime31: Facebook, P31Error).
// Instead of talking to Facebook the player is never signed in: a post calls its completion handler on the
// next frame with the error "not signed in" and no result.
using System;
using UnityEngine;

namespace Prime31
{
	public class Facebook
	{
		static Facebook s_Instance;

		Facebook()
		{
		}

		public static Facebook instance
		{
			get
			{
				if (s_Instance == null)
					s_Instance = new Facebook();
				return s_Instance;
			}
		}

		/// <summary>
		/// Only message is used, and only for the log. The plug-in posts the link, image and
		/// caption along with it.
		/// </summary>
		public void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption, Action<string, object> completionHandler)
		{
			Debug.Log("Facebook: post \"" + message + "\": not signed in");
			EngineHost.Post(delegate
			{
				if (completionHandler != null)
					completionHandler("not signed in", null);
			});
		}
	}

	// The error the Facebook events carry; here always "not signed in".
	public class P31Error
	{
		readonly string m_Message;

		internal P31Error(string message)
		{
			m_Message = message;
		}

		public override string ToString()
		{
			return m_Message;
		}
	}
}

// The Prime31 REST kit namespace is imported by the game but nothing is used from it.
namespace P31RestKit
{
	internal static class NamespacePlaceholder
	{
	}
}
