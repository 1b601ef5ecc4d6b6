/*
 * A coin pool with ObjectPooling's behaviour, plus a static Instance that is found once and then
 * cached.
 */
using UnityEngine;

public class CoinsPooling : ObjectPooling
{
    private static CoinsPooling _instance;

    public static CoinsPooling Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<CoinsPooling>();
            }
            return _instance;
        }
    }
}
