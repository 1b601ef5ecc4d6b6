/*
 * A road pool with ObjectPooling's behaviour, plus a static Instance that is found once and then
 * cached.
 */
using UnityEngine;

public class RoadPooling : ObjectPooling
{
    private static RoadPooling _instance;

    public static RoadPooling Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<RoadPooling>();
            }
            return _instance;
        }
    }
}
