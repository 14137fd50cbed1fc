/*
 * Runs a runner character that moves forward along z through a CharacterController, at a speed
 * chosen by difficulty level and with scaled gravity applied each frame. Update handles death, the
 * end-of-level fall, jumps whose limits differ by difficulty range, timed power-ups (shield, super
 * speed, wing item, cloud attack) and a charged ultimate that destroys enemies. Each power-up's
 * notification UI object is read from the front of its list. OnTriggerEnter only sets flags (died,
 * endGamePlayer, animTextPlay) that Update acts on. Start must run first, because it caches the
 * camera, GameManager, SoundManager and child animators by name, tag and child index.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;


public class PlayerMotor : MonoBehaviour {

	/// <summary>
	/// Multiplier on Physics.gravity. It is reset to 2 once the jump count is back to 0, and at low
	/// levels it is raised to 4 on the second jump above y = 5, which makes that fall faster.
	/// </summary>
	float gravityScale = 2f;
	public CharacterController controller;

	public float speed = 7f;
	public float jumpForce = 11f;
	/// <summary>
	/// Jump force used for each jump after the second in the multi-jump and flying ranges.
	/// </summary>
	private float minJumpForce = 5f;
	private float moveForce = 10f;

	public Vector3 moveVector;
	private float verticalVelocity;

	/// <summary>
	/// Base speed for the current difficulty. Boosts add to it, and speed is restored to it when a
	/// timed boost ends.
	/// </summary>
	public float currentSpeed;
	/// <summary>
	/// Inspector jump force captured in Start and copied back into jumpForce on every grounded
	/// frame.
	/// </summary>
	public float currentJumpforce;
	public bool died;
	Animator animator;

	float currentposZ;
	[SerializeField] public GameObject jumpEffect;
	public GameObject litleJumpEffect;
	bool goJump;
	float timeJump;
	public GameObject runEffect;
	public GameObject superRunEffect;
	float runEffTime;
	Vector3 runEffPos;
	/// <summary>
	/// Jumps since landing: 0 on ground, 1 after the first jump, 2 or more after later jumps. It
	/// selects the animation and whether a giant's head can be hit.
	/// </summary>
	public int currentJump = 1;
	bool onGround;
	/// <summary>
	/// Jump cap. Start sets it to 2 plus canFly, and Jump resets it to 2 at levels up to 9, from
	/// 31, or during the cloud attack.
	/// </summary>
	public int max_jump;
	/// <summary>
	/// Jump presses since landing. Landing spawns the big dust at 2 or more and the small dust at 1
	/// or more, and Jump uses it to pick the sound pitch.
	/// </summary>
	public int jumpEffectTime;
	public float flySpeed = 3f;
    /// <summary>
    /// Remaining shield seconds. The notification fill divides this by 5, so a full bar corresponds
    /// to five seconds.
    /// </summary>
    public float timeShield;
    public TextMeshPro durationShieldText;
    public float durationShield;

    public bool shieldActive;
    public GameObject shieldEffect;

    GameObject mainCamera;
    public CameraShake cameraShake;
    CameraFollow mainCameraFollow;
	GameObject gameManager;
	GameManager gmScript;

	public GameObject giantEnemy;
	EnemyGiant giantEnemyScript;
	public bool shotGiant;

	GameObject pointText;
	Animator animPoint;
	float timeTextAnim;
	bool animTextPlay;

	Vector3 newPosBuble = new Vector3(0, 1, 2);
	Animator shieldAnim;
	bool shieldExpired;
	Animator wingsAnim;
	public bool wingsAnimExpired;

	GameObject enemy;

	GameObject soundMngrObj;
	SoundManager soundManager;

	public float superSpeed;
	public bool SSActive;
	public float superSpeedTimer;
	public float superSpeedDuration;

	CloudBurnPoint cloudScript;

	public bool FlySkill;
	public int canFly = 5;
	public bool attackFly;
	public float getFlyTimer;
	public float attackDuration;
	public bool FlySkillItem;
	public float itemFlyTimer;

	/// <summary>
	/// Notification UI objects, one list per power-up. Update strips destroyed entries each frame
	/// and treats index 0 as the active notification.
	/// </summary>
	public  List<GameObject> listWingslNotif = new List<GameObject>();
	public  List<GameObject> listShieldlNotif = new List<GameObject>();
	public  List<GameObject> listBootlNotif = new List<GameObject>();
	public  List<GameObject> listCloudlNotif = new List<GameObject>();

	public GameObject bubleWings;

	public List<GameObject> haveSpell = new List<GameObject>();
	GameObject displaySpell;
	public float decreaseSpeed;
	public int countFly;
	string countFlyText;
	public int countCloud;

	public GameObject wallEnd;
	public bool endGamePlayer;
	bool ultimate;
	public bool autoFillUltimate;
	float timerUltimate;
	public Image countDownUltimateUI;
	public GameObject countDownUltimateUIAnim;
	public GameObject ultimateSoundNotif;
	/// <summary>
	/// Ultimate charge from 0 to 1. It drives the UI fill, and at 1 it enables the ready effects.
	/// </summary>
	public float coolDownUltimate;
	public float coolDownUlti;
	public GameObject thunderEffect;
	public GameObject soundThunder;
	public GameObject lightUltimate;
	public GameObject bublePoint;

	void Start() {		
		// The shield starts each run at its full duration.
		timeShield = durationShield;
		controller = GetComponent <CharacterController>();
		animator = GetComponent<Animator>();
		mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
		cameraShake = mainCamera.GetComponent<CameraShake>();
		mainCameraFollow = mainCamera.GetComponent<CameraFollow>();
		gameManager = GameObject.Find("GameManager");
		gmScript = gameManager.GetComponent<GameManager>();

		// Needs a child named StormCloudEffect; Transform.Find returns null without one, and this
		// line then throws.
		cloudScript = transform.Find("StormCloudEffect").gameObject.GetComponent<CloudBurnPoint>();

		runEffPos = new Vector3(transform.position.x, -0.8f, transform.position.x);
		shotGiant = false;

		pointText = GameObject.Find("PointKilled");
		animPoint = pointText.GetComponent<Animator>();
		animPoint.SetBool("Play", false);
		animPoint.SetBool("Stop", true);

		// Child indices are fixed: 0 is the shield, 3 the wings, 4 the super-speed effect and 7
		// the ultimate-ready effect. Reordering the prefab's children breaks every such lookup.
		shieldAnim = transform.GetChild(0).gameObject.GetComponent<Animator>();
		wingsAnim = transform.GetChild(3).gameObject.GetComponent<Animator>();
		wingsAnim.SetBool("Play", false);
		wingsAnim.SetBool("Stop", true);
		shieldExpired = false;

		enemy = GameObject.FindGameObjectWithTag("Enemy");
		wallEnd = GameObject.FindGameObjectWithTag("WALL_END");
		if (enemy == null && wallEnd == null)
		{
		}

		transform.GetChild(0).gameObject.SetActive(false);

		soundMngrObj = GameObject.Find("Sounds");
		soundManager = soundMngrObj.GetComponent<SoundManager>();

		// Base values are captured after inspector values are applied, so timed effects can
		// restore them later.
		currentSpeed = speed;
		superSpeedTimer = superSpeedDuration;
		currentJumpforce = jumpForce;
		getFlyTimer = attackDuration;
		
		max_jump = 2;
		if (gmScript.dificultLevel >= 10 || gmScript.dificultLevel <= 19)
		{
			countFly = canFly;
			// Adds the spare flights to the two base jumps; for example, canFly 5 gives a cap of 2
			// + 5 = 7.
			max_jump += countFly;
		}
	}

	// Update is called once per frame
	void Update()
	{
		// Deactivating the object stops later Update calls, so the death sound and savePoint run
		// in only this frame.
		if (died)
		{
			soundManager.deadPlayerSound();
			this.gameObject.SetActive(false);

			animPoint.SetBool("Play", false);
			animPoint.SetBool("Stop", true);

			gmScript.savePoint();
			return;
		}

		// End sequence: the player keeps jumping in slow motion (timeScale 0.2). Below y -0.6
		// speed drops to 0 and time returns to normal. Below -7 the end panel opens and the flag
		// is cleared so the panel opens only once.
		if(endGamePlayer)
		{
			Jump();
			Time.timeScale = 0.2f;
			animator.SetBool("run", false);
			animator.SetBool("jump", true);
			if(transform.position.y <= -0.6f)
			{
				Instantiate(jumpEffect, transform.position, Quaternion.identity);
				speed = 0;
				Time.timeScale = 1f;
			}
			if (transform.position.y <= -7f)
			{
				gmScript.endPanelShow();
				Debug.Log("EndScene");
				endGamePlayer = false;
			}
		}


		// Both branches pin the player to x = 0 every frame.
		if (transform.position.x > 0.1f)
		{
			transform.position = new Vector3(0, transform.position.y, transform.position.z);
		}
		else
		{
			transform.position = new Vector3(0, transform.position.y, transform.position.z);
		}


		// Remove returns true while a null entry remains, so each loop strips every destroyed
		// notification. The power-up code below reads index 0 and relies on it being a live
		// object.
		while(listWingslNotif.Remove(null))
		{
        }

		while (listShieldlNotif.Remove(null))
        {
        }

		while (listBootlNotif.Remove(null))
		{
		}

		while (listCloudlNotif.Remove(null))
		{
		}

		// Forward speed is written before speedUp, so a speed change made there moves the player
		// from the next frame on.
		moveVector.z = speed;

		speedUp();

		// Gravity accumulates into moveVector.y until Jump overwrites it with a jump force. For
		// example, with gravity -9.81 and scale 2, vertical speed drops by about 19.6 per second.
		moveVector.y += Physics.gravity.y * gravityScale * Time.deltaTime;
		controller.Move(moveVector * Time.deltaTime);

		// With a full charge this starts the ultimate; otherwise zeusUltimate falls back to a
		// normal jump.
		if (Input.GetKeyDown(KeyCode.Space))
		{
			zeusUltimate();
			timerUltimate = 0;
		}


		if (Input.GetKeyDown(KeyCode.W))
		{
			Jump();
		}

		// 0.06 per second of game time, so a full charge takes about 17 seconds.
		if(autoFillUltimate)
		{
			coolDownUltimate += Mathf.Abs(0.06f * Time.deltaTime); 
		}

		countDownUltimateUI.fillAmount = coolDownUltimate;

		// Clamps the charge at 1 and shows the ready state (opaque icon, animation, child 7).
		// Below full, the icon is 80% opaque and the effects are off.
		if (coolDownUltimate>= 1)
		{
			coolDownUltimate = 1;
			countDownUltimateUI.color = new Color(1, 1, 1, 1f);
			countDownUltimateUIAnim.SetActive(true);
			transform.GetChild(7).gameObject.SetActive(true);
		}
		else
		{
			countDownUltimateUIAnim.SetActive(false);
			countDownUltimateUI.color = new Color(1, 1, 1, 0.8f);
		    transform.GetChild(7).gameObject.SetActive(false);
		}

		// Once 0.1 s of the ultimate have passed, one enemy per frame is struck for a coin and
		// destroyed.
		if (ultimate)
		{
			timerUltimate += Mathf.Abs(Time.deltaTime);

			// The charge is zeroed every frame while the ultimate runs, so refilling starts from
			// empty.
			coolDownUltimate = 0;
			GameObject enemy = GameObject.FindGameObjectWithTag("Enemy");
			if (enemy != null)
			{
				int poinUltimate = 1;
				if (timerUltimate >= 0.1f)
				{
					gmScript.countCoin += poinUltimate;
					Vector3 thunderPos = new Vector3(enemy.transform.position.x, 14, enemy.transform.position.z);
					Instantiate(thunderEffect, thunderPos, Quaternion.identity);
					Vector3 bubblepoint = new Vector3(2, 1, 0);
					GameObject pointEffect = Instantiate(bublePoint, enemy.transform.position + bubblepoint, Quaternion.identity);
					pointEffect.transform.GetChild(0).transform.GetChild(0).transform.gameObject.GetComponent<TextMeshPro>().text = "+" + poinUltimate.ToString();
					Destroy(pointEffect, 2f);

					Instantiate(jumpEffect, enemy.transform.position, Quaternion.identity);
					Destroy(enemy);
				}
				// Between 0.2 and 0.4 s, each frame that still finds an enemy spawns a flash above
				// the player that lasts 0.1 s.
				if (timerUltimate >= 0.2f && timerUltimate <= 0.4f)
				{
					Vector3 posLight = new Vector3(0, 17, 0);
					GameObject light = Instantiate(lightUltimate, transform.position + posLight, Quaternion.identity);
					Destroy(light, 0.1f);
				}

			}

			// Time runs at half speed from 0.1 to 0.3 s of the ultimate and returns to normal from
			// 0.31 s.
			if (timerUltimate >= 0.1f && timerUltimate <= 0.3f)
			{
				Time.timeScale = 0.5f;
			}
			if (timerUltimate >= 0.31f || !ultimate)
			{
				Time.timeScale = 1f;
			}
			// After one second the ultimate ends, and the timer is parked past every threshold
			// above.
			if (timerUltimate >= 1f)
			{
				ultimate = false;
				timerUltimate = 2f;
			}
		}



		// Landing resets the jump count and jump force and spawns run dust at intervals.
		if(controller.isGrounded)
		{
			runEffectActive();
			verticalVelocity = 0;
			currentJump = 0;
			jumpForce = currentJumpforce;
		}

		if(controller.isGrounded && moveVector.y < 0)
		{
			animator.SetBool("run", true);
			animator.SetBool("jump", false);
			animator.SetBool("jumpFly", false);
			soundManager.PlaySound("RUN");
			soundManager.audioSource.volume = 0.8f;
			soundManager.audioSource.pitch = 1.1f;
		}
		// The first jump shows the jump pose. The second shows the fly pose and sets shotGiant,
		// which lets a touch on a giant's head kill it.
		if(moveVector.y > 0 && currentJump == 1)
		{
			shotGiant = false;
			animator.SetBool("run", false);
			animator.SetBool("jumpFly", false);
			animator.SetBool("jump", true);
		}

		if(moveVector.y > 0 && currentJump == 2)
		{
			shotGiant = true;
			animator.SetBool("run", false);
			animator.SetBool("jumpFly", true);
			animator.SetBool("jump", false);
		}

		// On a landing with two or more presses, both dust effects spawn. The currentJump == 0
		// branch below then resets jumpEffectTime in the same frame, so each landing spawns dust
		// only once.
		if(controller.isGrounded && moveVector.y < 0 && jumpEffectTime >= 2)
		{
			jumpDust();
		}
		if (controller.isGrounded && moveVector.y < 0 && jumpEffectTime >= 1)
		{
			litleJumpDust();
		}

		if (currentJump == 0)
		{
			
			jumpEffectTime = 0;
			gravityScale = 2;

		}
		if(currentJump >= 1)
		{
			// While airborne the timer stays at 0.1, so on the first grounded frame
			// runEffectActive adds deltaTime, passes its > 0.1 check and spawns dust at once.
			runEffTime = 0.1f;
		}



		//Shield Animation
		if (shieldExpired)
		{
			shieldAnim.SetBool("Play", false);
			shieldAnim.SetBool("Stop", false);
			shieldAnim.SetBool("Expired", true);
		}

		//Wings Animation
		if(wingsAnimExpired)
        {
			wingsAnim.SetBool("Play", true);
			wingsAnim.SetBool("Stop", false);

		}
		else
        {
			wingsAnim.SetBool("Play", false);
			wingsAnim.SetBool("Stop", true);
		}

		//Shield Active 
		if (shieldActive)
        {
			// Shield: the fill is timeShield / 5. At 2 s or less the expiring animation plays, at
			// 3 s or more the normal one, and between 2 and 3 s the animation is left as it was.
			// Expiry hides the shield and destroys the front notification, so a notification must
			// be listed while the shield is active.
			transform.GetChild(0).gameObject.SetActive(true);
            timeShield -= Time.deltaTime;

			GameObject notifShield = listShieldlNotif[0].gameObject;
			notifShield.transform.GetChild(5).transform.gameObject.GetComponent<Image>().fillAmount = timeShield / 5;
			if (timeShield <= 2)
            {
				shieldAnim.SetBool("Play", false);
				shieldAnim.SetBool("Stop", false);
				shieldAnim.SetBool("Expired", true);
            }
			if(timeShield >= 3)
            {
				shieldAnim.SetBool("Play", true);
				shieldAnim.SetBool("Stop", false);
				shieldAnim.SetBool("Expired", false);
			}
            if (timeShield <= 0)
            {
                transform.GetChild(0).gameObject.SetActive(false);
                timeShield = 0;


				Destroy(notifShield);
				shieldActive = false;
               
            }
        }

		// Super speed counts down like the shield. At zero, speed returns to base and the camera
		// zooms back in at levels up to 4.
		if(SSActive)
        {
			transform.GetChild(4).gameObject.SetActive(true);
			superSpeedTimer -= Time.deltaTime;

			GameObject notifBoot = listBootlNotif[0].gameObject;
			notifBoot.transform.GetChild(5).transform.gameObject.GetComponent<Image>().fillAmount = superSpeedTimer / 5;

			if (superSpeedTimer <= 0)
			{
				speed = currentSpeed;

				superSpeedTimer = 0;

				transform.GetChild(4).gameObject.SetActive(false);
				if (gmScript.dificultLevel <= 4)
				{
					mainCameraFollow.zoomIn = true;
				}


				Destroy(notifBoot);
                SSActive = false;

			}
		} 

		if(FlySkillItem)
        {
			itemFlyTimer -= Time.deltaTime;
			GameObject notifWings = listWingslNotif[0].gameObject;
			notifWings.transform.GetChild(5).transform.gameObject.GetComponent<Image>().fillAmount = itemFlyTimer / 5;

			// While the wing item lasts, the remaining flights equal the jump cap. A cloud attack
			// zeroes the item timer and swaps the icon instead of letting the timer expire.
			countFly = max_jump;
			if (attackFly)
            {
				itemFlyTimer = 0;
				notifWings.transform.GetChild(4).transform.GetChild(0).gameObject.SetActive(false);
				notifWings.transform.GetChild(4).transform.GetChild(1).gameObject.SetActive(true);
			}
            else
            {
				if (itemFlyTimer <= 0)
				{
					speed = currentSpeed;

					Destroy(notifWings);
					itemFlyTimer = 0;

					if (gmScript.dificultLevel <= 4)
					{
						mainCameraFollow.zoomIn = true;
					}

					FlySkillItem = false;
				}
			}
		}

		if (attackFly)
		{
			// Cloud attack: counts down, shows the cloud count as, for example, "3x", and swaps
			// the spell icon. It uses displaySpell as set by the level 10+ branch in an earlier
			// frame.
			getFlyTimer -= Time.deltaTime;
			wingsAnimExpired = false;

			displaySpell.transform.GetChild(4).transform.GetChild(0).gameObject.SetActive(false);
			displaySpell.transform.GetChild(4).transform.GetChild(1).gameObject.SetActive(true);


			GameObject notifCloud = listCloudlNotif[0].gameObject;
			notifCloud.transform.GetChild(5).transform.gameObject.GetComponent<Image>().fillAmount = getFlyTimer / 5;
			notifCloud.transform.GetChild(3).transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>().text = countCloud.ToString() + "x";

			if (moveVector.y > 0)
			{
				FlySkill = false;
			}

			// When the attack ends, speed returns to base, the cloud count clears and the
			// remaining flights are added back onto the jump cap.
			if (getFlyTimer <= 0)
			{
				speed = currentSpeed;
				Destroy(notifCloud);
				countCloud = 0;
				getFlyTimer = 0;


				max_jump += countFly;
				attackFly = false;


			}
		}
	   // From level 31 the wings stay hidden, and each frame destroys one tagged enemy with a dust
	   // burst.
	   if(gmScript.dificultLevel >= 31)
		{
			wingsAnim.SetBool("Play", false);
			wingsAnim.SetBool("Stop", true);

			GameObject enemy = GameObject.FindGameObjectWithTag("Enemy");
			if (enemy != null)
			{
				Instantiate(jumpEffect, enemy.transform.position, Quaternion.identity);
				Destroy(enemy);
			}
		}



		//////////////////////////////////////////////////////////////////////////////////////////////
		/// Level dificult up  Range1
		//////////////////////////////////////////////////////////////////////////////////////////////

		if (gmScript.dificultLevel <= 9)
        {
			if (!FlySkillItem)
			{
				wingsAnimExpired = false;
				// At low levels the jump force is chosen for the next press. On the ground (count
				// 0) it is 11, so the first jump uses 11; after it (count 1) it is 13, so the
				// second jump uses 13.
				if (transform.position.y > 5 && currentJump == 2)
				{
					gravityScale = 4;
				}

				if (currentJump == 1)
				{
					jumpForce = 13;
				}
				else
				{
					jumpForce = 11;
				}
			}
			else
			{
				wingsAnimExpired = true;
			}
		}
        else
        {
			//////////////////////////////////////////////////////////////////////////////////////////////
			/// Level dificult up  Range2
			//////////////////////////////////////////////////////////////////////////////////////////////

			displaySpell = haveSpell[0].gameObject;

			if (gmScript.dificultLevel >= 10 && gmScript.dificultLevel <= 19)
			{
				displaySpell.transform.GetChild(4).transform.GetChild(0).transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>().text = countFlyText;
			}
			if (gmScript.dificultLevel >= 20)
			{
				displaySpell.transform.GetChild(4).transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(false);
			}

			if (!attackFly)
			{
				// Wings show from the second jump on unless a cloud attack is running.
				if (currentJump >= 2)
				{
					wingsAnimExpired = true;
				}
				else
				{
					wingsAnimExpired = false;
				}


				if (gmScript.dificultLevel >= 10 || gmScript.dificultLevel <= 19)
				{
					// Once every jump is used, flights refill and the icon swaps. Otherwise the
					// count text is rebuilt here, and the line above shows it one frame later.
					if(currentJump == max_jump)
                    {
						countFly = canFly;
						displaySpell.transform.GetChild(4).transform.GetChild(0).gameObject.SetActive(false);
						displaySpell.transform.GetChild(4).transform.GetChild(1).gameObject.SetActive(true);

					}
                    else
                    {
						countFlyText = countFly.ToString() + "x";
						displaySpell.transform.GetChild(4).transform.GetChild(0).gameObject.SetActive(true);
						displaySpell.transform.GetChild(4).transform.GetChild(1).gameObject.SetActive(false);

						if (controller.isGrounded)
						{
							countFly = canFly;
						}

					}
				}


			}


		}

		// The point text animation runs for 0.2 s after an enemy touch, then stops and rearms.
		if (animTextPlay)
		{
			animPoint.SetBool("Play", true);
			animPoint.SetBool("Stop", false);
			timeTextAnim += Time.deltaTime;
			if (timeTextAnim >= 0.2f)
			{
				animPoint.SetBool("Play", false);
				animPoint.SetBool("Stop", true);
				timeTextAnim = 0;
				animTextPlay = false;
			}

		}

	} //End Update

	/// <summary>
	/// Adds the fly bonus to the base speed, for example 13 + 3 = 16. It is ignored during a cloud
	/// attack.
	/// </summary>
	public void flySpeedActive()
    
    {
		if (!attackFly)
        {
			speed = currentSpeed + flySpeed;

        }

	}

	public void SuperSpeedActive()
    {
		if (!attackFly)
		{
			speed = currentSpeed + superSpeed;

		}
	}

	/// <summary>
	/// Adds decreaseSpeed to the base speed, so a negative value slows the player. Unlike the other
	/// boosts, it applies even during a cloud attack.
	/// </summary>
	public void decreaseSpeedActive()
    {
		speed = currentSpeed + decreaseSpeed;
	}

	/// <summary>
	/// Sets the speed by difficulty: levels 1–2 give 8, 3–4 give 9, 5–6 give 10, 7–8 give 11, 9–10
	/// give 12, and 11 or higher give 13. It is skipped while any boost runs so it cannot overwrite
	/// the boosted speed, and levels below 1 leave the speed unchanged.
	/// </summary>
	public void speedUp()
    {
		if (!SSActive && !FlySkillItem && !attackFly)
        {
			if (gmScript.dificultLevel == 1 || gmScript.dificultLevel == 2)
			{
				speed = 8f;
				currentSpeed = speed;
			}
			if (gmScript.dificultLevel == 3 || gmScript.dificultLevel == 4)
			{
				speed = 9f;
				currentSpeed = speed;
			}
			if (gmScript.dificultLevel == 5 || gmScript.dificultLevel == 6)
			{
				speed = 10f;
				currentSpeed = speed;
			}
			if (gmScript.dificultLevel == 7 || gmScript.dificultLevel == 8)
			{
				speed = 11f;
				currentSpeed = speed;
			}
			if (gmScript.dificultLevel == 9 || gmScript.dificultLevel == 10)
			{
				speed = 12f;
				currentSpeed = speed;
			}
			if (gmScript.dificultLevel >= 11)
			{
				speed = 13;
				currentSpeed = speed;
			}
		}


	}

	/// <summary>
	/// Spawns run dust more than 0.1 s apart. With super speed active it uses the super effect,
	/// placed 0.5 further ahead. Each effect is moved to 0.4 below the player right after it
	/// spawns.
	/// </summary>
	void runEffectActive()
    {
			runEffTime += Time.deltaTime;
        if (!SSActive)
        {
            
            if (runEffTime > 0.1f)
            {
                GameObject eft = Instantiate(runEffect, transform.position + runEffPos, Quaternion.identity);
                eft.transform.position = new Vector3(transform.position.x, transform.position.y - 0.4f, transform.position.z);
                runEffTime = 0;
            }
        }
        else
        {
            if(runEffTime > 0.1f)
            {
                GameObject superEft = Instantiate(superRunEffect, transform.position + runEffPos, Quaternion.identity);
                superEft.transform.position = new Vector3(transform.position.x, transform.position.y - 0.4f, transform.position.z + 0.5f);
                runEffTime = 0;

            }
        }
    }

	public void Jump()
	{
		// Levels up to 9, from 31, or during a cloud attack allow two jumps per landing. Levels
		// 10–19 allow up to the jump cap, using minJumpForce once the count reaches 2 and spending
		// a flight on each jump from the third unless the wing item is active. Levels 20–30, or
		// any level with the wing item, allow jumps at any time, with the count clamped to 2.
		if (gmScript.dificultLevel <= 9 || gmScript.dificultLevel >= 31 || attackFly)
		{
			
			max_jump = 2;

			jumpEffectTime++;
			if (onGround || max_jump > currentJump)
			{
				currentJump++;
				moveVector.y = jumpForce;

				onGround = false;
			}

		}

		if (gmScript.dificultLevel >= 10 && gmScript.dificultLevel <= 19)
		{
			if (!attackFly)
			{
				FlySkill = true;
				if (FlySkill)
				{
					jumpEffectTime++;
					if (onGround || max_jump > currentJump)
					{
						currentJump++;
						moveVector.y = jumpForce;

						onGround = false;
					}
					if (currentJump >= 2)
					{
						jumpForce = minJumpForce;
					}
					if (currentJump >= 3 && !FlySkillItem)
					{
						countFly--;
					}
				}
			}
		}

		if (gmScript.dificultLevel >= 20 && gmScript.dificultLevel <= 30 || FlySkillItem)
		{
			if (!attackFly)
			{
				FlySkill = true;
				if (FlySkill)
				{
					moveVector.y = jumpForce;
					currentJump++;
					jumpEffectTime++;

					if (currentJump >= 2)
					{
						jumpForce = minJumpForce;
						currentJump = 2;
						jumpEffectTime = 2;


					}
				}
			}

		}




			// The jump sound plays while there have been fewer than three presses. Below two
			// presses the pitch is lowered again after PlaySound has been called.
			if (jumpEffectTime < 3)
			{
				soundManager.audioSource.pitch = Random.Range(0.9f, 1f);
				soundManager.PlaySound("JUMP");
			}
			if (jumpEffectTime < 2)
			{
				soundManager.audioSource.pitch = Random.Range(0.7f, 0.8f);

			}

		}

	

	public void SetSpeed(float modifier)
	{
	}

	/// <summary>
	/// The dust is parented to the player so it travels along, placed at height -1.8 and one unit
	/// ahead.
	/// </summary>
	public void litleJumpDust()
	{
		GameObject eft = Instantiate(litleJumpEffect, transform.position, Quaternion.identity);
		eft.transform.parent = transform;
		eft.transform.position = new Vector3(transform.position.x, -1.8f, transform.position.z + 1);
	}

	public void jumpDust()
	{
		GameObject effj = Instantiate(jumpEffect, transform.position, Quaternion.identity);
		effj.transform.parent = transform;
		effj.transform.position = new Vector3(transform.position.x, -1.8f, transform.position.z + 1);
	}

	/// <summary>
	/// Plays the thunder sound for 2.8 s and flashes a light 14 units above the player for 0.1 s.
	/// </summary>
	public void zeusUltimateEffect()
	{
		GameObject sound = Instantiate(soundThunder, transform.position, Quaternion.identity);
		Vector3 position = new Vector3(0, 14, 0);
		GameObject light = Instantiate(lightUltimate, transform.position + position, Quaternion.identity);
		Destroy(light, 0.1f);
		Destroy(sound, 2.8f);

	}
	public void zeusUltimate()
	{
		// Starting clears the timer, so the 0.1, 0.2 and 1 s thresholds in Update count from this
		// press.
		if(coolDownUltimate >= 1)
		{
			ultimate = true;
			timerUltimate = 0;
			zeusUltimateEffect();
		}
		else
		{
			Jump();
		}

	}


	/// <summary>
	/// Each tag is checked on its own. A head hit kills a giant only in the second-jump pose, a
	/// giant's body or a crystal trap kills the player, an enemy touch plays the point text, and
	/// the end wall starts the ending.
	/// </summary>
	public void OnTriggerEnter(Collider other)
	{
        if (other.gameObject.tag == "HitHeadGiant" && shotGiant == true)
		{
			
			giantEnemyScript = other.transform.parent.GetComponent<EnemyGiant>();
			giantEnemyScript.die = true;
			shotGiant = false;
			
		}
        if (other.gameObject.tag == "HitBodyGiant")
        {
			died = true;

		}
        if(other.gameObject.tag == "TRAP_CRYSTAL")
        {
			died = true;
        }
        if (other.gameObject.tag == "Enemy")
        {
			animTextPlay = true;
        }
		if(other.gameObject.tag == "WALL_END")
        {
			endGamePlayer = true;
        }
	}

	
}
