/*
 * Startup scene. Awake sets up the screen and the game SDK, and Start loads the Launcher scene one
 * frame later. LoadGCMovie plays a full-screen movie once, remembering that it played under a
 * PlayerPrefs key.
 */
using UnityEngine;
using System.Collections;

public class Introduce : MonoBehaviour
{
    public CanvasGroup cgGoogle;
    public UnityEngine.UI.Image imgGoogle;
    public Sprite[] spGoogle;
    public UnityEngine.UI.Image white;

    void Awake()
    {
        Info.InitScreen();
        GameSDK.Init();
    }

    private IEnumerator Start()
	{
		// Loading happens a frame after Start begins, not inside Start itself.
		yield return null;
        Application.LoadLevel("Launcher");
    }

    //GC movie
    private const string GC_MOVIE_NAME = "BeginningGc.mp4";
    private const string GC_MOVE_STATE_KEY = "gcState";
    private void LoadGCMovie()
    {
        int gcState = PlayerPrefs.GetInt(GC_MOVE_STATE_KEY, -1);
        // -1 means the key was never written; after playing, 1 is stored, so later calls skip the
        // movie.
        if(gcState <= 0)
        {
            Handheld.PlayFullScreenMovie(GC_MOVIE_NAME, Color.black,
                                         FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.Fill);
            PlayerPrefs.SetInt(GC_MOVE_STATE_KEY, 1);
        }
    }
}
