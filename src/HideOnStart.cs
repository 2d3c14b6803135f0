/*
 * Once the player's GameCtrl.start is set, fades the objects named "controller help" and "Pull to
 * start" toward transparent white. At a rate of 3 per second, a fully opaque element is gone in
 * about a third of a second.
 */
using UnityEngine;
using UnityEngine.UI;

public class HideOnStart : MonoBehaviour
{
    public GameObject Swimmer;

    void Start()
    {
        
    }

    void Update()
    {
        if (Swimmer.GetComponent<GameCtrl>().start) {

            switch (gameObject.name){
                case "controller help":
                    GetComponent<Image>().color = Vector4.MoveTowards(GetComponent<Image>().color, new Vector4(1, 1, 1, 0), Time.deltaTime*3);
                    break;
                case "Pull to start":
                    GetComponent<Text>().color = Vector4.MoveTowards(GetComponent<Text>().color, new Vector4(1, 1, 1, 0), Time.deltaTime*3);
                    break;
            }
            
        }
    }
}
