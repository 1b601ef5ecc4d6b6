/*
 * Ensures external storage permission on Android through one lazily created instance:
 * InitiatePermissionsUsage checks the write permission and, if it is missing, requests both read
 * and write, logging the result.
 */
using UnityEngine;

public class AndroidPermissionsUsage
{
    private const string WRITE_STORAGE_PERMISSION = "android.permission.WRITE_EXTERNAL_STORAGE";
    private const string READ_STORAGE_PERMISSION = "android.permission.READ_EXTERNAL_STORAGE";
    private string[] permissionNames = new string[]{WRITE_STORAGE_PERMISSION,READ_STORAGE_PERMISSION};

    private static AndroidPermissionsUsage _instance;

    private AndroidPermissionsUsage () {}

    /// <summary>
    /// Created on first access; later accesses return the same object.
    /// </summary>
    public static AndroidPermissionsUsage Instance { get {
            if (_instance == null) {
                _instance = new AndroidPermissionsUsage();
            }
            return _instance;
            } }

    public void InitiatePermissionsUsage(){
        if (!CheckPermissions()) {
            AskForGrantPermissions();
        }
    }



    bool CheckPermissions() {
        // Other platforms count as granted, so nothing is requested there.
        if (Application.platform != RuntimePlatform.Android) 
            return true;
        // Only write is checked, though both permissions are requested.
        return AndroidPermissionsManager.IsPermissionGranted (WRITE_STORAGE_PERMISSION);
    }

    void AskForGrantPermissions(){
        // The callbacks only log, so a denial changes no state and the next
        // InitiatePermissionsUsage call asks again.
        AndroidPermissionsManager.RequestPermission(permissionNames,
            new AndroidPermissionCallback(
                (grantedPermission) => {
                    Debug.Log("permissions granted");
                    return;
                }, 
                (deniedPermission) => {
                    Debug.Log("permissions denied");
                    return;
                }
            )
        );
    }
}
