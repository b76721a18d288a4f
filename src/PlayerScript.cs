/*
 * Drives the player craft in an endless forward run and also switches the menu panels around it.
 * Each FixedUpdate ramps the forward speed and derives the score from the distance travelled along
 * z. It then reads the chosen controller (keyboard, mouse, touch, tilt or one of two on-screen
 * joysticks) into a direction and acceleration or a direct position change, keeps the craft inside
 * a ±6 box, banks it and sets its velocity. Steering and forward motion run only while the
 * SpawnManager's gameOver flag is false and the CountDown component is not counting down. A layer
 * 8 collision ends the run, saves the high score and opens the game-over panel after delays; a
 * layer 14 trigger starts a timed slowdown, and StartGame resets position, speed and flags before
 * starting the countdown. State is shared through SpawnManager's static fields (score, modes, high
 * scores, sound switches, joystick side) and its instance's gameOver flag.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class PlayerScript : MonoBehaviour
{
    public bool spawn;
    public int currTheme;
    public float dir;
    public TV_Controller currentController;
    /// <summary>
    /// Reset to STRAIGHT at the start of every live step and then set by the active controller; it
    /// picks which horizontal force is applied.
    /// </summary>
    public direction currDir;
    /// <summary>
    /// Reset to NONE at the start of every live step; it picks the vertical force, or halves the
    /// vertical speed when left at NONE.
    /// </summary>
    public accleration currAcc;
    private int xAngle;
    private int zAngle;
    /// <summary>
    /// Tilt reading in degrees: x from the angle between Input.acceleration and the forward axis, z
    /// the device roll adjusted for screen orientation; only the TILT controller writes it.
    /// </summary>
    public Vector3 angle;
    public GameObject crashParticle;
    public GameObject spawnManager;
    /// <summary>
    /// Forward speed; every live step the z velocity becomes speed * Time.deltaTime, and speed is
    /// capped at 6000.
    /// </summary>
    public float speed;
    /// <summary>
    /// Magnitude of the up/down force; TILT caps it at 50 and JOYSTIC_I overwrites it with the
    /// stick's vertical offset.
    /// </summary>
    public float verticalSpeed;
    /// <summary>
    /// Magnitude of the sideways force; TILT derives it from the roll and caps it at 50, JOYSTIC_I
    /// sets it from the stick's horizontal offset.
    /// </summary>
    public float horizontalSpeed;
    public GameObject cam;
    public float tiltCenterY;
    public Transform joyStickTransform;
    public Transform joyStickTop;
    /// <summary>
    /// Set by a layer 14 trigger; while true the speed is cut on every step until slowDownTimer,
    /// counted in seconds, runs out.
    /// </summary>
    public bool slowDown;
    public float slowDownTimer;
    /// <summary>
    /// Speed to climb back to after a slowdown; recorded from speed when a slowdown begins and
    /// reset by Restart.
    /// </summary>
    public int initialSpeed;
    /// <summary>
    /// Speed gained per second; reassigned every fixed step from the score tier, so any value set
    /// elsewhere lasts at most one step.
    /// </summary>
    public float speedIncrement;
    public AudioSource CrashSFX;
    public AudioSource PowerUPSFX;
    public GameObject PlayMenuPanel;
    public GameObject ModelSelectMenuPanel;
    public GameObject GameOverMenuPanel;
    public GameObject DistanceScore;
    public GameObject GameOverHighScore;

    public GameObject PlayPanel;
    public GameObject HighScorePanel;
    public GameObject MusicPanel;
    public GameObject HelpPanel;


    public GameObject exitanniu;
    public GameObject exitPanel;
    public GameObject playButton;
    public GameObject anniuBgButton;
    public TutorialAnm tutorialAnm;

    /// <summary>
    /// Opens on the main menu: mode selection is hidden and only the Play sub-panel is shown.
    /// </summary>
    void Start()
    {
        ModelSelectMenuPanel.gameObject.SetActive(false);
        PlayMenuPanel.gameObject.SetActive(true);

        PlayPanel.gameObject.SetActive(true);
        HighScorePanel.gameObject.SetActive(false);
        MusicPanel.gameObject.SetActive(false);
        HelpPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs at the physics rate, so Time.deltaTime here is the fixed step. Speed handling and
    /// scoring run every step, in menus and after game over too; steering and forward motion run
    /// only during a live run.
    /// </summary>
    public void FixedUpdate()
    {
        int t;
        int i;

        // The tier chosen further down sets the increment used from the next step on.
        speed = speed + (speedIncrement * Time.deltaTime);

        // While slowed, speed is divided by 3 on every step and floored at 1500, so it settles at
        // 1500 within a few steps: for example 4800 becomes 1600, then 533, which is raised to
        // 1500.
        if (slowDown == true)
        {
            slowDownTimer = slowDownTimer - Time.deltaTime;
            speed = speed / 3;
            if (speed < 1500)
            {
                speed = 1500;
            }
            // After 6 seconds the timer is reset for the next pickup and the slowdown ends.
            if (slowDownTimer <= 0)
            {
                slowDownTimer = 6;
                slowDown = false;
            }
        }
        else if (speed < initialSpeed)
        {
            // Climbs back toward the speed held before the slowdown. initialSpeed / 70 is integer
            // division: 4200 gives 60 per step, about 45 steps from 1500 on top of the normal
            // increment, and an initialSpeed below 70 adds nothing.
            speed = speed + (initialSpeed / 70);
        }

        Vector3 currPos = transform.position;
        // Score is a tenth of the distance along z, rounded first and then divided as integers: z
        // = 1234.6 rounds to 1235 and gives 123.
        SpawnManager.currScoreInt = Mathf.RoundToInt(currPos.z) / 10;

        // Acceleration falls off with score: 120 per second below 40, 70 below 100, 30 below 900,
        // 10 below 1300 and 1 after that. A score of 123 gives 30.
        if (SpawnManager.currScoreInt < 40)
        {
            speedIncrement = 120;
        }
        else if (SpawnManager.currScoreInt < 100)
        {
            speedIncrement = 70;
        }
        else if (SpawnManager.currScoreInt < 900)
        {
            speedIncrement = 30;
        }
        else if (SpawnManager.currScoreInt < 1300)
        {
            speedIncrement = 10;
        }
        else
        {
            speedIncrement = 1;
        }

        // Hard cap, applied after the slowdown and recovery so neither can push speed past 6000.
        if (speed > 6000)
        {
            speed = 6000;
        }

        Vector3 pos;
        Vector3 euler;
        Vector3 velocity;

        // Live run only: not after a crash and not during the start countdown. Otherwise the else
        // branch at the end stops forward motion.
        if (!(spawnManager.GetComponent("SpawnManager") as SpawnManager).gameOver && !(GetComponent("CountDown") as CountDown).countDown)
        {
            Vector2 mouse_position;
            Ray ray;
            Touch touch;
            RaycastHit hit;
            // turn and up stay 0 unless JOYSTIC_II moves the craft directly; the banking code
            // below reads them.
            float turn = 0;
            float up = 0;
            float rotate = 0;
            float hAxis = 0f;
            float vAxis = 0f;
            // Cleared each step, so a controller has to keep reporting input for a force to stay
            // applied.
            currAcc = accleration.NONE;
            currDir = direction.STRAIGHT;

            // W/S choose up or down and A/D left or right; when both keys of a pair are held, the
            // later check (S or D) wins.
            if (currentController == TV_Controller.KEYBOARD)
            {
                if (Input.GetKey(KeyCode.W))
                {
                    currAcc = accleration.UP;
                }
                if (Input.GetKey(KeyCode.S))
                {
                    currAcc = accleration.DOWN;
                }
                if (Input.GetKey(KeyCode.A))
                {
                    currDir = direction.LEFT;
                }
                if (Input.GetKey(KeyCode.D))
                {
                    currDir = direction.RIGHT;
                }
            }

            // While any key or button is held, a ray from each camera tagged ControllerCamera hits
            // the controller surface, and the hit point's offset from the craft picks the
            // direction. vAxis exactly -1 or hAxis exactly 0 leaves that axis at NONE or STRAIGHT;
            // if several tagged cameras hit, the last one in Camera.allCameras decides.
            if (currentController == TV_Controller.MOUSE)
            {
                if (Input.anyKey)
                {
                    mouse_position = Input.mousePosition;
                    for (i = 0; i < Camera.allCameras.Length; i++)
                    {
                        if (Camera.allCameras[i].tag == "ControllerCamera")
                        {
                            ray = Camera.allCameras[i].ScreenPointToRay(mouse_position);
                            if (Physics.Raycast(ray, out hit, 100000))
                            {
                                hAxis = hit.point.x - transform.position.x;
                                vAxis = hit.point.y - transform.position.y;
                                if (vAxis > -1)
                                {
                                    currAcc = accleration.UP;
                                }
                                if (vAxis < -1)
                                {
                                    currAcc = accleration.DOWN;
                                }
                                if (hAxis > 0)
                                {
                                    currDir = direction.RIGHT;
                                }
                                if (hAxis < 0)
                                {
                                    currDir = direction.LEFT;
                                }
                            }
                        }
                    }
                }
            }
            // Each touch that is down repeats the same ray cast and offset test as the mouse
            // controller, so the last touch and camera processed decide.
            if (currentController == TV_Controller.TOUCH)
            {
                for (i = 0; i < Input.touchCount; i++)
                {
                    touch = Input.GetTouch(i);
                    if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                    {
                        mouse_position = Input.mousePosition;
                        for (t = 0; t < Camera.allCameras.Length; t++)
                        {
                            if (Camera.allCameras[t].tag == "ControllerCamera")
                            {
                                if (Physics.Raycast(Camera.allCameras[t].ScreenPointToRay(mouse_position), out hit, 100000))
                                {
                                    hAxis = hit.point.x - transform.position.x;
                                    vAxis = hit.point.y - transform.position.y;
                                    if (vAxis > -1)
                                    {
                                        currAcc = accleration.UP;
                                    }
                                    if (vAxis < -1)
                                    {
                                        currAcc = accleration.DOWN;
                                    }
                                    if (hAxis > 0)
                                    {
                                        currDir = direction.RIGHT;
                                    }
                                    if (hAxis < 0)
                                    {
                                        currDir = direction.LEFT;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Vertical is DOWN by default and UP while any finger is on the screen; horizontal
            // comes from the device roll.
            if (currentController == TV_Controller.TILT)
            {
                currAcc = accleration.DOWN;
                for (i = 0; i < Input.touchCount; i++)
                {
                    touch = Input.GetTouch(i);
                    if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                    {
                        currAcc = accleration.UP;
                    }
                }

                angle = Vector3.zero;
                if (Mathf.Abs(angle.x) < 89)
                {
                    angle.x = Vector3.Angle(Input.acceleration, Vector3.forward) - 90;
                    if (Screen.orientation == ScreenOrientation.Portrait)
                    {
                        // The constant added in each orientation rotates the raw atan2 roll so it
                        // is measured relative to how the device is held.
                        angle.z = -90 - Mathf.Atan2(Input.acceleration.y, Input.acceleration.x) * Mathf.Rad2Deg;
                    }
                    if (Screen.orientation == ScreenOrientation.PortraitUpsideDown)
                    {
                        angle.z = 90 - Mathf.Atan2(Input.acceleration.y, Input.acceleration.x) * Mathf.Rad2Deg;
                    }
                    if (Screen.orientation == ScreenOrientation.LandscapeLeft)
                    {
                        angle.z = 180 - Mathf.Atan2(Input.acceleration.y, Input.acceleration.x) * Mathf.Rad2Deg;
                    }
                    if (Screen.orientation == ScreenOrientation.LandscapeRight)
                    {
                        angle.z = -Mathf.Atan2(Input.acceleration.y, Input.acceleration.x) * Mathf.Rad2Deg;
                    }
                }
                // The +90 and +180 orientation offsets can push the roll above 180; those values
                // are brought down by 360.
                if (angle.z > 180)
                {
                    angle.z = angle.z - 360;
                }
                // Dead zone runs from -15 to 9 degrees. Past it the force grows 1.5 per degree:
                // roll 29 gives LEFT with (9 - 29) * -1.5 = 30, and roll -35 gives RIGHT with (-15
                // - (-35)) * 1.5 = 30. Inside the dead zone currDir stays STRAIGHT and
                // horizontalSpeed keeps its last value.
                if (angle.z > 9)
                {
                    currDir = direction.LEFT;
                    horizontalSpeed = (9 - angle.z) * -1.5f;
                }
                if (angle.z < -15)
                {
                    currDir = direction.RIGHT;
                    horizontalSpeed = (-15 - angle.z) * 1.5f;
                }
                // Caps both magnitudes at 50, which a roll beyond about 42 or below about -48
                // degrees would otherwise exceed.
                if (verticalSpeed > 50)
                {
                    verticalSpeed = 50;
                }
                if (horizontalSpeed > 50)
                {
                    horizontalSpeed = 50;
                }

            }
            // The hit point is measured from the joystick base instead of the craft, with a ±10
            // dead zone, and the offset itself becomes the force magnitude: a hit 25 above the
            // base gives UP with verticalSpeed 25. No cap is applied here.
            if (currentController == TV_Controller.JOYSTIC_I)
            {
                for (i = 0; i < Input.touchCount; i++)
                {
                    touch = Input.GetTouch(i);
                    if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                    {
                        mouse_position = Input.mousePosition;
                        for (t = 0; t < Camera.allCameras.Length; t++)
                        {
                            if (Camera.allCameras[t].tag == "ControllerCamera")
                            {
                                if (Physics.Raycast(Camera.allCameras[t].ScreenPointToRay(mouse_position), out hit, 100000))
                                {
                                    hAxis = hit.point.x - joyStickTransform.position.x;
                                    vAxis = hit.point.y - joyStickTransform.position.y;
                                    if (vAxis > 10)
                                    {
                                        currAcc = accleration.UP;
                                        verticalSpeed = vAxis;
                                    }
                                    if (vAxis < -10)
                                    {
                                        currAcc = accleration.DOWN;
                                        verticalSpeed = -vAxis;
                                    }
                                    if (hAxis > 10)
                                    {
                                        currDir = direction.RIGHT;
                                        horizontalSpeed = hAxis;
                                    }
                                    if (hAxis < -10)
                                    {
                                        currDir = direction.LEFT;
                                        horizontalSpeed = -hAxis;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // While any input is held the craft is moved directly toward a target set by the stick
            // offset, with no forces; with no input SetJoyStick recentres the stick and eases the
            // craft toward the centre.
            if (currentController == TV_Controller.JOYSTIC_II)
            {
                if (Input.anyKey)
                {
                    mouse_position = Input.mousePosition;
                    for (t = 0; t < Camera.allCameras.Length; t++)
                    {

                        if (Camera.allCameras[t].tag == "ControllerCamera")
                        {

                            if (Physics.Raycast(Camera.allCameras[t].ScreenPointToRay(mouse_position), out hit, 100000))
                            {

                                // A hit outside the joystick's side of the surface, or above y 30,
                                // returns from the whole FixedUpdate, so clamping, banking and the
                                // forward-velocity update are skipped for that step and the
                                // rigidbody keeps its previous velocity.
                                if (!SpawnManager.controllerLeft)
                                {
                                    if (hit.point.x < 0) { return; }
                                }
                                else
                                {
                                    if (hit.point.x > 50) { return; }
                                }
                                if (hit.point.y > 30) { return; }

                                // The knob follows the hit point, then is held within 40 of the
                                // base horizontally and between y -92 and -20.
                                pos = joyStickTop.position;
                                pos.x = hit.point.x;
                                joyStickTop.position = pos;
                                pos = joyStickTop.position;
                                pos.y = hit.point.y;
                                joyStickTop.position = pos;
                                if (joyStickTop.position.x < (joyStickTransform.position.x - 40))
                                {
                                    pos = joyStickTop.position;
                                    pos.x = joyStickTransform.position.x - 40;
                                    joyStickTop.position = pos;
                                }
                                if (joyStickTop.position.x > (joyStickTransform.position.x + 40))
                                {
                                    pos = joyStickTop.position;
                                    pos.x = joyStickTransform.position.x + 40;
                                    joyStickTop.position = pos;
                                }
                                if (joyStickTop.position.y > -20)
                                {
                                    pos = joyStickTop.position;
                                    pos.y = -20;
                                    joyStickTop.position = pos;
                                }
                                if (joyStickTop.position.y < -92)
                                {
                                    pos = joyStickTop.position;
                                    pos.y = -92;
                                    joyStickTop.position = pos;
                                }
                                // The axes come from the raw hit point, not the clamped knob, and
                                // are clamped separately to ±50 and ±45.
                                hAxis = hit.point.x - joyStickTransform.position.x;
                                vAxis = hit.point.y - joyStickTransform.position.y;
                                if (hAxis < -50)
                                {
                                    hAxis = -50;
                                }
                                if (hAxis > 50)
                                {
                                    hAxis = 50;
                                }
                                if (vAxis > 45)
                                {
                                    vAxis = 45;
                                }
                                if (vAxis < -45)
                                {
                                    vAxis = -45;
                                }
                                // Larger devices use a smaller divisor and so a wider target
                                // range: a full 50 offset maps to 10 with deviceSize 3 or more, to
                                // about 8.3 with 2, and to about 7.1 otherwise; the ±6 box below
                                // limits it further.
                                float devider;
                                if (ScreenHeightAdjustment.deviceSize >= 3)
                                    devider = 5.0f;
                                else if (ScreenHeightAdjustment.deviceSize >= 2)
                                    devider = 6.0f;
                                else
                                    devider = 7.0f;


                                hAxis = hAxis / devider;
                                vAxis = vAxis / devider;


                                // Each step the craft covers one eighth of the gap to the target:
                                // hAxis 50 / 5 = 10 with the craft at x 2 gives turn 1 and moves
                                // it to x 3.
                                turn = (hAxis - transform.position.x) / 8.0f;
                                up = (vAxis - transform.position.y) / 8.0f;

                                pos = transform.position;
                                pos.x = pos.x + turn;
                                transform.position = pos;
                                pos = transform.position;
                                pos.y = pos.y + up;
                                transform.position = pos;
                            }
                        }
                    }
                }
                else
                {
                    SetJoyStick();
                }
            }

            // Keeps the craft within ±6 on x and y whichever controller moved it.
            if (transform.position.x > 6)
            {
                pos = transform.position;
                pos.x = 6;
                transform.position = pos;
            }
            if (transform.position.x < -6)
            {
                pos = transform.position;
                pos.x = -6;
                transform.position = pos;
            }
            if (transform.position.y > 6)
            {
                pos = transform.position;
                pos.y = 6;
                transform.position = pos;
            }
            if (transform.position.y < -6)
            {
                pos = transform.position;
                pos.y = -6;
                transform.position = pos;
            }


            // Roll banking from turn. Euler z reads 0..360, so a value above 180 means the craft
            // leans the other way, and an extra 600 degrees per second swings it back. With turn
            // near zero, which is every step for controllers other than JOYSTIC_II, z eases back
            // toward 0 at 100 degrees per second.
            if (turn > 0.1f)
            {
                euler = transform.rotation.eulerAngles;
                euler.z = euler.z + 100 * Time.deltaTime;
                transform.rotation = Quaternion.Euler(euler);
                if (transform.rotation.eulerAngles.z > 180)
                {
                    euler = transform.rotation.eulerAngles;
                    euler.z = euler.z + 600 * Time.deltaTime;
                    transform.rotation = Quaternion.Euler(euler);
                }
            }
            else if (turn < -0.1f)
            {
                euler = transform.rotation.eulerAngles;
                euler.z = euler.z - 100 * Time.deltaTime;
                transform.rotation = Quaternion.Euler(euler);
                if (transform.rotation.eulerAngles.z > 1)
                {
                    if (transform.rotation.eulerAngles.z < 180)
                    {
                        euler = transform.rotation.eulerAngles;
                        euler.z = euler.z - 600 * Time.deltaTime;
                        transform.rotation = Quaternion.Euler(euler);
                    }
                }
            }
            else
            {
                if (transform.rotation.eulerAngles.z <= -1 || transform.rotation.eulerAngles.z >= 1)
                {
                    if (transform.rotation.eulerAngles.z > 1 && transform.rotation.eulerAngles.z < 180)
                    {
                        euler = transform.rotation.eulerAngles;
                        euler.z = euler.z - 100 * Time.deltaTime;
                        transform.rotation = Quaternion.Euler(euler);
                    }
                    else if (transform.rotation.eulerAngles.z > 180)
                    {
                        if (transform.rotation.eulerAngles.z < 361)
                        {
                            euler = transform.rotation.eulerAngles;
                            euler.z = euler.z + 100 * Time.deltaTime;
                            transform.rotation = Quaternion.Euler(euler);
                        }
                    }
                }
            }

            // Pitch works the same way with up, but the resting attitude is about 20 degrees: from
            // 18 to 22 nothing changes, from 22 to 200 x falls at 150 degrees per second, and
            // above 200 or below 18 it rises.
            if (up > 0.1f)
            {
                euler = transform.rotation.eulerAngles;
                euler.x = euler.x + 100 * Time.deltaTime;
                transform.rotation = Quaternion.Euler(euler);
                if (transform.rotation.eulerAngles.x > 200)
                {
                    euler = transform.rotation.eulerAngles;
                    euler.x = euler.x + 300 * Time.deltaTime;
                    transform.rotation = Quaternion.Euler(euler);
                }
            }
            else if (up < -0.1f)
            {
                euler = transform.rotation.eulerAngles;
                euler.x = euler.x - 100 * Time.deltaTime;
                transform.rotation = Quaternion.Euler(euler);
                if (transform.rotation.eulerAngles.x > 0)
                {
                    if (transform.rotation.eulerAngles.x < 200)
                    {
                        euler = transform.rotation.eulerAngles;
                        euler.x = euler.x - 250 * Time.deltaTime;
                        transform.rotation = Quaternion.Euler(euler);
                    }
                }
            }
            else
            {
                if (transform.rotation.eulerAngles.x <= 18 || transform.rotation.eulerAngles.x >= 22)
                {
                    if (transform.rotation.eulerAngles.x > 20 && transform.rotation.eulerAngles.x < 200)
                    {
                        euler = transform.rotation.eulerAngles;
                        euler.x = euler.x - 150 * Time.deltaTime;
                        transform.rotation = Quaternion.Euler(euler);
                    }
                    else if (transform.rotation.eulerAngles.x > 200 || transform.rotation.eulerAngles.x < 18)
                    {
                        euler = transform.rotation.eulerAngles;
                        euler.x = euler.x + 150 * Time.deltaTime;
                        transform.rotation = Quaternion.Euler(euler);
                    }
                }
            }


            // Force-based movement for every controller except JOYSTIC_II, which has already moved
            // the transform.
            if (currentController != TV_Controller.JOYSTIC_II)
            {
                // Velocity against the requested direction is zeroed before the force is added, so
                // a reversal takes effect at once instead of first cancelling the old motion.
                if (currAcc == accleration.UP)
                {
                    if (rigidbody.velocity.y < 0.1f)
                    {
                        velocity = rigidbody.velocity;
                        velocity.y = 0;
                        rigidbody.velocity = velocity;
                    }
                    rigidbody.AddForce(Vector3.up * verticalSpeed);
                }
                else
                {
                    if (currAcc == accleration.DOWN)
                    {
                        if (rigidbody.velocity.y > 0.1f)
                        {
                            velocity = rigidbody.velocity;
                            velocity.y = 0;
                            rigidbody.velocity = velocity;
                        }
                        // Under tilt the downward push is 15 weaker than the upward one.
                        if (currentController == TV_Controller.TILT)
                        {
                            rigidbody.AddForce(Vector3.down * (verticalSpeed - 15));
                        }
                        else
                        {
                            rigidbody.AddForce(Vector3.down * (verticalSpeed));
                        }
                    }
                    else
                    {
                        // With no vertical input the vertical speed is halved every step, 8
                        // becoming 4 and then 2, so the craft settles quickly.
                        velocity = rigidbody.velocity;
                        velocity.y = velocity.y - (velocity.y / 2);
                        rigidbody.velocity = velocity;
                    }
                }
                if (currDir == direction.LEFT)
                {
                    if (rigidbody.velocity.x > 0.1f)
                    {
                        velocity = rigidbody.velocity;
                        velocity.x = 0;
                        rigidbody.velocity = velocity;
                    }
                    rigidbody.AddForce(Vector3.left * (horizontalSpeed));
                }
                else
                {
                    if (currDir == direction.RIGHT)
                    {
                        if (rigidbody.velocity.x < -0.1f)
                        {
                            velocity = rigidbody.velocity;
                            velocity.x = 0;
                            rigidbody.velocity = velocity;
                        }
                        rigidbody.AddForce(Vector3.right * horizontalSpeed);
                    }
                    else
                    {
                        velocity = rigidbody.velocity;
                        velocity.x = velocity.x - (velocity.x / 2);
                        rigidbody.velocity = velocity;
                    }
                }
                // Vertical speed is limited to ±10; sideways speed has no limit here.
                if (rigidbody.velocity.y > 10)
                {
                    velocity = rigidbody.velocity;
                    velocity.y = 10;
                    rigidbody.velocity = velocity;
                }
                if (rigidbody.velocity.y < -10)
                {
                    velocity = rigidbody.velocity;
                    velocity.y = -10;
                    rigidbody.velocity = velocity;
                }
                // Banks toward six degrees of roll per unit of sideways speed (velocity.x 5
                // targets 30), turning at 150 degrees per second with a one-degree dead band. The
                // roll is first mapped into -180..180 so the comparison works on both sides.
                zAngle = (int)(rigidbody.velocity.x * 6);
                rotate = transform.rotation.eulerAngles.z;
                if (rotate > 180)
                {
                    rotate = rotate - 360;
                }
                if ((rotate + 1) < zAngle)
                {
                    rotate = rotate + (150 * Time.deltaTime);
                }
                else if ((rotate - 1) > zAngle)
                {
                    rotate = rotate - (150 * Time.deltaTime);
                }
                euler = transform.rotation.eulerAngles;
                euler.z = rotate;
                transform.rotation = Quaternion.Euler(euler);

                // Pitch targets eight degrees per unit of vertical speed, floored at -20; with the
                // ±10 velocity clamp the target runs from -20 to 80.
                xAngle = (int)(rigidbody.velocity.y * 8);
                if (xAngle < -20)
                {
                    xAngle = -20;
                }
                rotate = transform.rotation.eulerAngles.x;
                if (rotate > 180)
                {
                    rotate = rotate - 360;
                }
                if ((rotate + 1) < xAngle)
                {
                    rotate = rotate + (150 * Time.deltaTime);
                }
                else if ((rotate - 1) > xAngle)
                {
                    rotate = rotate - (150 * Time.deltaTime);
                }
                euler = transform.rotation.eulerAngles;
                euler.x = rotate;
                transform.rotation = Quaternion.Euler(euler);

            }


            // Yaw is forced to 180 every step and the z velocity is set directly to speed times
            // the step length: at speed 1500 and a 0.02 step it is 30.
            euler = transform.rotation.eulerAngles;
            euler.y = 180;
            transform.rotation = Quaternion.Euler(euler);
            velocity = rigidbody.velocity;
            velocity.z = speed * Time.deltaTime;
            rigidbody.velocity = velocity;
        }
        else
        {
            // Outside a live run forward motion stops; after a crash the craft is also dropped to
            // y -100.
            velocity = rigidbody.velocity;
            velocity.z = 0;
            rigidbody.velocity = velocity;
            if ((spawnManager.GetComponent("SpawnManager") as SpawnManager).gameOver)
            {
                pos = transform.position;
                pos.y = -100;
                transform.position = pos;
            }
        }

    }

    /// <summary>
    /// Restores full music volume; invoked 0.7 seconds after a pickup lowered it to 0.5.
    /// </summary>
    public void GameVolumeNormal()
    {
        (GetComponent("CountDown") as CountDown).GameMusic.volume = 1;
    }

    public void Main()
    {

    }

    /// <summary>
    /// Only the first contact with a layer 8 object during a live run counts; gameOver is set
    /// further down, so later contacts are ignored.
    /// </summary>
    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.layer == 8 && !(spawnManager.GetComponent("SpawnManager") as SpawnManager).gameOver)
        {

            if (SpawnManager.sfx)
            {

                CrashSFX.Play();
            }

            (GetComponent("CountDown") as CountDown).GameMusic.Stop();
            // Menu music starts 2 seconds later; StartGame cancels this call if a new run begins
            // first.
            Invoke("PlayMenuMusic", 2);
            SpawnManager.currMenuMode = 2;
            Vector3 spawnPos = transform.position;
            spawnPos.z = collision.gameObject.transform.position.z - 1;
            // The crash effect appears one unit before the obstacle's z, at the craft's x and y;
            // the camera then backs off at speed / 150, e.g. 30 at a speed of 4500.
            Instantiate(crashParticle, spawnPos, gameObject.transform.rotation);

            (cam.GetComponent("MyCamera") as MyCamera).goBackBit = true;
            (cam.GetComponent("MyCamera") as MyCamera).goBackSpeed = speed / 150;
            // The joystick is recentred and high scores are saved before gameOver is set; the
            // game-over panel follows 0.7 seconds later.
            SetJoyStick();
            (spawnManager.GetComponent("SpawnManager") as SpawnManager).SetHighScores();
            (spawnManager.GetComponent("SpawnManager") as SpawnManager).gameOver = true;
            Invoke("ShowGameOverMenuPanel", 0.7f);
        }
    }

    /// <summary>
    /// Requests an interstitial ad, copies the on-screen distance text, then updates the best score
    /// of the current mode in both the static field and GamePrefs. If neither mode flag is set, the
    /// high-score label is left as it was.
    /// </summary>
    public void ShowGameOverMenuPanel()
    {
        GameOverMenuPanel.SetActive(true);
        CytarenSdk.Instance.ShowInterstitial();
        DistanceScore.GetComponentInChildren<UILabel>().text = SpawnManager._instance.currentScoreShow.GetComponent<UILabel>().text;

        if (SpawnManager.mineMode)
        {

            if (SpawnManager.currScoreInt > SpawnManager.mineHigh)
            {
                SpawnManager.mineHigh = SpawnManager.currScoreInt;
                GamePrefs.setInt("mineHigh", SpawnManager.currScoreInt);
            }
            GameOverHighScore.GetComponentInChildren<UILabel>().text = SpawnManager.mineHigh.ToString();
        }
        else if (SpawnManager.survivalMode)
        {

            if (SpawnManager.currScoreInt > SpawnManager.survivalHigh)
            {
                SpawnManager.survivalHigh = SpawnManager.currScoreInt;
                GamePrefs.setInt("survivalHigh", SpawnManager.currScoreInt);

            }
            GameOverHighScore.GetComponentInChildren<UILabel>().text = SpawnManager.survivalHigh.ToString();
        }
    }

    public void OnGUI()
    {

    }


    /// <summary>
    /// Layer 14 triggers start or extend the slowdown. The music drops to half while the pickup
    /// sound plays, only when sound effects are on.
    /// </summary>
    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 14)
        {
            if (SpawnManager.sfx)
            {
                (GetComponent("CountDown") as CountDown).GameMusic.volume = 0.5f;
                PowerUPSFX.Play();
                Invoke("GameVolumeNormal", 0.7f);
            }
            // Only the first pickup records the recovery target; a second pickup during a slowdown
            // keeps the earlier target rather than the reduced speed, and restarts the 6-second
            // timer.
            if (!slowDown)
            {
                initialSpeed = (int)speed;
            }
            slowDown = true;
            slowDownTimer = 6.0f;
        }

    }

    /// <summary>
    /// Invoked 2 seconds after a crash; plays menu music only when music is enabled.
    /// </summary>
    public void PlayMenuMusic()
    {
        if (SpawnManager.music)
        {
            (spawnManager.GetComponent("SpawnManager") as SpawnManager).MenuMusic.Play();
        }
    }

    /// <summary>
    /// Resets the run speed to 300 with the recovery target at the same value. The speedIncrement
    /// of 100 lasts only until the next FixedUpdate replaces it with the score tier.
    /// </summary>
    public void Restart()
    {
        speed = 300.0f;
        speedIncrement = 100.0f;
        slowDown = false;
        slowDownTimer = 6.0f;
        initialSpeed = (int)speed;
    }

    /// <summary>
    /// Puts the joystick base and knob at y -50 and x ±(85 + DeviceOffset), on the side chosen by
    /// controllerLeft, and eases the craft toward the centre by 5 * Time.deltaTime of its offset:
    /// at x 4 with a 0.02 step it moves to 3.6. Offsets within 0.5 are left alone. One call moves
    /// one step; JOYSTIC_II calls it on every step without input.
    /// </summary>
    public void SetJoyStick()
    {
        int scJS = 85;
        scJS = scJS + MultiPlatForm.DeviceOffset;
        Vector3 pos;
        if (!SpawnManager.controllerLeft)
        {
            pos = joyStickTop.position;
            pos.x = scJS;
            joyStickTop.position = pos;
            pos = joyStickTransform.position;
            pos.x = scJS;
            joyStickTransform.position = pos;
        }
        else
        {
            pos = joyStickTop.position;
            pos.x = -scJS;
            joyStickTop.position = pos;
            pos = joyStickTransform.position;
            pos.x = -scJS;
            joyStickTransform.position = pos;
        }
        if (transform.position.x <= -0.5f)
        {
            pos = transform.position;
            pos.x = pos.x + (pos.x * -5 * Time.deltaTime);
            transform.position = pos;
        }
        else if (transform.position.x >= 0.5f)
        {
            pos = transform.position;
            pos.x = pos.x - (pos.x * 5 * Time.deltaTime);
            transform.position = pos;
        }
        if (transform.position.y <= -0.5f)
        {
            pos = transform.position;
            pos.y = pos.y + (pos.y * -5 * Time.deltaTime);
            transform.position = pos;
        }
        else if (transform.position.y >= 0.5f)
        {
            pos = transform.position;
            pos.y = pos.y - (pos.y * 5 * Time.deltaTime);
            transform.position = pos;
        }
        pos = joyStickTop.position;
        pos.y = -50;
        joyStickTop.position = pos;
        pos = joyStickTransform.position;
        pos.y = -50;
        joyStickTransform.position = pos;
    }

    public void Update()
    {

    }

    /// <summary>
    /// Moves from the main menu to mode selection.
    /// </summary>
    public void ShowPlayMenuPanel()
    {
        PlayMenuPanel.gameObject.SetActive(false);
        ModelSelectMenuPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// The four menu sub-panels are exclusive: each button shows its own and hides the other three.
    /// This one also fills in both best scores from SpawnManager's static fields.
    /// </summary>
    public void HighScorePanelButtonOnClick()
    {
        PlayPanel.gameObject.SetActive(false);
        HighScorePanel.gameObject.SetActive(true);
        MusicPanel.gameObject.SetActive(false);
        HelpPanel.gameObject.SetActive(false);

        SpawnManager._instance.mineHighPanelShow.GetComponentInChildren<UILabel>().text = SpawnManager.mineHigh.ToString();
        SpawnManager._instance.SurvivalHighPanelShow.GetComponentInChildren<UILabel>().text = SpawnManager.survivalHigh.ToString();



    }

    public void MusicPanelButtonOnClick()
    {
        PlayPanel.gameObject.SetActive(false);
        HighScorePanel.gameObject.SetActive(false);
        MusicPanel.gameObject.SetActive(true);
        HelpPanel.gameObject.SetActive(false);
    }

    public void HelpPanelButtonOnClick()
    {
        PlayPanel.gameObject.SetActive(false);
        HighScorePanel.gameObject.SetActive(false);
        MusicPanel.gameObject.SetActive(false);
        HelpPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// The revive runs only through the callback, after the video ad reports success.
    /// </summary>
    public void ReviveButtonOnClick()
    {
        CytarenSdk.ShowVideoAd(WatchVideoSuc);
    }

    /// <summary>
    /// Continues the run through SpawnManager and turns off the craft's collider for 3 seconds so
    /// it cannot crash again at once.
    /// </summary>
    public void WatchVideoSuc()
    {
        spawnManager.GetComponent<SpawnManager>().Reive();
        GameOverMenuPanel.SetActive(false);
        collider.enabled = false;
        StartCoroutine(WudiEnd());
    }

    private IEnumerator WudiEnd()
    {
        yield return new WaitForSeconds(3);
        collider.enabled = true;
    }

    /// <summary>
    /// Back buttons return to the Play sub-panel and also close the exit confirmation.
    /// </summary>
    public void highscorePanelBack()
    {
        PlayPanel.gameObject.SetActive(true);
        HighScorePanel.gameObject.SetActive(false);
        exitPanel.gameObject.SetActive(false);
    }

    public void musicPanelBack()
    {
        PlayPanel.gameObject.SetActive(true);
        MusicPanel.gameObject.SetActive(false);
        exitPanel.gameObject.SetActive(false);
    }

    public void helpPanelBack()
    {
        PlayPanel.gameObject.SetActive(true);
        HelpPanel.gameObject.SetActive(false);
        exitPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Restores the main menu to the state Start leaves it in, with the exit confirmation closed.
    /// </summary>
    public void ModelSelectMenuBack()
    {
        ModelSelectMenuPanel.gameObject.SetActive(false);
        PlayMenuPanel.gameObject.SetActive(true);

        PlayPanel.gameObject.SetActive(true);
        HighScorePanel.gameObject.SetActive(false);
        MusicPanel.gameObject.SetActive(false);
        HelpPanel.gameObject.SetActive(false);
        exitPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// The model-select buttons start a run in their mode and clear the other mode's flag.
    /// </summary>
    public void MineModeButtonOnClick()
    {
        SpawnManager.mineMode = true;
        SpawnManager.survivalMode = false;
        StartGame();
    }

    public void SurvivalModeButtonOnClick()
    {
        SpawnManager.mineMode = false;
        SpawnManager.survivalMode = true;
        StartGame();
    }

    /// <summary>
    /// Order matters: the craft is reset and Restart runs before gameOver is cleared, so the live
    /// steps start from a clean state. CancelInvoke stops menu music still pending from a crash,
    /// and the countdown holds forward motion at zero until it ends.
    /// </summary>
    private void StartGame()
    {
        ModelSelectMenuPanel.gameObject.SetActive(false);
        PlayMenuPanel.gameObject.SetActive(false);

        transform.position = Vector3.zero;
        transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
        rigidbody.velocity = Vector3.zero;
        Restart();

        SpawnManager manager = spawnManager.GetComponent("SpawnManager") as SpawnManager;
        manager.gameOver = false;
        manager.currentScoreShow.gameObject.SetActive(true);
        manager.MenuMusic.Stop();
        CancelInvoke("PlayMenuMusic");
        (cam.GetComponent("MyCamera") as MyCamera).goBackBit = false;
        SetJoyStick();
        (GetComponent("CountDown") as CountDown).StartCountDown();

        // Restarts the tutorial animation from its stored starting position.
        tutorialAnm.transform.position = new Vector3(tutorialAnm.initialPosX, tutorialAnm.initialPosY, tutorialAnm.transform.position.z);
        tutorialAnm.anmTimer = 0;
        tutorialAnm.startAnimating = true;
    }

    /// <summary>
    /// Returns from game over to the main menu and hides the running score display.
    /// </summary>
    public void GameOverMenuBack()
    {

        ModelSelectMenuPanel.gameObject.SetActive(false);
        PlayMenuPanel.gameObject.SetActive(true);
        GameOverMenuPanel.gameObject.SetActive(false);
        PlayPanel.gameObject.SetActive(true);
        HighScorePanel.gameObject.SetActive(false);
        MusicPanel.gameObject.SetActive(false);
        HelpPanel.gameObject.SetActive(false);

        SpawnManager._instance.currentScoreShow.gameObject.SetActive(false);

        exitPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// While the exit confirmation is open the play, background and exit buttons are hidden;
    /// exitNoEvent shows them again.
    /// </summary>
    public void exitButtonEvent()
    {
        exitPanel.gameObject.SetActive(true);
        playButton.gameObject.SetActive(false);
        anniuBgButton.gameObject.SetActive(false);
        exitanniu.gameObject.SetActive(false);
    }

    public void exitYesEvent()
    {
        Application.Quit();
    }

    public void exitNoEvent()
    {
        exitPanel.gameObject.SetActive(false);
        playButton.gameObject.SetActive(true);
        anniuBgButton.gameObject.SetActive(true);
        exitanniu.gameObject.SetActive(true);
    }
}
