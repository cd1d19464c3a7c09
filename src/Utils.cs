using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Helpers shared by the scripts: text formats, paths, curves and map checks.
/// </summary>
public static class Utils
{
    /// <summary>
    /// True while a battle (campaign or PvP) is on screen.
    /// </summary>
    public static bool CheckIsInBattle()
    {
        return CampaignScene.Instance != null;
    }

    /// <summary>
    /// Whether the world point lies on the map's move path: the land path (the area tagged
    /// TouchPathTrigger), or with onWaterPath the water path of the ships (WaterTouchPathTrigger).
    /// </summary>
    public static bool CheckPointOnMovePath(Vector3 point, bool onWaterPath)
    {
        foreach (GameObject area in GameObject.FindGameObjectsWithTag(onWaterPath ? "WaterTouchPathTrigger" : "TouchPathTrigger"))
        {
            PolygonCollider2D polygon = area.GetComponent<PolygonCollider2D>();
            if (polygon != null && IsInPolygon(point - area.transform.position, polygon.points))
            {
                return true;
            }
        }
        return false;
    }

    static bool IsInPolygon(Vector2 p, Vector2[] points)
    {
        bool inside = false;
        for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
        {
            if ((points[i].y > p.y) != (points[j].y > p.y)
                && p.x < (points[j].x - points[i].x) * (p.y - points[i].y) / (points[j].y - points[i].y) + points[i].x)
            {
                inside = !inside;
            }
        }
        return inside;
    }

    /// <summary>
    /// Compares dotted version numbers part by part, a missing part counting as 0: negative when
    /// a is older than b, 0 when equal, positive when newer. "1.2" against "1.10" is negative.
    /// </summary>
    public static int CompareVersion(string a, string b)
    {
        string[] partsA = (a ?? "").Split('.');
        string[] partsB = (b ?? "").Split('.');
        for (int i = 0; i < Math.Max(partsA.Length, partsB.Length); i++)
        {
            int numberA, numberB;
            int.TryParse(i < partsA.Length ? partsA[i] : "0", out numberA);
            int.TryParse(i < partsB.Length ? partsB[i] : "0", out numberB);
            if (numberA != numberB)
            {
                return numberA.CompareTo(numberB);
            }
        }
        return 0;
    }

    /// <summary>
    /// Joins the parts with "/".
    /// </summary>
    public static string CreatePath(params string[] parts)
    {
        return string.Join("/", parts);
    }

    /// <summary>
    /// The text cut to maxLength characters, with "..." after a cut.
    /// </summary>
    public static string CropString(this string text, int maxLength)
    {
        if (string.IsNullOrEmpty(text) || text.Length <= maxLength)
        {
            return text;
        }
        return text.Substring(0, maxLength) + "...";
    }

    /// <summary>
    /// Thousands grouped with commas: 1500000 gives "1,500,000".
    /// </summary>
    public static string FormatCurrency(int value)
    {
        return value.ToString("#,##0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Seconds as "mm:ss", or "h:mm:ss" from an hour up; a time below zero shows as "00:00".
    /// </summary>
    public static string FormatTime(float seconds)
    {
        TimeSpan time = TimeSpan.FromSeconds(Math.Max(0, Math.Floor(seconds)));
        if (time.TotalHours >= 1)
        {
            return string.Format("{0}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
        }
        return string.Format("{0:00}:{1:00}", time.Minutes, time.Seconds);
    }

    public static NetworkReachability GetNetworkType()
    {
        return Application.internetReachability;
    }

    /// <summary>
    /// The point at t (0 to 1) on the quadratic Bezier curve from start through mid to end.
    /// </summary>
    public static Vector3 GetPointInBezierPath(Vector3 start, Vector3 mid, Vector3 end, float t)
    {
        float u = 1 - t;
        return u * u * start + 2 * u * t * mid + t * t * end;
    }

    /// <summary>
    /// Whether the animator's controller declares a parameter of that name.
    /// </summary>
    public static bool HasParameter(string paramName, Animator animator)
    {
        foreach (AnimatorControllerParameter param in animator.parameters)
        {
            if (param.name == paramName)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Roman numerals, e.g. 4 gives "IV" and 14 "XIV".
    /// </summary>
    public static string ToRoman(this int number)
    {
        int[] values = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
        string[] numerals = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };
        string result = "";
        for (int i = 0; i < values.Length; i++)
        {
            while (number >= values[i])
            {
                result += numerals[i];
                number -= values[i];
            }
        }
        return result;
    }

    /// <summary>
    /// The point of the UI camera (NGUI's) that sits on the screen where the game camera shows the
    /// world point.
    /// </summary>
    public static Vector3 ViewPortUnityToNguiCamera(Vector3 worldPoint)
    {
        Vector3 viewport = Camera.main.WorldToViewportPoint(worldPoint);
        Vector3 uiPoint = UICamera.mainCamera.ViewportToWorldPoint(viewport);
        uiPoint.z = 0;
        return uiPoint;
    }
}
