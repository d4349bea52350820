/*
 * Drives the player's 2D body. FixedUpdate applies death, trigger use, jumping, sling charging and
 * firing, running, facing and ladder climbing, in that order. The trigger and collision callbacks
 * set the trigger, ladder and health state that FixedUpdate reads. While the left mouse button is
 * held, Shoot charges and aims the Sling, and running and flipping are suppressed. On a later step
 * after release, Shoot launches a projectile.
 */
using UnityEngine;
using Assets.Scripts;

/// <summary>
/// Reads input on each physics step. The ladder flags come from the trigger and collision
/// callbacks, and isOnLadder is cleared at the end of every step, so it holds only while contact
/// keeps being reported. Key presses are those that Update has kept since the last step.
/// </summary>
public class PlayerController : LCBehaviour
{
	public float healthPoint = 100f;
	public bool isFacingRight = true;
	public bool isJumping = false;
	public float jumpForce = 4500f;
	public float runVelocity = 3.5f;
	public float ladderSpeed = 2f;

    private bool preparingToShoot = false;

	public bool isGrounded = false;
	public Transform groundCheck;
	private float groundRadius = 0.1f;
	public LayerMask whatIsGround;

	public bool isOnLadder = false;
	public bool isClimbingLadder = false;
	private bool isOnLadderBottom = false;
	private bool isOnLadderTop = false;

	public bool isTriggered = false;
	public GameObject activeTrigger;

	private bool usePressed, jumpPressed, upPressed, downPressed;

    private Animator anim;
    public GameObject slingAmmo;
    private Weapons weapon;
    /// <summary>
    /// Keeps the charge and aim across the physics steps between pressing and releasing the mouse
    /// button.
    /// </summary>
    private Sling sling = new Sling();

    void Start ()
	{
		anim = GetComponent<Animator>();
    }

