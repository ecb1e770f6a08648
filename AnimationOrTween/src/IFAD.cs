/*
 * Static advert entry points; every method body is guarded by a check that the game is not running
 * in the macOS Unity editor, and the interstitial methods also test openflag.
 */
using UnityEngine;

public class IFAD  {

	/// <summary>
	/// Shared by the insert methods; showInsert, hideInsert and closeInsert act only while it is
	/// true.
	/// </summary>
	static bool openflag=false;
	
	public IFAD()
	{
	}
	
	public static void myGrade()
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
		}
	}
	
	public static void openBanner()
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
		}
	}
	
	public static void closeBanner()
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
		}
	}
	
	public static void openInsert()
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			// An offline device or an already set flag ends the call early.
			if(Application.internetReachability==NetworkReachability.NotReachable || openflag)
			{
				return;
			}
		}
	}
	
	public static void showInsert()
	{
	
		if( (Application.platform != RuntimePlatform.OSXEditor) && (openflag == true) )
		{
		}
	}
	
	public static void hideInsert()
	{
		if( (Application.platform != RuntimePlatform.OSXEditor) && (openflag == true) )
		{
		}
	}
	
	public static void closeInsert()
	{
		if( (Application.platform != RuntimePlatform.OSXEditor) && (openflag == true) )
		{
		}
	}
}
