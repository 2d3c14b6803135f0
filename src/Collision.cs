/*
 * Ends the game on the first trigger contact by setting GameCtrl.lose, which also stops scoring
 * and steering in Controller. It freezes the boat animation, increments GameCount, shows the lose
 * menu and hides the controller. It copies the on-screen score into the lose menu and saves a new
 * best, reporting it to the Play Games leaderboard. It then shows a banner, and every tenth game
 * an interstitial.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class Collision : MonoBehaviour
{
    
    public GameObject boat;
    public GameObject lose_menu;
    public GameObject lose_menu_score;
    public GameObject lose_menu_maxscore;
    public GameObject controller;
    public GameObject game_score;
    private float record;


    private void Awake() {
        // Подключаем GPGS
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
        // Авторизуемся
        if (!Social.localUser.authenticated) Social.localUser.Authenticate((bool success, string s) => {
            Debug.Log(s);
            Debug.Log(success);    
        });
    }

    void Update(){}


    void OnTriggerEnter2D(Collider2D collision){
        // The lose flag turns later contacts into no-ops, so each game is counted once.
        if (GetComponent<GameCtrl>().lose) return;
        GetComponent<GameCtrl>().lose = true;
        boat.GetComponent<Animator>().enabled = false;

        float current_game_count = PlayerPrefs.GetFloat("GameCount");
        PlayerPrefs.SetFloat("GameCount", current_game_count + 1);
        Debug.Log(current_game_count);

        lose_menu.SetActive(true);
        controller.SetActive(false);

        if (PlayerPrefs.GetFloat("Mute", 0) == 0)
        {
            lose_menu.GetComponent<AudioSource>().Play();
            Handheld.Vibrate();
        }

        lose_menu_score.GetComponent<UnityEngine.UI.Text>().text = game_score.GetComponent<UnityEngine.UI.Text>().text;
        // Controller writes the score with the "0" format, so the text is a whole number that
        // Parse reads back.
        record = float.Parse(lose_menu_score.GetComponent<UnityEngine.UI.Text>().text);


        if ( PlayerPrefs.GetFloat("MaxScore", 0) < record )
        {
            PlayerPrefs.SetFloat("MaxScore", record);

            Social.ReportScore(System.Convert.ToInt64(record), "YOUR_LEADERBOARD_ID", (bool success_save) => {
                });
        }

        lose_menu_maxscore.GetComponent<UnityEngine.UI.Text>().text = PlayerPrefs.GetFloat("MaxScore", 0).ToString();

        GetComponent<Ads>().ShowBanner();   
        // current_game_count is the value before this game's increment, so the check passes on
        // counts 0, 10, 20 and so on; the very first loss already tries to show an interstitial.
        if (current_game_count % 10 == 0){
            GetComponent<Ads>().ShowInterstitial();
        }   
    }

    
}