    void FixedUpdate ()
	{
		if (healthPoint <= 0f)
		{
			Die();
        }

		if (isTriggered && usePressed)
		{
			// activeTrigger is set on entering a collider tagged Trigger and must carry a Trigger
			// component.
			activeTrigger.GetComponent<Trigger> ().Action ();
        }

		isGrounded = Physics2D.OverlapCircle(groundCheck.position, groundRadius, whatIsGround);
		if (isGrounded && jumpPressed)
		{
            rigidbody2D.AddForce(new Vector2(0, jumpForce));
        }

        // Each step with the button held adds one charge step. The shot fires on the first step
        // with a charge pending where the button is neither held nor reported as just released.
        if (Input.GetMouseButton(0))
        {
            Shoot (true);
            preparingToShoot = true;
        }
        else if (!Input.GetMouseButtonUp(0) && preparingToShoot)
        {
            Shoot (false);
            preparingToShoot = false;
        }

		float move = Input.GetAxis ("Horizontal");

        // While charging, horizontal velocity is left as it is, so aiming does not steer the
        // player.
        if (!preparingToShoot) {
            rigidbody2D.velocity = new Vector2 (move * runVelocity, rigidbody2D.velocity.y);
        }

		anim.SetFloat("Speed", Mathf.Abs(rigidbody2D.velocity.x));

		if (((move > 0 && !isFacingRight) || (move < 0 && isFacingRight)) && !preparingToShoot)
        {
		  Flip ();
        }

		if (isOnLadder)
		{
			if (!isClimbingLadder)
			{
                // Climbing starts only from a check zone with the matching key: W at the bottom,
                // or S at the top.
                if (isOnLadderBottom)
						{
					if (upPressed)
					{
						isClimbingLadder = true;
						rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, ladderSpeed);
					}
						}
						else if (isOnLadderTop)
						{
					if (downPressed)
					{
						isClimbingLadder = true;
						rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, -ladderSpeed);
					}
						}
			}
			else
			{
				
				rigidbody2D.gravityScale = 0;

                MoveOnLadder();
			}
		}
		else
		{
			// Gravity comes back on any step in which no ladder contact was reported.
			rigidbody2D.gravityScale = 1;
		}

		// Rung collisions are ignored while rising, and while falling on a ladder above its bottom
		// check. This lets the player pass up through rungs and climb down through them, but land
		// on them at other times.
		bool ignoreCollision = rigidbody2D.velocity.y > 0 || (rigidbody2D.velocity.y < 0 && isOnLadder && !isOnLadderBottom);
        Physics2D.IgnoreLayerCollision(this.gameObject.layer, 9, ignoreCollision); // 9th layer = ladderRungs

		isOnLadder = false;
		usePressed = jumpPressed = upPressed = downPressed = false;
    }

    void Update()
    {
        // A key is down for one frame, which may hold no physics step or several.
        usePressed |= Input.GetKeyDown(KeyCode.E);
        jumpPressed |= Input.GetKeyDown(KeyCode.Space);
        upPressed |= Input.GetKeyDown(KeyCode.W);
        downPressed |= Input.GetKeyDown(KeyCode.S);
    }

	void Flip ()
	{
		isFacingRight = !isFacingRight;
		
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
	}

    void SwitchWeapon()
    {
    }

    void Shoot(bool preparation)
    {
        if (weapon == Weapons.SLING)
        {
            float force = sling.getShootForce();
            GameObject slingTip = GameObject.FindGameObjectWithTag("Sling");

            if (preparation)
            {
                // The player's world position is converted to screen space so that it matches
                // Input.mousePosition.
                sling.setShootData(Camera.main.WorldToScreenPoint(transform.position), Input.mousePosition, isFacingRight);
                sling.increaseShootForce();
                sling.calculateRotation();
            
                float angle = sling.getRotation();
                slingTip.transform.rotation = Quaternion.Euler(0f, 0f, angle);

                // A rotation past 90° means the mouse is behind the player. The player turns, and
                // the offset is stored again with the new facing.
                if (Mathf.Abs(angle) > 90f)
                {
                    Flip();
                    sling.setShootData(Camera.main.WorldToScreenPoint(transform.position), Input.mousePosition, isFacingRight);
                }

                // Green and blue drop as the charge grows. The tip goes from about (1, 0.83, 0.83)
                // to pure red at full force, using the force read before this step's increase.
                slingTip.GetComponent<SpriteRenderer>().color = new Color(1f, 1f-force, 1f-force);
            }
            else
            {
                slingTip.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f);

                GameObject projectile = Instantiate(slingAmmo, slingTip.transform.position, Quaternion.Euler(0, 0, 0)) as GameObject;
                // Keeps the projectile from hitting the player's own box collider as it leaves the
                // sling tip.
                Physics2D.IgnoreCollision(projectile.GetComponent<CircleCollider2D>(), GetComponent<BoxCollider2D>());
                Vector2 forceVector = sling.getForceVector();
                projectile.rigidbody2D.AddForce(forceVector);

                // Returns the force to its minimum so the next charge starts from 300.
                sling.reset();
            }
        }
    }

	/// <summary>
	/// W climbs at ladderSpeed. S descends, but not at the bottom check. With neither key, vertical
	/// motion stops.
	/// </summary>
	void MoveOnLadder()
	{
        //sets direction of your vertical movement
		bool isMoving = false;
        bool isUp = false;
		// If both W and S are held, W wins.
		if (Input.GetKey(KeyCode.W))
		{
			isMoving = true;
			isUp = true;
		}
		else if (Input.GetKey(KeyCode.S))
		{
			isMoving = true;
			isUp = false;
		}
		else
		{
			rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, 0);
		}
		
		if (isMoving)
		{
			if (isUp)
			{
				rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, ladderSpeed);
			}
			else
			{
                if (!isOnLadderBottom)
                {
				    rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, -ladderSpeed);
                }
			}
		}
	}

	//In case of spikes or enemy
	void Die ()
	{
		// Loads the scene at build index 0.
		Application.LoadLevel(0);
    }

	void OnTriggerEnter2D (Collider2D element)
	{
		if (element.tag == "Trigger")
		{
			this.isTriggered = true;
			this.activeTrigger = element.gameObject;
        }

		if (element.tag == "Ladder")
		{
			this.isOnLadder = true;
				
			// Entering the ladder body outside both check zones, for example mid-height, starts
			// climbing at once.
			if (!this.isOnLadderBottom && !this.isOnLadderTop)
			{
				this.isClimbingLadder = true;
			}
				
			if (element.name == "LadderTopCheck")
			{
				this.isOnLadderTop = true;
			}
				
			if (element.name == "LadderBottomCheck")
			{
				this.isOnLadderBottom = true;
			}
        }
    }

	void OnTriggerExit2D (Collider2D element)
	{
		if (element.tag == "Trigger")
		{
			this.isTriggered = false;
			this.activeTrigger = null;
        }

		if (element.tag == "Ladder")
		{
			// Only leaving the collider named Ladder ends ladder contact and climbing. Leaving a
			// check zone only clears that zone's flag.
			if (element.name == "Ladder")
			{
				this.isOnLadder = false;
				this.isClimbingLadder = false;
			}

			if (element.name == "LadderTopCheck")
			{
				this.isOnLadderTop = false;
			}

			if (element.name == "LadderBottomCheck")
			{
				this.isOnLadderBottom = false;
			}
		}
    }

	void OnTriggerStay2D (Collider2D element)
	{
		// stupid hack to prevent staying if switching ladders
		if (element.tag == "Ladder")
		{
			if (element.name == "Ladder")
			{
				this.isOnLadder = true;
			}
		}

		if (element.tag == "Ground")
		{
            // Touching Ground turns both of the player's colliders into triggers.
            GetComponent<BoxCollider2D>().isTrigger = true;
            GetComponent<CircleCollider2D>().isTrigger = true;
        }
    }

    void OnCollisionEnter2D(Collision2D element)
    {
        if (element.gameObject.tag == "Spiketrap")
        {
            // A spike trap zeroes health, so death comes on the next FixedUpdate. An enemy kills
            // at once.
            healthPoint = 0;
        }
        if (element.gameObject.tag == "Enemy")
        {
            Die();
        }
    }

    void OnCollisionStay2D(Collision2D element)
    {
        // stupid hack to prevent staying if switching ladders
        if (element.gameObject.tag == "Ladder")
        {
            if (element.gameObject.name == "Ladder")
            {
                this.isOnLadder = true;
            }
        }
    }
}
