/*
 * Moves a 2D body whose gravity always points at the world origin, with strength equal to its
 * distance from it, and whose z rotation is copied from PlayerRot each frame. Raycasts decide the
 * grounded state, which triggers dust and a small shake once per landing. RIGHT and LEFT are
 * public hops that flip the sprite, shake the camera and play dust.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    Animator animator;
    Rigidbody2D rb;
    public SpriteRenderer spriteRenderer;

    CircleCollider2D circleCollider;

    private bool isGrounded;

    bool isFacingLeft;

    public CameraShake cameraShake;
    bool canRunParticle;

    public float fallMultiplier = 2.5f;
    public float lowJumpMultiplier = 2f;
    public float speed = 10;
    public float jump_velocity = 100;

    [SerializeField] private LayerMask groundLayer;
    public ParticleSystem Dust;

    Transform playerT;
    public float playerTX;
    public float playerTY;

    public PlayerRot playerRotation;

    public float tx;

    public float ty;


    void Start()
    {
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        circleCollider = GetComponent<CircleCollider2D>();
        playerT = GetComponent<Transform>();
    }

    void Update()
    {
        float extraHeight = 0.01f;

        playerTX = playerT.position.x;
        playerTY = playerT.position.y;

        transform.eulerAngles = new Vector3(0,0, playerRotation.finalZ);

        tx = -playerTX;

        ty = -playerTY;

        // Gravity is the negated position, so at (3, 4) it is (-3, -4), with length 5.
        // Physics2D.gravity is global, so this affects every Rigidbody2D in the scene.
        Physics2D.gravity = new Vector3(tx,ty);

        // Casts down from the collider's centre and both bounds corners, reaching just past the
        // bottom by extraHeight; any hit counts as grounded.
        if (Physics2D.Raycast(circleCollider.bounds.center, Vector2.down, circleCollider.bounds.extents.y + extraHeight, groundLayer) ||
            Physics2D.Raycast(circleCollider.bounds.min, Vector2.down, circleCollider.bounds.extents.y + extraHeight, groundLayer)||
            Physics2D.Raycast(circleCollider.bounds.max, Vector2.down, circleCollider.bounds.extents.y + extraHeight, groundLayer))
            {
            isGrounded = true;
        }
        else
        {
            isGrounded = false;
        }
        // canRunParticle is set only while airborne. The first grounded frame after a fall
        // therefore plays dust and shakes once, and later grounded frames do nothing.
        if (isGrounded == true && canRunParticle == true)
        {
            canRunParticle = false;
            Dust.Play();
            StartCoroutine(cameraShake.Shake(1f, 0.02f));
        }
        if(isGrounded == false)
        {
            canRunParticle = true;
        }


        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
    public void RIGHT()
    {
        if (playerTY >= -27f && playerTY <= 27)
        {
            // Translate defaults to local space, so the hop follows the rotation set from
            // PlayerRot. It is skipped unless world y lies between -27 and 27, though the flip,
            // shake and dust still run.
            transform.Translate(1, 4, 0);
        }
        spriteRenderer.flipX = true;
        isFacingLeft = false;

        StartCoroutine(cameraShake.Shake(.2f, .6f));
        Dust.Play();
    }
    public void LEFT()
    {
        if (playerTY >= -27f && playerTY <= 27)
        {
            transform.Translate(1, -4, 0);
        }
        spriteRenderer.flipX = false;
        isFacingLeft = true;

        
        StartCoroutine(cameraShake.Shake(.2f, .6f));
        Dust.Play();
    }
}
