// Stand-in for the Android permission plugin and the device behind it: it keeps which permissions are
// granted, and the device's user answers each request (allowing it unless userAllows is set false).
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidPermissionCallback
{
    internal readonly Action<string> onGranted;
    internal readonly Action<string> onDenied;

    public AndroidPermissionCallback(Action<string> onGrantedCallback, Action<string> onDeniedCallback)
    {
        onGranted = onGrantedCallback;
        onDenied = onDeniedCallback;
    }
}

public static class AndroidPermissionsManager
{
    static readonly HashSet<string> granted = new HashSet<string>();
    public static bool userAllows = true;

    public static bool IsPermissionGranted(string permissionName) => granted.Contains(permissionName);

    public static void RequestPermission(string[] permissionNames, AndroidPermissionCallback callback)
    {
        Debug.Log("android asks for " + string.Join(", ", permissionNames));
        foreach (string permissionName in permissionNames)
        {
            if (userAllows)
            {
                granted.Add(permissionName);
                callback.onGranted(permissionName);
            }
            else
            {
                callback.onDenied(permissionName);
            }
        }
    }

    internal static void Reset()
    {
        granted.Clear();
        userAllows = true;
    }
}
