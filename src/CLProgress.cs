using UnityEngine;

public class CLProgress : MonoBehaviour
{
    /// <summary>
    /// Stores the level after the one just finished under the key; QuestManager.questProgression wraps it.
    /// </summary>
    public void updateLevel(string key, int level)
    {
        PlayerPrefs.SetInt(key, level + 1);
    }
}
