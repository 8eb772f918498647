/*
 * Global debug and build settings read as static fields; LOGIN_ID exposes its private value
 * through a get-only property.
 */
using UnityEngine;

public static class DBGDefine {
	public static bool DISPLAY_SYSLOG = false;
    public static readonly bool RELEASE_FLAG = true;
    public static readonly string OS = "Android";
    public static string SNO = "123456789";
    public static string CODING = "1";
	
	private static string m_loginID = "000000000";
	public static string LOGIN_ID{ get{ return m_loginID; } }
		
}
