/*
 * Drives the player. Update handles the jump, respawn and pause keys, eases the camera after the
 * player and handles stair climbing. FixedUpdate sets horizontal velocity, the running animation,
 * footsteps and the grounded state that the jump check reads. Trigger contacts handle the level
 * door, stairs, lava and power-ups. The door sets stopMoving, which freezes input movement for the
 * rest of the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using System;

public class PlayerMovement : MonoBehaviour
{
    public float speed;
    public float stairsSpeed;
    public float jumpForce;
    public float jumpDelay;
    public float walkingAudioDelay;
    public int numberOfWalkingClips;

    [Space]
    public GameObject camera;
    public Transform respawnPoint;
    public TextMeshProUGUI levelText;
    public LevelLoader levelLoader;
    [Space]
    public Transform groundCheck;
    public float groundRadius;
    public LayerMask groundMask;

    private Rigidbody2D rb;
    private Transform cam;
    private float jumpTimeDelay;
    private bool isOnGround;
    /// <summary>
    /// Static so Pause can read and clear it. Start resets it because static values survive scene
    /// loads.
    /// </summary>
    public static bool pause;
    private bool isOnStairs;
    bool stopMoving;
    private float time;
    private float footstepTime;
    Animator animator;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        rb.mass = 1f;
        pause = false;
        stopMoving = false;
        
        levelText.text = "Level " + LevelManager.level.ToString();
        levelText.gameObject.GetComponent<Animator>().Play("LevelText"); //Plays the transition
        cam = camera.GetComponent<Transform>();
        
        animator = GetComponent<Animator>();
        FindObjectOfType<AudioManager>().Play("Theme");
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space) && isOnGround && !stopMoving)
        {
            // isOnGround is cleared at once, so a second Space press before the next physics step
            // cannot add another jump force.
            rb.AddForce(Vector3.up * jumpForce);
            FindObjectOfType<AudioManager>().Play("Jump");
            isOnGround = false;
        }
        // Falling below y -10.75 respawns the player, the same as pressing R.
        if(transform.position.y < -10.75f || Input.GetKeyDown(KeyCode.R))
        {
            Respawn();
        }
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            pause = !pause;
            // A time scale of 0 stops physics steps while paused, but Update keeps running, so
            // Escape can unpause.
            Time.timeScale = pause ? 0 : 1;
        }
        // While the player is at y 4 or below, the camera is pulled toward y 0; above that, toward
        // the player's height.
        float distance = -cam.position.y;
        if (transform.position.y > 4)
        {
             distance = transform.position.y - cam.position.y;
        }
        // Each axis closes a fraction of the gap per frame. With the player 5 units to the right
        // and deltaTime 0.02, the camera moves 0.1; the vertical gap closes twice as fast.
        cam.position += new Vector3(transform.position.x - cam.position.x,0, 0) * Time.deltaTime;
        cam.position += new Vector3(0,distance,0) * 2 * Time.deltaTime;


        if (isOnStairs)
        {
            // Uses the fixed timestep even though this runs in Update, so the velocity set does
            // not depend on frame time.
            float verticalMovement = Input.GetAxis("Vertical") * stairsSpeed * Time.fixedDeltaTime;
            if (verticalMovement != 0)
            {
                rb.velocity = new Vector3(rb.velocity.x, verticalMovement, 0);
                // Gravity is off while climbing; Space or leaving the stairs turns it back on.
                rb.gravityScale = 0;
                // time counts physics steps; a footstep plays once on steps that are an exact
                // multiple of walkingAudioDelay.
                if (time % walkingAudioDelay == 0 && time != footstepTime)
                {
                    footstepTime = time;
                    FindObjectOfType<AudioManager>().Play("footstep-" + UnityEngine.Random.Range(1, numberOfWalkingClips + 1));
                }


            }
            if(Input.GetKeyDown(KeyCode.Space))
            {
                rb.gravityScale = 1;
            }

        }
    }

    private void FixedUpdate()
    { 
        time++;
        // Time.deltaTime here is the fixed step, and the result is written straight into velocity.
        float horizontalMovement = Input.GetAxis("Horizontal") * speed * Time.deltaTime;
        if (horizontalMovement!=0)
        {
            animator.SetBool("Running", true);
        }
        if (stopMoving || horizontalMovement == 0)
        {
            animator.SetBool("Running", false);
        }
        if (!stopMoving)
        {
            rb.velocity = new Vector3(horizontalMovement, rb.velocity.y, 0);
            if (horizontalMovement != 0)
            {

                if (Physics2D.OverlapCircle(groundCheck.position, groundRadius, groundMask))
                {
                    // time counts physics steps. With walkingAudioDelay 10, a random clip from
                    // footstep-1 to footstep-numberOfWalkingClips plays on every tenth step while
                    // the player is grounded and moving.
                    if (time % walkingAudioDelay == 0)
                        FindObjectOfType<AudioManager>().Play("footstep-" + UnityEngine.Random.Range(1, numberOfWalkingClips + 1));

                }
            }
        }
        
        // Grounded stays true for a while after leaving the ground. With jumpDelay 5, steps 1 to 4
        // in the air still allow a jump, and step 5 clears it.
        if (Physics2D.OverlapCircle(groundCheck.position, groundRadius, groundMask))
        {
            isOnGround = true;
            jumpTimeDelay = 0;
        }
        else
        {
            jumpTimeDelay++;
            if (jumpTimeDelay >= jumpDelay)
            {
                isOnGround = false;
            }
        }
    }

    public void Respawn()
    {
        // Falls back to (0, 3, 0) when no respawn point is set. Velocity is zeroed either way, so
        // the fall does not carry over.
        if(respawnPoint!=null)
        {
            transform.position = respawnPoint.position;
        }

        else 
        {
            transform.position = new Vector3(0, 3, 0);
        }
        rb.velocity = new Vector3(0, 0, 0);
    }

    void OnTriggerEnter2D(Collider2D other) 
    {
        // stopMoving makes the door's sound, particles and level load happen once.
        if (other.gameObject.layer == LayerMask.NameToLayer("Door") && !stopMoving)
        { 
            FindObjectOfType<AudioManager>().Play("PassLevel");
            stopMoving = true;
            GameObject.Find("PassLevelParticleEffect").GetComponent<ParticleSystem>().Play();
            levelLoader.LoadNextLevel();  
            
        }
        if(other.gameObject.layer == LayerMask.NameToLayer("Stairs"))
        {
            isOnStairs = true;
        }
        if(other.gameObject.layer == LayerMask.NameToLayer("Lava"))
        {
            Respawn();
            CameraShake.instance.ShakeMe();
        }
        if(other.gameObject.layer == LayerMask.NameToLayer("PowerUp"))
        {
            PowerUp powerUp = other.gameObject.GetComponent<PowerUp>();
            FindObjectOfType<AudioManager>().Play("PowerUp");
            // One pickup may set both flags. The boosts add to the current values and last until
            // the scene reloads.
            if(powerUp.speed)
            {
                speed += 75;
                stairsSpeed += 75;

            }
            if(powerUp.jump)
            {
                jumpForce += 100;
            }

            Destroy(other.gameObject);


        }
    } 

    void OnTriggerExit2D(Collider2D other) 
    {
        if(other.gameObject.layer == LayerMask.NameToLayer("Stairs"))
        {
            isOnStairs = false;
            rb.gravityScale = 1;
        }
    }
}
