/*
 * Bridges Unity to native iOS in-app purchase functions linked into the player binary, and keeps
 * the latest purchase or restore result as a log string that callers read through GetLog.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class iOSManager : MonoBehaviour {

	private static iOSManager _instance;
	private string strLog = "Unity3D iOS In App Purchase Sample";
	public string strPostMsg = string.Empty;

	#region ios define
    [DllImport ("__Internal")]
	private static extern void iOSInAppInit ();
    [DllImport ("__Internal")]
	private static extern void iOSBuyItem(string strProductId);
    [DllImport ("__Internal")]
	private static extern void iOSRestoreCompletedTransactions();
	#endregion ios define

	/// <summary>
	/// Lazily creates a GameObject named iOSManager carrying this component on the first call;
	/// later calls return that same instance.
	/// </summary>
	public static iOSManager GetInstance()
	{
		if (_instance == null)
			_instance = new GameObject("iOSManager").AddComponent<iOSManager>();
		
		return _instance;
	}

	public void InAppInit()
	{
		iOSInAppInit();
	}
	
	public void BuyItem(string strProductId)
	{
		iOSBuyItem(strProductId);
	}	
	
	public void ResultBuyItem(string strResult)
	{
		SetLog("ResultBuyItem " + strResult);
	}	

	public void RestoreCompletedTransactions()
	{
		iOSRestoreCompletedTransactions();
	}
	public void ResultRestoreItem(string strRestoreItemId)
	{
		SetLog("ResultRestoreItem " + strRestoreItemId);
	}

	/// <summary>
	/// Overwrites rather than appends, so GetLog returns only the latest message.
	/// </summary>
	public void SetLog(string _strLog)
	{
		strLog = _strLog;
	}

	public string GetLog()
	{
		return strLog;
	}
}
