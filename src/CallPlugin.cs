/*
 * Wraps native functions linked into the player binary through DllImport("__Internal"). They cover
 * the camera, the photo library, purchases, mail, a country code, a UUID and an embedded web view.
 * Every public wrapper except getUUID skips the native call when running in the macOS editor and
 * only logs a message; getContryCode returns an empty string there. The mObject and method strings
 * are passed to the native side unchanged.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class CallPlugin

{
	[DllImport("__Internal")]
	private static extern void _OpenURLViber(string phoneNumber);

	[DllImport("__Internal")]
	private static extern void _SendMailTo(string mailTo, string subject, string body);

	[DllImport("__Internal")]
	private static extern string _GetContryCodeDict();

	[DllImport("__Internal")]
	private static extern void _LoadWebview(string url, int x, int y, int width, int height);

	[DllImport("__Internal")]
	private static extern void _LoadWebviewHandleLink(string mObject, string method, string url, int x, int y, int width, int height);

	[DllImport("__Internal")]
	private static extern void _RemoveWebView();

	[DllImport("__Internal")]
	private static extern void _PurchaseWithProduct(string productId, string mObject, string method);

	[DllImport("__Internal")]
	private static extern void _OpenCamera(string mObject, string method);

	[DllImport("__Internal")]
	private static extern void _OpenLibrary(string mObject, string method);

	[DllImport("__Internal")]
	private static extern string _GetUUID();

	/// <summary>
	/// Unlike the other wrappers, getUUID has no editor check, so it always calls the native
	/// function.
	/// </summary>
	public static string getUUID()
	{
		return _GetUUID();
	}

	public static void openCamera(string mObject, string method)
	{
		// Only the macOS editor is excluded, so every other platform, the Windows editor included,
		// reaches the native call.
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			Debug.Log("Open Camera");
			_OpenCamera(mObject, method);
		}
		else
		{
			Debug.Log("Please run on device !");
		}
	}

	public static void openLibrary(string mObject, string method)
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			Debug.Log("Open Library");
			_OpenLibrary(mObject, method);
		}
		else
		{
			Debug.Log("Please run on device !");
		}
	}


	public static void purchaseWithProduct(string productId, string mObject, string method)
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			Debug.Log("Call Purchase");
			_PurchaseWithProduct(productId, mObject, method);
		}
		else
		{
			Debug.Log("Please run on device !");
		}
	}

	public static void openURLViber(string phoneNumber)
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			_OpenURLViber(phoneNumber);
		}
		else
		{
			Debug.Log("Please run on device !");
		}
	}

	public static void sendEMail(string emailTo, string subject, string body){
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			_SendMailTo(emailTo, subject, body);
		}
		else
		{
			Debug.Log("Please run on device !");
		}
	}

	/// <summary>
	/// Returns whatever string the native side builds. In the macOS editor the result is
	/// string.Empty, so callers must handle an empty value.
	/// </summary>
	public static string getContryCode()
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			return _GetContryCodeDict();
		}
		else
		{
			Debug.Log("Please run on device !");
			return string.Empty;
		}
	}

	/// <summary>
	/// x, y, width and height go to the native web view as given; no conversion from Unity screen
	/// coordinates happens here.
	/// </summary>
	public static void loadWebview(string url, int x, int y, int width, int height)
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			_LoadWebview(url, x, y, width, height);
		}
		else
		{
			Debug.Log("Please run on device !");
		}
	}


	/// <summary>
	/// Works like loadWebview but also forwards mObject and method to the native side along with
	/// the url.
	/// </summary>
	public static void loadWebviewHandleLink(string mObject, string method, string url, int x, int y, int width, int height)
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			_LoadWebviewHandleLink(mObject, method, url, x, y, width, height);
		}
		else
		{
			Debug.Log("Please run on device !");
		}
	}

	public static void removeWebview()
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			_RemoveWebView();
		}
		else
		{
			Debug.Log("Please run on device !");
		}
	}
}
