/*
 * Plays the intro movie full screen only while the PlayerPrefs flag is empty, then stores "played"
 * so later launches skip it.
 */
using UnityEngine;

public class PlayMovies : MonoBehaviour {
    void Awake() {
        if (PlayerPrefs.GetString("FightbackIngameMovies") == string.Empty)
        {
            Handheld.PlayFullScreenMovie("Movies/FightbackIngame_01.mp4", Color.black, FullScreenMovieControlMode.Hidden);
            PlayerPrefs.SetString("FightbackIngameMovies", "played");
        }

        PlayerPrefs.SetString("FightbackIngameMovies", "played");
    }
    void Update() {
    }
}
