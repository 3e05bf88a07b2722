/*
 * Builds a token from two random two-digit numbers, the first 10 characters of a padded device id,
 * and an MD5 hex digest. The digest covers those values together with the current UTC hour as Unix
 * seconds. ProductInfoParse.removeFavoriteState appends this token to its request.
 */
using UnityEngine;
using System.Security.Cryptography;

using System;
using System.Text;


public class TokenCreator:MonoBehaviour
{
	
	/// <summary>
	/// Unix epoch, used to turn a time into seconds since 1970.
	/// </summary>
	public static DateTime BaseTime = new DateTime(1970,1,1);
	
	public static string getDeviceId()
	{
		return null;
	}
	/// <summary>
	/// c1*100+c2+deviceid+currenttimestamp
	/// </summary>
	/// <param name="deviceID"></param>
	/// <returns></returns>
	public static string createToken(string deviceID = "test548736")
	{
		// Padding with ten '6' characters ensures Substring(0, 10) succeeds, e.g. "abc" becomes
		// "abc6666666".
		string paddedDeviceID = deviceID+"6666666666";
		deviceID = paddedDeviceID.Substring(0, 10);
		string token = string.Empty;
		// Range with integers excludes the upper bound, giving 10 to 98, always two digits.
		int randnum1 = UnityEngine.Random.Range(10, 99);
		int randnum2 = UnityEngine.Random.Range(10, 99);
		DateTime _tm1 = System.DateTime.UtcNow;
		// Truncating to the hour keeps the timestamp constant within the hour, e.g. 13:47 UTC
		// becomes 13:00.
		DateTime _tm = new DateTime(_tm1.Year, _tm1.Month, _tm1.Day, _tm1.Hour, 0, 0);

		// Ticks are 100-nanosecond units, so dividing by 10,000,000 yields seconds.
		Int64 currenttimestamp = (_tm.Ticks - BaseTime.Ticks) / 10000000;  

		Debuger.Log("Current Time Stamp: "+currenttimestamp);
		
		// With random numbers 12 and 34 the prefix is "1234".
		String _nonmd5 = ""+(randnum1*100+randnum2)+deviceID+currenttimestamp;
		string _str = GetMD5(_nonmd5);

		// deviceID is always 10 characters here, so the first branch appends "10".
		if (deviceID.Length/10 > 0)
		{
			// Substring(8, 16) takes the middle 16 of the 32 hex characters.
			token = ""+randnum1+_str.Substring(8, 16)+randnum2+deviceID+deviceID.Length;
		}else{
			token = ""+randnum1+_str.Substring(8, 16)+randnum2+deviceID+"0"+deviceID.Length;
		}
		Debuger.Log("Token: "+ token);
		
		return token;
	}
	
	public static string GetMD5(string _sData)  
	{
		byte[] b = System.Text.Encoding.UTF8.GetBytes(_sData);   
		byte[] md5Data;
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		md5Data = md5.ComputeHash(b);
		md5.Clear();


		string _rt = string.Empty;  
		for (var i = 0; i < md5Data.Length; i++)  
		{  
			//转换成16进制写法
			_rt += ((md5Data[i]).ToString("x2").PadLeft(2, '0'));  
		}  

		return _rt.ToLower();  
	}


	// Use this for initialization
	void Start () {

		createToken();



	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
