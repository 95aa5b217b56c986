/*
 * Attached to the player car, this component sends drift and finish results to the shared
 * GameController and drives the tyre smoke. A solid hit on an object tagged "bariyer" banks the
 * running drift score, using the whole-number part of carpiZaman as the multiplier, and schedules
 * SkorSifirla to undo the highlight two seconds later. Entering a trigger tagged "bitis" opens the
 * finish menu and saves the new coin balance. It also updates the per-level best drift and best
 * time in ObscuredPrefs, keyed by Application.loadedLevel, submits new records for scenes 1 to 15
 * and fills the result texts. Update only switches the smoke emitters on or off from the car's
 * sideways speed.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class CarOZellik : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. Every score and text this script touches lives on this object, so it must be
    /// found before any collision or trigger fires.
    /// </summary>
    private GameController gameController;

    /// <summary>
    /// Both slots, index 0 and 1, are written every frame by LastikDuman, so each needs an emitter
    /// assigned in the Inspector.
    /// </summary>
    public ParticleEmitter[] duman = new ParticleEmitter[2];
    /// <summary>
    /// Holds the coin balance, read once in Start. The finish handler adds this run's earnings to
    /// it and writes the sum back, but the field itself is not refreshed afterwards.
    /// </summary>
    private ObscuredFloat toplamPara;

    // Use this for initialization
    private void Awake()
    {
        // GameObject.Find matches an active object by exact name and returns null when there is
        // none, so the scene needs an active object named "GameController" carrying that component
        // or this line throws.
        gameController = GameObject.Find("GameController").GetComponent<GameController>();
    }

    private void Start()
    {
        // The balance is read in Start and not reread, so it stays fixed for the rest of the
        // scene.
        toplamPara = ObscuredPrefs.GetFloat("ToplamPara");
    }

    // Update is called once per frame
    private void Update()
    {
        // The smoke state is recomputed from the current velocity every frame, so it switches off
        // as soon as the sideways speed drops.
        LastikDuman();
    }

    private void OnCollisionEnter(Collision other)
    {
        // Only solid collisions with objects tagged exactly "bariyer" end a drift. Other hits
        // leave it running.
        if (other.gameObject.tag == "bariyer")
        {
            // The multiplier is truncated before use. A driftScore of 300 with carpiZaman 2.7 adds
            // 300 × 2 = 600, and any carpiZaman below 1 adds nothing.
            gameController.toplamDriftScore += gameController.driftScore * (int)gameController.carpiZaman;
            // Shows the banked total as a whole number. The text stays highlighted until
            // SkorSifirla runs.
            gameController.driftScoreText.text = string.Empty + (int)gameController.toplamDriftScore;
            // Zeroing the timer and the current score makes the next drift count from scratch, and
            // the multiplier text is cleared to match.
            gameController.drifTimer  = 0;
            gameController.driftScore = 0;
            gameController.driftScoreText.color  = Color.green;
            gameController.carpiZamanText.text = string.Empty;
            // The text is enlarged to 1.5 and turned green here. SkorSifirla puts it back to scale
            // 1 and white.
            gameController.driftScoreText.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
            // Invoke finds the method by its name string, so renaming SkorSifirla stops the reset.
            // A second barrier hit within two seconds queues another call rather than replacing
            // the first.
            Invoke("SkorSifirla", 2);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // The whole block runs on every entry into a "bitis" trigger, and each entry rewrites the
        // saved coins and records.
        if (other.tag == "bitis")
        {
            gameController.finishMenu.SetActive(true);
            // At the finish, the unbanked driftScore is added as it is, without the carpiZaman
            // multiplier used on barrier hits.
            gameController.toplamDriftScore = gameController.driftScore + gameController.toplamDriftScore;
            gameController.driftScoreText1.text = string.Empty + (int)gameController.toplamDriftScore;
            gameController.driftScoreText2.text = string.Empty + (int)gameController.toplamDriftScore;

            // Seconds left under levelMaxTime earn a time bonus. Finishing at or after
            // levelMaxTime earns none.
            if (gameController.levelMaxTime - gameController.gameTimer > 0)
            {
                // Drift points earn 1.5 coins each and seconds left earn 10 each. With
                // toplamDriftScore 1000, levelMaxTime 120 and gameTimer 90, the run earns 1500 +
                // 300 = 1800, added to the balance read in Start.
                ObscuredPrefs.SetFloat("ToplamPara", toplamPara + gameController.toplamDriftScore*1.5f + (gameController.levelMaxTime - gameController.gameTimer)*10);

                // Each coin text is truncated on its own, so the parts need not sum to the shown
                // total. Drift coins of 1500.6 and time coins of 300.6 show as 1500 and 300, while
                // the total shows 1801.
                gameController.timeCoinsScoreText.text = string.Empty + (int)((gameController.levelMaxTime - gameController.gameTimer)*10);
                gameController.coinsScoreText.text = string.Empty + (int)((gameController.toplamDriftScore*1.5f)+(gameController.levelMaxTime - gameController.gameTimer)*10);
            }
            else
            {
                // With no time left, only the drift coins are added to the balance.
                ObscuredPrefs.SetFloat("ToplamPara", toplamPara + gameController.toplamDriftScore * 1.5f);

                gameController.timeCoinsScoreText.text = "0";
                gameController.coinsScoreText.text = string.Empty + (int)(gameController.toplamDriftScore * 1.5f);
            }
            gameController.driftCoinsScoreText.text = string.Empty + (int)(gameController.toplamDriftScore * 1.5f);

            // Each level's record is stored under "BestDrift" plus the scene index, so scene 3
            // uses "BestDrift3". The score is truncated before comparing, and only a strictly
            // higher value replaces the record.
            if ((long)gameController.toplamDriftScore > ObscuredPrefs.GetFloat("BestDrift" + Application.loadedLevel))
            {
                // The untruncated score is saved locally, while the leaderboard receives the
                // truncated long value.
                ObscuredPrefs.SetFloat("BestDrift"+Application.loadedLevel,gameController.toplamDriftScore);
                // Scene indices 1 to 15 each map to their own leaderboard ID. Any other index
                // still saves the record locally but submits nothing.
                if (Application.loadedLevel == 1)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TRACK_1", (long)gameController.toplamDriftScore);
                }
                else if (Application.loadedLevel == 2)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TRACK_2", (long)gameController.toplamDriftScore);
                }
                else if (Application.loadedLevel == 3)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TRACK_3", (long)gameController.toplamDriftScore);
                }
                else if (Application.loadedLevel == 4)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TRACK_4", (long)gameController.toplamDriftScore);
                }
                else if (Application.loadedLevel == 5)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TRACK_5", (long)gameController.toplamDriftScore);
                }
                else if (Application.loadedLevel == 6)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TRACK_6", (long)gameController.toplamDriftScore);
                }
                else if (Application.loadedLevel == 7)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TRACK_7", (long)gameController.toplamDriftScore);
                }
                else if (Application.loadedLevel == 8)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TRACK_8", (long)gameController.toplamDriftScore);
                }
                else if (Application.loadedLevel == 9)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TRACK_9", (long)gameController.toplamDriftScore);
                }
                else if (Application.loadedLevel == 10)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TRACK_10", (long)gameController.toplamDriftScore);
                }
                else if (Application.loadedLevel == 11)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TRACK_11", (long)gameController.toplamDriftScore);
                }
                else if (Application.loadedLevel == 12)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TRACK_12", (long)gameController.toplamDriftScore);
                }
                else if (Application.loadedLevel == 13)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TRACK_13", (long)gameController.toplamDriftScore);
                }
                else if (Application.loadedLevel == 14)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TRACK_14", (long)gameController.toplamDriftScore);
                }
                else if (Application.loadedLevel == 15)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TRACK_15", (long)gameController.toplamDriftScore);
                }
            }

            // A stored best time of 0 counts as no record yet, so the first finish on a level
            // always saves and submits its time.
            if (ObscuredPrefs.GetFloat("BestTime"+Application.loadedLevel) == 0)
            {
                ObscuredPrefs.SetFloat("BestTime" + Application.loadedLevel, gameController.gameTimer);

                // The time is submitted as truncated whole seconds, so 93.8 is sent as 93.
                if (Application.loadedLevel == 1)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TIME_1", (int)gameController.gameTimer);
                }
                else if (Application.loadedLevel == 2)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TIME_2", (int)gameController.gameTimer);
                }
                else if (Application.loadedLevel == 3)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TIME_3", (int)gameController.gameTimer);
                }
                else if (Application.loadedLevel == 4)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TIME_4", (int)gameController.gameTimer);
                }
                else if (Application.loadedLevel == 5)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TIME_5", (int)gameController.gameTimer);
                }
                else if (Application.loadedLevel == 6)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TIME_6", (int)gameController.gameTimer);
                }
                else if (Application.loadedLevel == 7)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TIME_7", (int)gameController.gameTimer);
                }
                else if (Application.loadedLevel == 8)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TIME_8", (int)gameController.gameTimer);
                }
                else if (Application.loadedLevel == 9)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TIME_9", (int)gameController.gameTimer);
                }
                else if (Application.loadedLevel == 10)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TIME_10", (int)gameController.gameTimer);
                }
                else if (Application.loadedLevel == 11)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TIME_11", (int)gameController.gameTimer);
                }
                else if (Application.loadedLevel == 12)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TIME_12", (int)gameController.gameTimer);
                }
                else if (Application.loadedLevel == 13)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TIME_13", (int)gameController.gameTimer);
                }
                else if (Application.loadedLevel == 14)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TIME_14", (int)gameController.gameTimer);
                }
                else if (Application.loadedLevel == 15)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TIME_15", (int)gameController.gameTimer);
                }

                // Formats the time as minutes, then two-digit seconds, then a fixed ":000". The
                // ":0" branch pads seconds below 10, so 65.2 gives "1:05:000" and 75.4 gives
                // "1:15:000".
                if (gameController.gameTimer % 60 < 10)
                {
                    gameController.bestTimeScoreText.text = string.Empty + Mathf.Floor((int) (gameController.gameTimer/60)) +
                                                            ":0" + (int) gameController.gameTimer%60 + ":000";
                }
                else
                {
                    gameController.bestTimeScoreText.text = string.Empty + Mathf.Floor((int)(gameController.gameTimer / 60)) +
                                                            ":" + (int)gameController.gameTimer % 60 + ":000";
                }
            }
            else if (gameController.gameTimer < ObscuredPrefs.GetFloat("BestTime" + Application.loadedLevel))
            {
                // Only a strictly lower time replaces the stored best. An equal time falls through
                // to showing the stored record.
                ObscuredPrefs.SetFloat("BestTime" + Application.loadedLevel, gameController.gameTimer);
                // Uses the same scene-to-leaderboard mapping as the first-record branch, again
                // limited to indices 1 to 15.
                if (Application.loadedLevel == 1)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TIME_1", (int)gameController.gameTimer);
                }
                else if (Application.loadedLevel == 2)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TIME_2", (int)gameController.gameTimer);
                }
                else if (Application.loadedLevel == 3)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TIME_3", (int)gameController.gameTimer);
                }
                else if (Application.loadedLevel == 4)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TIME_4", (int)gameController.gameTimer);
                }
                else if (Application.loadedLevel == 5)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TIME_5", (int)gameController.gameTimer);
                }
                else if (Application.loadedLevel == 6)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TIME_6", (int)gameController.gameTimer);
                }
                else if (Application.loadedLevel == 7)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TIME_7", (int)gameController.gameTimer);
                }
                else if (Application.loadedLevel == 8)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TIME_8", (int)gameController.gameTimer);
                }
                else if (Application.loadedLevel == 9)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TIME_9", (int)gameController.gameTimer);
                }
                else if (Application.loadedLevel == 10)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TIME_10", (int)gameController.gameTimer);
                }
                else if (Application.loadedLevel == 11)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TIME_11", (int)gameController.gameTimer);
                }
                else if (Application.loadedLevel == 12)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TIME_12", (int)gameController.gameTimer);
                }
                else if (Application.loadedLevel == 13)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TIME_13", (int)gameController.gameTimer);
                }
                else if (Application.loadedLevel == 14)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TIME_14", (int)gameController.gameTimer);
                }
                else if (Application.loadedLevel == 15)
                {
                    GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_DRIFT_TIME_15", (int)gameController.gameTimer);
                }

                // Uses the same formatting as the first-record branch, applied to the new best
                // time.
                if (gameController.gameTimer%60 < 10)
                {
                    gameController.bestTimeScoreText.text = string.Empty + Mathf.Floor((int) (gameController.gameTimer/60)) +
                                                            ":0" + (int) gameController.gameTimer%60 + ":000";
                }
                else
                {
                    gameController.bestTimeScoreText.text = string.Empty + Mathf.Floor((int)(gameController.gameTimer / 60)) +
                                                            ":" + (int)gameController.gameTimer % 60 + ":000";
                }
            }
            else
            {
                // With no new record, the stored best is read back and formatted the same way, so
                // the text shows the level's record after every finish.
                if (ObscuredPrefs.GetFloat("BestTime" + Application.loadedLevel) % 60 < 10)
                {
                    gameController.bestTimeScoreText.text = string.Empty +
                                                            Mathf.Floor((int) ObscuredPrefs.GetFloat("BestTime"+Application.loadedLevel)/60) + ":0" +
                                                            (int) ObscuredPrefs.GetFloat("BestTime" + Application.loadedLevel)%60 + ":000";
                }
                else
                {
                    gameController.bestTimeScoreText.text = string.Empty +
                                                            Mathf.Floor((int)ObscuredPrefs.GetFloat("BestTime" + Application.loadedLevel) / 60) + ":" +
                                                            (int)ObscuredPrefs.GetFloat("BestTime" + Application.loadedLevel) % 60 + ":000";
                }
            }
            // This is read after any update above, so it shows a record that was just set.
            gameController.bestDriftScoreText.text = string.Empty + (int)ObscuredPrefs.GetFloat("BestDrift" + Application.loadedLevel);

            // The run's own time uses the same format and is shown whether or not it set a record.
            if (gameController.gameTimer % 60 < 10)
            {
                gameController.timeScoreText.text = string.Empty + Mathf.Floor((int) (gameController.gameTimer/60)) +
                                                    ":0" + (int) gameController.gameTimer%60 + ":000";
            }
            else
            {
                gameController.timeScoreText.text = string.Empty + Mathf.Floor((int) (gameController.gameTimer/60)) +
                                                    ":" + (int) gameController.gameTimer%60 + ":000";
            }
        }
    }

    private void LastikDuman()
    {
        // Takes the velocity component along the car's right axis, ignoring its sign. A velocity
        // of (5, 0, 10) with right (1, 0, 0) gives 5.
        float driftFactor = Mathf.Abs(Vector3.Dot(GetComponent<Rigidbody>().velocity, transform.right));

        // Above 4.5 both emitters run, and at or below it both stop. There is no separate
        // threshold for turning them off.
        if (driftFactor > 4.5f)
        {
            duman[0].emit = duman[1].emit = true;
        }
        else
        {
            duman[0].emit = duman[1].emit = false;
        }
    }

    /// <summary>
    /// Called by name through Invoke two seconds after a barrier hit, to undo the highlight set in
    /// OnCollisionEnter.
    /// </summary>
    private void SkorSifirla()
    {
        gameController.driftScoreText.color = Color.white;
        // Also resets anlikDrift to a fixed Color32 and clears its text, which OnCollisionEnter
        // itself does not touch.
        gameController.anlikDrift.color = new Color32(251, 255, 188, 255);
        gameController.anlikDrift.text = string.Empty;
        // Returns the text to normal scale after the 1.5 enlargement.
        gameController.driftScoreText.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
    }
}
