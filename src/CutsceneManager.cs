/*
 * Holds inspector-set cutscene data: a starting camera object and entries pairing a camera path
 * with a cutscene flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CutsceneManager : MonoBehaviour
{
    public GameObject strtCutCam;
    public Scenes[] scene;

    #region Scenes Subclass
    /// <summary>
    /// Serializable so Unity shows and saves each entry's fields within the inspector array.
    /// </summary>
    [System.Serializable]
    public class Scenes
    {
        public GameObject cameraPath;
        public bool isCutscene;
    }
    #endregion
}
