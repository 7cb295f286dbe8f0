/*
 * Gates console output by one verbosity number taken from Global.showDebugInfo: each flag is
 * computed from it once, and each method checks one flag before writing through
 * MonoBehaviour.print or Debug.LogError.
 */
using System;
using UnityEngine;

public class Log
{
	public const  int nodebug = -1;    
	/// <summary>
	/// Read once during static initialisation, and the flags below copy their values from it at
	/// that moment, so assigning debugLevel later leaves them unchanged.
	/// </summary>
	public static int debugLevel = Global.showDebugInfo; 
	public static bool exdebug = debugLevel >= 5;                                                       
	public static bool debug = debugLevel >= 4;                                                       
	public static bool info = debugLevel >= 3;                                                        
	public static bool warn = debugLevel >= 2;                                                        
	public static bool error = debugLevel >= 1;                                                       
	/// <summary>
	/// The thresholds stack: a level of 3 turns on info, warn, error and business but not debug or
	/// exdebug, while nodebug (-1) turns every flag off.
	/// </summary>
	public static bool business = debugLevel >= 0;    

	public static void err(System.Object s){
		if(business) {UnityEngine.Debug.LogError(s);}
	}
	
	public static void b(System.Object s)
	{
		if(business) {MonoBehaviour.print(s);}
	}
	public static void e(System.Object s)
	{
		if(error) {MonoBehaviour.print(s);}
	}
	public static void w(System.Object s)
	{
		if(warn) {MonoBehaviour.print(s);}
	}
	public static void i(System.Object s)
	{
		if(info) {MonoBehaviour.print(s);}
	}
	public static void d(System.Object s)
	{
		if(debug) {MonoBehaviour.print(s);}
	}

	/// <summary>
	/// An unexpected state, logged as an error.
	/// </summary>
	public static void Exception(System.Object s)
	{
		if(error) {UnityEngine.Debug.LogError(s);}
	}
	public static void DebugLog(System.Object s)
	{
		if(debug) {MonoBehaviour.print(s);}
	}
	public static void Error(System.Object s)
	{
		if(error) {UnityEngine.Debug.LogError(s);}
	}
	/// <summary>
	/// Gated as info, but written to the error log.
	/// </summary>
	public static void InfoError(System.Object s)
	{
		if(info) {UnityEngine.Debug.LogError(s);}
	}
	public static void L(System.Object s)
	{
		if(debug) {MonoBehaviour.print(s);}
	}

	public static void dl(byte[] s) {
		// At level 4 only arrays shorter than 300 bytes are printed, while level 5 prints any
		// length; bytes {1,2,3} print as "1,2,3," with a trailing comma.
		if((debug && s.Length < 300) || exdebug){
			String str = string.Empty;
			foreach(byte b in s){
				str = str + b + ",";
			}
			MonoBehaviour.print(string.Format(str));
		}
	}

}
