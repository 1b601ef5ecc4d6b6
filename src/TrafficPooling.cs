/*
 * A traffic pool with ObjectPooling's behaviour, plus a static Instance that is found once and
 * then cached.
 */
using UnityEngine;

public class TrafficPooling : ObjectPooling
{
    private static TrafficPooling _instance;

    public static TrafficPooling Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<TrafficPooling>();
            }
            return _instance;
        }
    }
}
