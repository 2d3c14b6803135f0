/*
 * Holds the shared start and lose flags that the other scripts read and set.
 */
using UnityEngine;

public class GameCtrl : MonoBehaviour
{

    public bool lose;
    public bool start;


    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
