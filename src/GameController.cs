using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds a track's drift scores, time limit and texts for the player car, and runs the race clock.
/// </summary>
public class GameController : MonoBehaviour
{
    public float toplamDriftScore, driftScore, carpiZaman, drifTimer, gameTimer, levelMaxTime;
    public Text driftScoreText, driftScoreText1, driftScoreText2, carpiZamanText, anlikDrift;
    public Text timeScoreText, bestTimeScoreText, bestDriftScoreText;
    public Text coinsScoreText, timeCoinsScoreText, driftCoinsScoreText;
    public GameObject finishMenu;

    void Update ()
    {
        // The run's time counts up while the track runs; the finish reads it.
        gameTimer += Time.deltaTime;
    }
}
