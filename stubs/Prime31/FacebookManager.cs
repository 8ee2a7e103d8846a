// Stand-in for Prime31's FacebookManager: the Facebook plugin's events, raised by the stand-in's FacebookCombo and Facebook.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public static class FacebookManager
	{
		public static event Action sessionOpenedEvent;
		public static event Action preLoginSucceededEvent;
		/// <summary>
		/// Never raised in this stub, and neither are the graph request, composer, share dialog and
		/// dialogFailedEvent events; only the login, reauthorization and dialog-completed events
		/// fire here.
		/// </summary>
		public static event Action<P31Error> loginFailedEvent;
		public static event Action<object> graphRequestCompletedEvent;
		public static event Action<P31Error> graphRequestFailedEvent;
		public static event Action<bool> facebookComposerCompletedEvent;
		public static event Action<Dictionary<string, object>> shareDialogSucceededEvent;
		public static event Action<P31Error> shareDialogFailedEvent;
		public static event Action<string> dialogCompletedWithUrlEvent;
		public static event Action<P31Error> dialogFailedEvent;
		public static event Action reauthorizationSucceededEvent;
		public static event Action<P31Error> reauthorizationFailedEvent;

		internal static void OnLogin()
		{
			if (preLoginSucceededEvent != null) preLoginSucceededEvent();
			if (sessionOpenedEvent != null) sessionOpenedEvent();
		}

		internal static void OnReauthorization(P31Error error)
		{
			if (error == null) { if (reauthorizationSucceededEvent != null) reauthorizationSucceededEvent(); }
			else if (reauthorizationFailedEvent != null) reauthorizationFailedEvent(error);
		}

		internal static void OnDialogCompleted(string url)
		{
			if (dialogCompletedWithUrlEvent != null) dialogCompletedWithUrlEvent(url);
		}
	}
}
