/*
 * Moves the player each frame. OnGUI sets GameCtrl.start on a press; on a press or drag it moves
 * the controller toward the touch and the boat toward a point half a screen above it, turning the
 * boat toward the drag. Update adds elapsed seconds to the score while playing. It compares the
 * controller's position with the previous frame's to switch the stay animation and the movement
 * sound, and eases the boat upright when it is idle. x_before and y_before are written at the end
 * of Update, so steering reads the previous frame's position.
 */
using UnityEngine;
using UnityEngine.UI;

public class Controller : MonoBehaviour
{   
    public Transform controller;
    public Transform boat; 
    public GameObject Score; 
    private bool MouseDown;
    float x_before;
    float y_before;

    float height;
    float width;
    float full_score = 0;


    public float speed;
    public float r_speed;

    private void Start() {
        // View size in world units: an orthographic size of 5 at aspect 0.5 gives a height of 10
        // and a width of 5.
        height = Camera.main.orthographicSize * 2.0f;
        width = Camera.main.orthographicSize * Camera.main.aspect * 2.0f;
        
        x_before = controller.position.x;
        y_before = controller.position.y;

    }

    private void Update()
    {
        if (!boat.GetComponent<GameCtrl>().lose && boat.GetComponent<GameCtrl>().start) 
        {
            full_score += Time.deltaTime;
            Score.GetComponent<Text>().text = full_score.ToString("0");
        }

        // The positions are compared exactly, so any movement at all, however small, counts as
        // moving.
        if ( (x_before == controller.position.x) &&(y_before == controller.position.y)) {

            boat.GetComponent<Animator>().SetBool("stay", true);
            if (PlayerPrefs.GetFloat("Mute", 0) == 0 && GetComponent<AudioSource>().isPlaying)
            {
                GetComponent<AudioSource>().Stop();
            }

            if ( (!boat.GetComponent<GameCtrl>().lose) && (boat.GetComponent<GameCtrl>().start) )
            {
                float angle = 0;
                Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);
                // Slerps toward a 0-degree, upright heading with a factor of 3 × deltaTime, so the
                // turn slows as the boat nears upright.
                boat.rotation = Quaternion.Slerp(boat.rotation, rotation, 3.0f * Time.deltaTime);
            }
        }
        else 
        {
            boat.GetComponent<Animator>().SetBool("stay", false);

            if (PlayerPrefs.GetFloat("Mute", 0) == 0 && !GetComponent<AudioSource>().isPlaying)
            {
                GetComponent<AudioSource>().Play();
            }
        }
        
        x_before = controller.position.x;
        y_before = controller.position.y;
    }
    
    void OnGUI()
    {   
        Event e = Event.current;
        if (e.type == EventType.MouseDown) {
            
            boat.GetComponent<GameCtrl>().start = true;
            MoveBoatAndSteer();
        }
        
        if (e.type == EventType.MouseDrag) {
            MoveBoatAndSteer();
        }
        
    }
    
    void MoveBoatAndSteer () {
        if ( (!boat.GetComponent<GameCtrl>().lose) && (boat.GetComponent<GameCtrl>().start) )
        {
            Vector2 PointOnScreen = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Only touches in the lower half of the view are accepted, y from -height/2 to 0; the
            // bounds fit a camera centred on the world origin.
            if ((PointOnScreen.y <= 0 && PointOnScreen.y >= -height/2) && (PointOnScreen.x >= -width/2 && PointOnScreen.x <= width/2)) {
                
                controller.position = Vector2.MoveTowards(controller.position, PointOnScreen, Time.deltaTime*speed);
                // The boat's target is offset up by height/2, so a touch on the bottom edge (y =
                // -5 for height 10) sends the boat to y = 0.
                boat.position = Vector2.MoveTowards(boat.position, new Vector2(PointOnScreen.x, PointOnScreen.y + height/2), Time.deltaTime*speed);
                

                // Heading comes from last frame's controller position to the touch point; Atan2 times
                // Rad2Deg gives degrees from +x, and the +90 turns that so the sprite's up axis faces the
                // drag.
                Vector2 direction = new Vector2(x_before, y_before) - PointOnScreen;
                var angle = Mathf.Atan2(direction.y, direction.x)*Mathf.Rad2Deg+90;
                Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);
                boat.rotation = Quaternion.Slerp(boat.rotation, rotation, r_speed * Time.deltaTime);
            }
        }
    }
}
