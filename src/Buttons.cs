/*
 * Handles clicks for every UI button that carries this script, choosing the action from the
 * GameObject's name. Start hooks TaskOnClick onto the Button. TaskOnClick hides the Player's
 * banner and plays a click sound unless muted. It then loads a scene, opens the store page, quits,
 * toggles mute, shows the leaderboard or starts a screenshot share. Awake labels the mute button
 * from the saved pref and activates Play Games sign-in. The Mute float pref, shared with the other
 * scripts, is 0 for sound on and 1 for muted.
 */
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System.IO;


public class Buttons :  MonoBehaviour
{

    void Awake() {
        if (gameObject.name == "mute_button")
        {
            if (PlayerPrefs.GetFloat("Mute", 0) == 0)
            {
                gameObject.GetComponentInChildren<Text>().text = "MUTE";
            }
            else
            {
                gameObject.GetComponentInChildren<Text>().text = "UNMUTE";
            }
        }

        PlayGamesPlatform.InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
        PlayGamesPlatform.Activate();
        // Sign-in runs only when the user is not yet authenticated, and its callback only logs the
        // result.
        if (!Social.localUser.authenticated) Social.localUser.Authenticate((bool success, string s) => {
            Debug.Log(s);
            Debug.Log(success);

        });
    }



    private void Start () {
        // The try lets this script sit on objects with no Button: GetComponent then yields null,
        // and the AddListener failure is swallowed.
        try {
            Button btn = gameObject.GetComponent<Button>();
            btn.onClick.AddListener(TaskOnClick);
        } 
        catch {} 
	}
    

    private void Update () {
        if ( Input.GetKeyDown( KeyCode.Escape ) ){
            if (SceneManager.GetActiveScene().name == "Main_menu"){
                 Application.Quit();
            } else
            {
                SceneManager.LoadScene("Main_menu");
            }
        }
     }

    private void TaskOnClick() {
        // When there is no Player-tagged object or no banner yet, as on the main menu, the failure
        // is swallowed and the click continues.
        try {
            GameObject Swimmer = GameObject.FindGameObjectWithTag("Player");
            Swimmer.GetComponent<Ads>().hideBanner();
        } catch {}

        if (PlayerPrefs.GetFloat("Mute", 0) == 0) {
            GetComponent<AudioSource>().Play();
        }
            
        switch (gameObject.name){
            case "restart_button":
                SceneManager.LoadScene("Game");
                break;
            case "start_game_button":
                SceneManager.LoadScene("Game");
                break;
            case "main_menu_button":
                SceneManager.LoadScene("Main_menu");
                break;
            case "rate_button":
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.velrotix.elusiveswimmer");
                break;
            case "exit_button":
                Application.Quit();
                break;
            case "mute_button":
                    // Flips the pref between 0 and 1 and relabels the button with the action the
                    // next click will perform.
                    if (PlayerPrefs.GetFloat("Mute", 0) == 0) {
                        PlayerPrefs.SetFloat("Mute", 1);
                        gameObject.GetComponentInChildren<Text>().text = "Unmute";
                    }
                    else {
                        PlayerPrefs.SetFloat("Mute", 0);
                        gameObject.GetComponentInChildren<Text>().text = "Mute";
                    }
                break;

            case "records_button":
                ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
                break;

            case "share_button":
                StartCoroutine(TakeSSAndShare());
                break;

            case "sharescene_button":
                SceneManager.LoadScene("Record");
                break;
            }     

    }

    /// <summary>
    /// Sets alpha on the Image of each hide_on_share object and on its direct children's Images;
    /// TakeSSAndShare passes 0 before the capture and 255 after it.
    /// </summary>
    private void set_button_opacity(int a){
        GameObject[] set = GameObject.FindGameObjectsWithTag("hide_on_share");

        foreach (GameObject go in set)
            {   
                // buttons
                go.GetComponent<Image>().color = new Vector4(go.GetComponent<Image>().color.r, go.GetComponent<Image>().color.g, 
                                                            go.GetComponent<Image>().color.b, a);
                // score, record text on buttons
                foreach (Transform child in go.transform)
                {
                    child.GetComponent<Image>().color = new Vector4(child.GetComponent<Image>().color.r, child.GetComponent<Image>().color.g, 
                                                            child.GetComponent<Image>().color.b, a);
                }
            }
    }

    private IEnumerator TakeSSAndShare() {
        set_button_opacity(0);
        // Waiting until the end of the frame lets the hidden buttons disappear from the rendered
        // image before ReadPixels copies the finished frame.
        yield return new WaitForEndOfFrame();

        Texture2D ss = new Texture2D( Screen.width, Screen.height, TextureFormat.RGB24, false );
        ss.ReadPixels( new Rect( 0, 0, Screen.width, Screen.height ), 0, 0 );
        ss.Apply();

        // The same file in the temporary cache folder is overwritten on each share and passed to
        // NativeShare by its path.
        string filePath = Path.Combine( Application.temporaryCachePath, "shared img.png" );
        File.WriteAllBytes( filePath, ss.EncodeToPNG() );

        // To avoid memory leaks
        Destroy( ss );      



        string str_record = "My record in the Elusive Swimmer is " + PlayerPrefs.GetFloat("MaxScore").ToString() + "! Download: https://play.google.com/store/apps/details?id=com.velrotix.elusiveswimmer";
        Debug.Log(str_record);           

        new NativeShare().AddFile( filePath )
            .SetSubject( "My record in Elusive Swimmer" ).SetText( str_record )
            .Share();
        
        // Opacity is restored as soon as Share returns, not when the share sheet closes.
        set_button_opacity(255);
    }

}
