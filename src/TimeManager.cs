/*
 * Reads network time from the Date header of an HTTP response and stores it beside the device
 * clock reading taken right after. Both static timestamps stay MinValue until GetDateTime has run.
 */
using UnityEngine;
using System.Collections;

public class TimeManager : MonoBehaviour
{
    public static System.DateTime DataNet = System.DateTime.MinValue;
    public static System.DateTime DataLocal = System.DateTime.MinValue;
    public static string timeServer = "http://www.microsoft.com";

    public static IEnumerator GetDateTime()
    {
        System.Net.HttpWebRequest Request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(timeServer);
        System.Net.WebResponse Response = Request.GetResponse();

        string _date = Response.Headers["date"];

        // The header uses the RFC 1123 layout; AssumeUniversal treats it as UTC and converts the
        // result to local time, matching DateTime.Now below.
        TimeManager.DataNet = System.DateTime.ParseExact(_date, "ddd, dd MMM yyyy HH:mm:ss 'GMT'", System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat, System.Globalization.DateTimeStyles.AssumeUniversal);
        TimeManager.DataLocal = System.DateTime.Now;
       
        Response.Close();
        yield return null;
    }

    public static System.DateTime GetLocalTime()
    {
        return System.DateTime.Now;
    }
}
