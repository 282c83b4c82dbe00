/*
 * Runs the player's on-screen touch controls. A floating joystick GUITexture is placed under any
 * new touch in the left third of the screen, a drag in the middle third aims and throws a kunai,
 * and four buttons (jump, attack, kunai, special) are hit-tested by touch or read from desktop
 * input buttons. Update places the joystick, tracks the kunai aim and fades the joystick, aim
 * markers and VectorLine. LateUpdate then syncs button textures with the player's state, moves the
 * joystick knob inside its boundary, turns it into position, and runs the button tests. All attack
 * rules are enforced by reading and writing the PlayerController's flags and focus stat.
 * SetupJoystickConstraints must run after the joystick's pixelInset is placed, because the rest
 * rect, centre and boundary all come from it.
 */
using System;
using UnityEngine;

//The joystick's room to move, in screen pixels
[Serializable]
public class Boundary
{
	/// <summary>
	/// Limits for the joystick pixelInset's lower-left corner, not its centre.
	/// SetupJoystickConstraints fills them, and LateUpdate clamps the knob to them.
	/// </summary>
	public Vector2 min = Vector2.zero;
	public Vector2 max = Vector2.zero;
}

/// <summary>
/// A GUITexture is required because the joystick itself is the attached GUITexture, fetched in
/// Start as gui.
/// </summary>
[RequireComponent(typeof(GUITexture))]
[Serializable]
public class Controls : MonoBehaviour
{
	/// <summary>
	/// Request flag set from elsewhere. Because it is static, the first Controls instance to reach
	/// LateUpdate clears it and resets only its own joystick.
	/// </summary>
	[NonSerialized]
	public static bool reset;

	[NonSerialized]
	private static Controls[] joysticks;

	[NonSerialized]
	private static bool enumeratedJoysticks;

	[NonSerialized]
	private static float tapTimeDelta = 0.3f;

	/// <summary>
	/// Joystick output read by other code. Each axis lies in -1..1 and is forced to 0 inside
	/// deadZone.
	/// </summary>
	public Vector2 position = new Vector2 (0u, 0u);

	/// <summary>
	/// Per-axis threshold on the absolute value of position. Smaller values are zeroed in
	/// LateUpdate.
	/// </summary>
	public Vector2 deadZone = Vector2.zero;

	public int tapCount;

	private Camera theCamera;

	private NinjaSpeech ninjaSpeech;

	/// <summary>
	/// Finger that owns the joystick, or -1 for none. Reset clears it; SoftReset keeps it.
	/// </summary>
	private int lastFingerId = -1;

	private float tapTimeWindow;

	private GUITexture gui;

	/// <summary>
	/// Rest rect of the joystick, captured by SetupJoystickConstraints and restored by Reset and
	/// SoftReset.
	/// </summary>
	public Rect defaultRect;

	/// <summary>
	/// Half the joystick's size. It is used to centre the rect under a finger and to scale the knob
	/// offset to -1..1.
	/// </summary>
	private Boundary guiBoundary = new Boundary();

	private Vector2 guiTouchOffset;

	private Vector2 guiCenter;

	private int count;

	private Transform cameraTransform;

	private CharacterController character;

	/// <summary>
	/// While true, LateUpdate soft-resets the joystick every frame and holds tempMoveIgnoreCounter
	/// at 0.1. Joystick input resumes 0.1 s after this is cleared.
	/// </summary>
	public bool tempMoveIgnore;

	private float tempMoveIgnoreCounter;

	private PlayerController thePlayerController;

	private CameraRelativeControl theRelativeControls;

	private bool isJumping;

	public bool joystickIsMoving;

	/// <summary>
	/// Alpha at which the joystick's fade-in stops.
	/// </summary>
	public float maxOpacity = 0.4f;

	public LayerMask kunaiLayerMask;

	/// <summary>
	/// Finger currently aiming a kunai, or -1 when no aim is in progress.
	/// </summary>
	public int kunaiID = -1;

	/// <summary>
	/// Screen point where the aim began. A zero x means no aim is in progress; both Update tests
	/// and the marker display rely on this.
	/// </summary>
	public Vector2 kunaiStart;

	public Vector2 kunaiEnd;

	/// <summary>
	/// Offset from kunaiStart to kunaiEnd divided by the aim range, so each axis lies in -1..1.
	/// </summary>
	public Vector2 kunaiReady;

	/// <summary>
	/// Set to 1 s after a drag throw and counted down in Update. While it is positive, LateUpdate
	/// skips TouchButtonTest.
	/// </summary>
	public float kunaiCooldown;

	public GUITexture kunaiStartUI;

	public GUITexture kunaiEndUI;

	public bool kunaiBlock;

	/// <summary>
	/// Maximum aim offset in pixels on each axis, doubled on screens wider than 480 pixels.
	/// </summary>
	public float kunaiAccuracy = 400u;

	private VectorLine vl;

	private Vector2[] origPoints;

	public GUITexture jumpButton;

	public Texture jumpNormalTexture;

	public Texture jumpRolloverTexture;

	public bool startJump;

	public GUITexture attackButton;

	public Texture attackNormalTexture;

	public Texture attackRolloverTexture;

	/// <summary>
	/// Counted in LateUpdate frames, not seconds, so the attack rollover texture stays up for 15
	/// frames.
	/// </summary>
	private int attackRolloverCooldown;

	private int attackRolloverCooldownDelay = 15;

	public bool isAttacking;

	public bool isMoveAttacking;

	public bool isJumpAttacking;

	public GUITexture kunaiButton;

	public Texture kunaiNormalTexture;

	public Texture kunaiRolloverTexture;

	private Kunai playerKunai;

	/// <summary>
	/// Counted in seconds. When it runs out, LateUpdate restores the kunai texture and clears the
	/// kunai-throwing state.
	/// </summary>
	private float kunaiRolloverCooldown;

	private float kunaiRolloverCooldownDelay = 0.8f;

	public bool isKunaiAttacking;

	public GUITexture specialButton;

	public Texture specialNormalTexture;

	public Texture specialRolloverTexture;

	private int specialRolloverCooldown;

	public bool isSpecialAttacking;

	/// <summary>
	/// Touch being handled by LateUpdate's loop. TouchButtonTest reads this field, so it must be
	/// assigned before that call.
	/// </summary>
	private Touch touch;

	private Vector2 guiTouchPos;

	/// <summary>
	/// Starting a kunai throw needs focus strictly above this cost. LateUpdate shows the button
	/// brighter once focus is at or above it.
	/// </summary>
	public float focusCostKunai = 10f;

	public float focusCostSpecial = 75f;

	private bool taplock;

	private float taplockCount = 1f;

	public int iPadMoveX;

	public int iPadMoveY;

	/// <summary>
	/// When true, LateUpdate does nothing at all, including the button tests.
	/// </summary>
	public bool tempIgnore;

	/// <summary>
	/// Looks up the player, camera and speech objects by name, so the scene must contain objects
	/// named "Player", "Camera" and "Ninja Speech" with these components. Desktop builds swap every
	/// button texture for the same blank texture.
	/// </summary>
	public virtual void Start()
	{
		if (ImmunityEngine.buildForDesktops)
		{
			attackNormalTexture = (Texture)Resources.Load("UI/DesktopUI/DesktopBlank");
			attackRolloverTexture = (Texture)Resources.Load("UI/DesktopUI/DesktopBlank");
			jumpNormalTexture = (Texture)Resources.Load("UI/DesktopUI/DesktopBlank");
			jumpRolloverTexture = (Texture)Resources.Load("UI/DesktopUI/DesktopBlank");
			kunaiNormalTexture = (Texture)Resources.Load("UI/DesktopUI/DesktopBlank");
			kunaiRolloverTexture = (Texture)Resources.Load("UI/DesktopUI/DesktopBlank");
			specialNormalTexture = (Texture)Resources.Load("UI/DesktopUI/DesktopBlank");
			specialRolloverTexture = (Texture)Resources.Load("UI/DesktopUI/DesktopBlank");
		}
		thePlayerController = (PlayerController)GameObject.Find("Player").GetComponent(typeof(PlayerController));
		theRelativeControls = (CameraRelativeControl)GameObject.Find("Player").GetComponent(typeof(CameraRelativeControl));
		character = (CharacterController)GameObject.Find("Player").GetComponent(typeof(CharacterController));
		theCamera = (Camera)GameObject.Find("Camera").GetComponent(typeof(Camera));
		ninjaSpeech = (NinjaSpeech)GameObject.Find("Ninja Speech").GetComponent(typeof(NinjaSpeech));
		thePlayerController.flags.attacking = false;
		thePlayerController.flags.moveAttacking = false;
		thePlayerController.flags.kunaiAttacking = false;
		playerKunai = (Kunai)GameObject.Find("Player").GetComponent(typeof(Kunai));
		cameraTransform = (Transform)GameObject.Find("Camera").GetComponent(typeof(Transform));
		vl = (VectorLine)GameObject.Find("Camera").GetComponent(typeof(VectorLine));
		// gui must be fetched before SetupJoystickConstraints, which reads its pixelInset and
		// takes the editor placement as the first rest position.
		gui = (GUITexture)GetComponent(typeof(GUITexture));
		tempIgnore = false;
		SetupJoystickConstraints();
	}

	public virtual void Disable()
	{
		// Deactivates the whole joystick object and clears the static enumeratedJoysticks flag.
		gameObject.active = false;
		enumeratedJoysticks = false;
	}

	/// <summary>
	/// Full reset: snaps back to the rest rect, releases the owning finger and zeroes the output.
	/// </summary>
	public virtual void Reset()
	{
		gui.pixelInset = defaultRect;
		lastFingerId = -1;
		position = new Vector2(0u, 0u);
	}

	/// <summary>
	/// Same as Reset but keeps lastFingerId, so the same finger can keep driving the joystick
	/// afterwards.
	/// </summary>
	public virtual void SoftReset()
	{
		gui.pixelInset = defaultRect;
		position = new Vector2(0u, 0u);
	}

	/// <summary>
	/// Resets only if the given finger is the one that owns the joystick, so other fingers leave it
	/// alone.
	/// </summary>
	public virtual void LatchedFinger(int fingerId)
	{
		if (lastFingerId == fingerId)
		{
			Reset();
		}
	}

	/// <summary>
	/// Handles new touches and kunai aiming. It then updates cooldowns and fades every frame, even
	/// while paused.
	/// </summary>
	public virtual void Update()
	{
		if (!ImmunityEngine.pauseGame)
		{
			// With no touches, any aim in progress is dropped, which also hides the aim markers
			// below.
			if (Input.touchCount <= 0)
			{
				joystickIsMoving = false;
				kunaiID = -1;
				kunaiStart.x = 0.0f;
				kunaiStart.y = 0.0f;
				kunaiEnd.x = 0.0f;
				kunaiEnd.y = 0.0f;
				kunaiReady.x = 0.0f;
				kunaiReady.y = 0.0f;
			}
			else
			{
				for (int i = 0; i < Input.touchCount; i++)
				{
					Touch touch = Input.GetTouch(i);
					if (touch.phase == TouchPhase.Began)
					{
						// Screen.width / 3 uses integer division: a width of 1024 gives 341. The
						// joystick only moves here while no aim is in progress.
						if (touch.position.x < (float)(Screen.width / 3))
						{
							if (kunaiStart.x == 0.0f)
							{
								// Centres the joystick under the touch. A touch at x 100 with a
								// 128-wide rect gives x = 36.
								float x = touch.position.x - (gui.pixelInset.width / 2.0f);
								Rect pixelInset = gui.pixelInset;
								pixelInset.x = x;
								gui.pixelInset = pixelInset;
								float y = touch.position.y - (gui.pixelInset.height / 2.0f);
								Rect pixelInset2 = gui.pixelInset;
								pixelInset2.y = y;
								gui.pixelInset = pixelInset2;
								// Makes the new spot the rest position and boundary, so Reset
								// later returns the joystick to where the finger landed.
								SetupJoystickConstraints();
								joystickIsMoving = true;
							}
						}
						// Middle band between width/3+1 and 2*width/3 (161..320 on a 480-wide
						// screen). The touch must miss the attack and special buttons, and the
						// player must be in none of the listed states.
						if (touch.position.x > (float)(Screen.width / 3 + 1) && touch.position.x < (float)(Screen.width / 3 * 2) && !attackButton.HitTest(touch.position) && !specialButton.HitTest(touch.position) && kunaiID == -1 && !kunaiBlock && playerKunai.kunaiDelay <= 0 && !thePlayerController.flags.kunaiAttacking && !thePlayerController.flags.jumping && !thePlayerController.flags.falling && !thePlayerController.flags.startedFalling && !thePlayerController.flags.attacking && !thePlayerController.flags.moveAttacking && !playerKunai.isThrowingKunai && !joystickIsMoving)
						{
							if (!(thePlayerController.playerStats.focus <= focusCostKunai))
							{
								// End starts equal to start, so the drag length begins at zero.
								kunaiID = touch.fingerId;
								kunaiStart.x = touch.position.x;
								kunaiStart.y = touch.position.y;
								kunaiEnd.x = touch.position.x;
								kunaiEnd.y = touch.position.y;
							}
							else
							{
								ninjaSpeech.NeedMoreFocus();
							}
						}
					}
					// Example: kunaiAccuracy 400 on a 960-wide screen gives aimRange 800. Start
					// (400,200) with the finger at (600,200) gives kunaiReady.x = 200/800 = 0.25.
					// The end point stays in a ±aimRange square around the start.
					if (touch.phase == TouchPhase.Moved && touch.fingerId == kunaiID)
					{
						float aimRange = kunaiAccuracy;
						if (Screen.width > 480)
						{
							aimRange = kunaiAccuracy * 2f;
						}
						kunaiEnd.x = Mathf.Clamp(touch.position.x, kunaiStart.x - aimRange, kunaiStart.x + aimRange);
						kunaiEnd.y = Mathf.Clamp(touch.position.y, kunaiStart.y - aimRange, kunaiStart.y + aimRange);
						kunaiReady.x = (kunaiEnd.x - kunaiStart.x) / aimRange;
						kunaiReady.y = (kunaiEnd.y - kunaiStart.y) / aimRange;
						if (Application.isEditor)
						{
							print("Start: " + kunaiStart + "      End: " + kunaiEnd + "      kunaiReady: " + kunaiReady.normalized);
						}
					}
					if (touch.phase == TouchPhase.Ended && touch.fingerId == kunaiID)
					{
						// The throw happens only if the drag is longer than 50 pixels. The state
						// checks are repeated because the player's state may have changed during
						// the drag.
						if (!(Vector2.Distance(kunaiStart, kunaiEnd) <= 50f) && !thePlayerController.flags.kunaiAttacking && !thePlayerController.flags.jumping && !thePlayerController.flags.falling && !thePlayerController.flags.startedFalling && !thePlayerController.flags.attacking && !thePlayerController.flags.moveAttacking && !playerKunai.isThrowingKunai && !(thePlayerController.playerStats.focus <= focusCostKunai) && !joystickIsMoving)
						{
							Ray ray = theCamera.ScreenPointToRay(kunaiEnd);
							RaycastHit hitInfo = default(RaycastHit);
							// Casts through the release point against kunaiLayerMask for up to
							// 10000 units. On a hit, the player faces the hit point.
							if (Physics.Raycast(ray, out hitInfo, 10000f, ((int)kunaiLayerMask)))
							{
								if (Application.isEditor)
								{
									Debug.DrawLine(ray.origin, hitInfo.point);
									print("we hit: " + hitInfo.point);
								}
								thePlayerController.transform.LookAt(hitInfo.point);
								Quaternion rotation = thePlayerController.transform.rotation;
								// Zeroes the quaternion's x and z components to remove the tilt
								// LookAt adds toward points above or below the player.
								rotation.x = 0;
								thePlayerController.transform.rotation = rotation;
								Quaternion rotation2 = thePlayerController.transform.rotation;
								rotation2.z = 0;
								thePlayerController.transform.rotation = rotation2;
							}
							else
							{
								// On a miss, the aim offset is turned into a camera-relative
								// direction: screen x maps to local x, screen y to local z. It is
								// flattened so the player turns only about the vertical axis.
								Vector3 throwDirection = cameraTransform.TransformDirection(new Vector3(kunaiReady.normalized.x, 0, kunaiReady.normalized.y));
								throwDirection.y = 0.0f;
								character.transform.forward = throwDirection;
							}
							// Same state change as pressing the kunai button, plus kunaiCooldown,
							// which stops the release finger from also triggering buttons.
							kunaiButton.texture = kunaiRolloverTexture;
							kunaiRolloverCooldown = kunaiRolloverCooldownDelay;
							isKunaiAttacking = true;
							thePlayerController.flags.kunaiAttacking = true;
							thePlayerController.flags.attacking = false;
							thePlayerController.flags.moveAttacking = false;
							thePlayerController.playerStats.focus = thePlayerController.playerStats.focus - focusCostKunai;
							kunaiCooldown = 1f;
						}
						// The aim is cleared whether or not a throw happened, so a drag of 50
						// pixels or less simply cancels.
						kunaiStart.x = 0.0f;
						kunaiStart.y = 0.0f;
						kunaiEnd.x = 0.0f;
						kunaiEnd.y = 0.0f;
						kunaiReady.x = 0.0f;
						kunaiReady.y = 0.0f;
						kunaiID = -1;
					}
				}
			}
		}
		else
		{
			joystickIsMoving = false;
			kunaiID = -1;
			kunaiStart.x = 0.0f;
			kunaiStart.y = 0.0f;
			kunaiEnd.x = 0.0f;
			kunaiEnd.y = 0.0f;
			kunaiReady.x = 0.0f;
			kunaiReady.y = 0.0f;
		}
		// The cooldown may go slightly negative; every check uses <= 0.
		if (kunaiCooldown > 0.0f)
		{
			kunaiCooldown -= Time.deltaTime;
		}
		if (joystickIsMoving)
		{
			// Fades in at 1 alpha per second, so a maxOpacity of 0.4 is reached in about 0.4 s.
			// Without joystick movement it fades back toward 0.
			if (!((double)gui.color.a >= ((double)maxOpacity)))
			{
				float a = gui.color.a + Time.deltaTime / 1f;
				Color color = gui.color;
				color.a = a;
				gui.color = color;
			}
		}
		else if (!(gui.color.a <= 0.0))
		{
			float a = gui.color.a - Time.deltaTime / 1f;
			Color color = gui.color;
			color.a = a;
			gui.color = color;
		}
		// While an aim is in progress, the start and end markers are centred on kunaiStart and
		// kunaiEnd and faded toward 0.25 alpha.
		if (!(kunaiStart.x <= 0.0))
		{
			float x = kunaiStart.x - (kunaiStartUI.pixelInset.width / 2.0f);
			Rect pixelInset = kunaiStartUI.pixelInset;
			pixelInset.x = x;
			kunaiStartUI.pixelInset = pixelInset;
			float y = kunaiStart.y - (kunaiStartUI.pixelInset.height / 2.0f);
			Rect pixelInset2 = kunaiStartUI.pixelInset;
			pixelInset2.y = y;
			kunaiStartUI.pixelInset = pixelInset2;
			float x2 = kunaiEnd.x - (kunaiEndUI.pixelInset.width / 2.0f);
			Rect pixelInset3 = kunaiEndUI.pixelInset;
			pixelInset3.x = x2;
			kunaiEndUI.pixelInset = pixelInset3;
			float y2 = kunaiEnd.y - (kunaiEndUI.pixelInset.height / 2.0f);
			Rect pixelInset4 = kunaiEndUI.pixelInset;
			pixelInset4.y = y2;
			kunaiEndUI.pixelInset = pixelInset4;
			if (!((double)kunaiStartUI.color.a >= 0.25))
			{
				float a = kunaiStartUI.color.a + Time.deltaTime;
				Color color = kunaiStartUI.color;
				color.a = a;
				kunaiStartUI.color = color;
			}
			if (!((double)kunaiEndUI.color.a >= 0.25))
			{
				float a = kunaiEndUI.color.a + Time.deltaTime;
				Color color = kunaiEndUI.color;
				color.a = a;
				kunaiEndUI.color = color;
			}
			if (!((double)vl.lineColor.a >= 0.25))
			{
				vl.lineColor.a = vl.lineColor.a + Time.deltaTime;
				vl.lineColor.r = 1.0f;
				vl.lineColor.g = 1.0f;
				vl.lineColor.b = 1.0f;
			}
			// VectorLine points are in normalized screen units: pixel centre divided by screen
			// size, so x 480 on a 960-wide screen is 0.5. The component must have exactly two
			// points.
			if (vl.linePoints.Length == 2)
			{
				vl.linePoints[0].x = (kunaiStartUI.pixelInset.x + kunaiStartUI.pixelInset.width / 2.0f) / Screen.width;
				vl.linePoints[0].y = (kunaiStartUI.pixelInset.y + kunaiStartUI.pixelInset.height / 2.0f) / Screen.height;
				vl.linePoints[1].x = (kunaiEndUI.pixelInset.x + kunaiEndUI.pixelInset.width / 2.0f) / Screen.width;
				vl.linePoints[1].y = (kunaiEndUI.pixelInset.y + kunaiEndUI.pixelInset.height / 2.0f) / Screen.height;
				vl.drawLines = true;
			}
			else
			{
				print("Vector Line not setup on this level! TO FIX: go to camera, Vector Line script and give the component 2 line Points!");
			}
		}
		else
		{
			if (!(kunaiStartUI.color.a <= 0.0))
			{
				float a = kunaiStartUI.color.a - Time.deltaTime;
				Color color = kunaiStartUI.color;
				color.a = a;
				kunaiStartUI.color = color;
			}
			if (!(kunaiEndUI.color.a <= 0.0))
			{
				float a = kunaiEndUI.color.a - Time.deltaTime;
				Color color = kunaiEndUI.color;
				color.a = a;
				kunaiEndUI.color = color;
			}
			// Line drawing is switched off only after its alpha has fully faded.
			if (!(vl.lineColor.a <= 0.0))
			{
				vl.lineColor.a = vl.lineColor.a - Time.deltaTime;
				vl.lineColor.r = 1.0f;
				vl.lineColor.g = 1.0f;
				vl.lineColor.b = 1.0f;
			}
			else
			{
				vl.drawLines = false;
			}
		}
	}

	/// <summary>
	/// Runs after Update's touch handling. flag is true, so comparisons against flag are plain
	/// truth tests.
	/// </summary>
	public virtual void LateUpdate()
	{
		bool flag = true;
		if (!ImmunityEngine.pauseGame && !tempIgnore)
		{
			if (reset)
			{
				reset = false;
				Reset();
			}
			// The counter is set to exactly 0 once it runs out, because later checks compare it
			// with == 0.0.
			if (!(tempMoveIgnoreCounter <= 0.0))
			{
				tempMoveIgnoreCounter -= Time.deltaTime;
			}
			else
			{
				tempMoveIgnoreCounter = 0.0f;
			}
			if (tempMoveIgnore)
			{
				tempMoveIgnoreCounter = 0.1f;
				SoftReset();
			}
			// Dead or dazed players get no button-state updates, joystick movement or button
			// tests.
			if (!thePlayerController.flags.isDead && !thePlayerController.dazed.isDazed)
			{
				isJumping = thePlayerController.flags.jumping;
				if (isJumping)
				{
					// Once the player is jumping, the startJump request set by the button tests is
					// cleared.
					jumpButton.texture = jumpRolloverTexture;
					startJump = false;
				}
				else
				{
					jumpButton.texture = jumpNormalTexture;
				}
				if (thePlayerController.playerStats.focus >= focusCostKunai)
				{
					Color color = kunaiButton.color;
					color.a = 0.35f;
					kunaiButton.color = color;
				}
				else
				{
					Color color = kunaiButton.color;
					color.a = 0.1f;
					kunaiButton.color = color;
				}
				if (thePlayerController.playerStats.focus >= focusCostSpecial)
				{
					Color color = specialButton.color;
					color.a = 0.35f;
					specialButton.color = color;
				}
				else
				{
					Color color = specialButton.color;
					color.a = 0.1f;
					specialButton.color = color;
				}
				if (taplockCount > 0.0f)
				{
					taplockCount -= Time.deltaTime;
				}
				if (tapCount >= 3 && !taplock && !(taplockCount > 0.0f))
				{
					taplock = true;
				}
				else
				{
					taplock = false;
				}
				// After 15 frames, the attack texture and local flags reset, but only once the
				// player has left both attack states.
				if (attackRolloverCooldown > 0)
				{
					attackRolloverCooldown--;
				}
				else if (!thePlayerController.flags.attacking && !thePlayerController.flags.moveAttacking)
				{
					attackButton.texture = attackNormalTexture;
					isAttacking = false;
					isMoveAttacking = false;
				}
				// On landing, the jump-attack state and the jump target are cleared, and the x and
				// z quaternion components are zeroed to level the player.
				if (!thePlayerController.flags.jumping)
				{
					isJumpAttacking = false;
					thePlayerController.flags.jumpAttacking = false;
					thePlayerController.flags.jumpAttackFlag = false;
					thePlayerController.references.jumpEnemy = null;
					Quaternion rotation = thePlayerController.transform.rotation;
					rotation.x = 0;
					thePlayerController.transform.rotation = rotation;
					Quaternion rotation2 = thePlayerController.transform.rotation;
					rotation2.z = 0;
					thePlayerController.transform.rotation = rotation2;
				}
				if (!(kunaiRolloverCooldown <= 0.0))
				{
					kunaiRolloverCooldown -= Time.deltaTime;
				}
				else
				{
					kunaiButton.texture = kunaiNormalTexture;
					isKunaiAttacking = false;
					// When the rollover time runs out, the Kunai component's isThrowingKunai is
					// also cleared; the throw gates check this.
					playerKunai.isThrowingKunai = false;
				}
				// The special button stays lit only while the special attack animation is the
				// current one.
				if (thePlayerController.animationNames.currentAnimation == thePlayerController.animationNames.animationAttackSpecial)
				{
					specialButton.texture = specialRolloverTexture;
				}
				else
				{
					specialButton.texture = specialNormalTexture;
					isSpecialAttacking = false;
				}
				count = Input.touchCount;
				// tapTimeWindow counts down while positive. Otherwise tapCount is cleared, which
				// lets the touch.tapCount comparison below pass.
				if (!(tapTimeWindow <= 0.0))
				{
					tapTimeWindow -= Time.deltaTime;
				}
				else
				{
					tapCount = 0;
				}
				// Reset when there are no touches, the player is falling, the player started
				// falling with startedFallingCounter above 1, or the started-falling animation's
				// normalizedTime has reached 5 (five plays of the clip).
				if (count == 0 || thePlayerController.flags.falling == flag || (thePlayerController.flags.startedFalling == flag && (double)thePlayerController.flags.startedFallingCounter > 1.0) || (thePlayerController.flags.falling == flag || thePlayerController.flags.startedFalling == flag && !(thePlayerController.references.animationTarget[thePlayerController.animationNames.animationStartedFalling].normalizedTime < 5.0)))
				{
					Reset();
				}
				else if (!tempMoveIgnore && tempMoveIgnoreCounter == 0.0 && !thePlayerController.flags.attacking)
				{
					for (int i = 0; i < count; i++)
					{
						touch = Input.GetTouch(i);
						guiTouchPos = touch.position - guiTouchOffset;
						// A finger that touches the joystick texture becomes its owner, and later
						// frames follow that finger even outside the texture.
						if (gui.HitTest(touch.position))
						{
							lastFingerId = touch.fingerId;
						}
						if (lastFingerId == touch.fingerId)
						{
							if (touch.tapCount > tapCount)
							{
								Rect pixelInset = gui.pixelInset;
								// guiTouchPos is the touch minus half the size, so the rect
								// centres under the finger and is then clamped to guiBoundary.
								pixelInset.x = Mathf.Clamp(guiTouchPos.x, guiBoundary.min.x, guiBoundary.max.x);
								gui.pixelInset = pixelInset;
								Rect pixelInset3 = gui.pixelInset;
								pixelInset3.y = Mathf.Clamp(guiTouchPos.y, guiBoundary.min.y, guiBoundary.max.y);
								gui.pixelInset = pixelInset3;
								tapCount = touch.tapCount;
							}
							// Lifting or cancelling the owning finger sends the joystick back to
							// its rest rect.
							if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
							{
								Reset();
							}
						}
						if (joystickIsMoving)
						{
							// This reduces to (inset - rest) / half-size, which is -1..1 after the
							// clamp. Example: rest x 200, half-width 50, inset x 225 gives 0.5.
							position.x = (gui.pixelInset.x + guiTouchOffset.x - guiCenter.x) / guiTouchOffset.x;
							position.y = (gui.pixelInset.y + guiTouchOffset.y - guiCenter.y) / guiTouchOffset.y;
						}
						float absoluteX = Mathf.Abs(position.x);
						float absoluteY = Mathf.Abs(position.y);
						if (!(absoluteX >= deadZone.x))
						{
							position.x = 0;
						}
						if (!(absoluteY >= deadZone.y))
						{
							position.y = 0;
						}
						// Runs once for every touch on screen, the joystick finger included, but
						// never while an aim is in progress or the kunai cooldown runs.
						if ((touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved) && kunaiID == -1 && kunaiCooldown <= 0.0)
						{
							TouchButtonTest();
						}
					}
				}
				if (ImmunityEngine.buildForDesktops || ImmunityEngine.useKeyboard)
				{
					DesktopButtonTest();
				}
			}
		}
	}

	/// <summary>
	/// Else-if chain, so only the first button hit by the current touch acts. Focus is checked
	/// against kunai and special costs and against 10 for a jump attack.
	/// </summary>
	public virtual void TouchButtonTest()
	{
		bool flag = true;
		// Sets only a request flag; LateUpdate clears it once the player is jumping. On desktop
		// builds the jump is read in DesktopButtonTest instead.
		if (jumpButton.gameObject.active && jumpButton.HitTest(touch.position) && !thePlayerController.flags.moveAttacking && !ImmunityEngine.buildForDesktops && !thePlayerController.flags.jumpAttacking && !thePlayerController.flags.specialAttacking)
		{
			startJump = true;
		}
		else if (attackButton.gameObject.active && attackButton.HitTest(touch.position) && tempMoveIgnoreCounter == 0.0 && !thePlayerController.flags.attacking)
		{
			attackButton.texture = attackRolloverTexture;
			attackRolloverCooldown = attackRolloverCooldownDelay;
			// Idle: a standing attack. Running below 10 focus: the move is stopped through a
			// coroutine and a standing attack follows. Running at 10 or more: a moving attack.
			// Jumping: a jump attack costing 10 focus.
			if (thePlayerController.flags.idle == flag && !thePlayerController.flags.attacking)
			{
				isAttacking = true;
				thePlayerController.flags.attacking = true;
				thePlayerController.flags.moveAttacking = false;
			}
			else if (thePlayerController.animationNames.currentAnimation == thePlayerController.animationNames.animationRun && thePlayerController.playerStats.focus < 10.0)
			{
				theRelativeControls.StartCoroutine(theRelativeControls.ForceMovementStop("Attack"));
				isAttacking = true;
			}
			else if (thePlayerController.animationNames.currentAnimation == thePlayerController.animationNames.animationRun && thePlayerController.playerStats.focus >= 10.0)
			{
				isMoveAttacking = true;
				thePlayerController.flags.moveAttacking = true;
				thePlayerController.flags.attacking = false;
			}
			else if (thePlayerController.animationNames.currentAnimation == thePlayerController.animationNames.animationJump && thePlayerController.flags.jumping && !thePlayerController.flags.jumpAttacking)
			{
				if (thePlayerController.playerStats.focus >= 10.0)
				{
					isJumpAttacking = true;
					thePlayerController.playerStats.focus = thePlayerController.playerStats.focus - 10;
					thePlayerController.flags.jumpAttacking = true;
					thePlayerController.flags.attacking = false;
				}
				else
				{
					ninjaSpeech.NeedMoreFocus();
				}
			}
		}
		else if (kunaiButton.gameObject.active && kunaiButton.HitTest(touch.position))
		{
			// Same gates as the drag throw, minus the drag length and joystick checks.
			if (playerKunai.kunaiDelay <= 0.0 && !thePlayerController.flags.kunaiAttacking && !thePlayerController.flags.jumping && !thePlayerController.flags.falling && !thePlayerController.flags.startedFalling && !thePlayerController.flags.attacking && !thePlayerController.flags.moveAttacking && !playerKunai.isThrowingKunai)
			{
				if (!(thePlayerController.playerStats.focus <= focusCostKunai))
				{
					kunaiButton.texture = kunaiRolloverTexture;
					kunaiRolloverCooldown = kunaiRolloverCooldownDelay;
					isKunaiAttacking = true;
					thePlayerController.flags.kunaiAttacking = true;
					thePlayerController.flags.attacking = false;
					thePlayerController.flags.moveAttacking = false;
					thePlayerController.playerStats.focus = thePlayerController.playerStats.focus - focusCostKunai;
				}
				else
				{
					ninjaSpeech.NeedMoreFocus();
				}
			}
		}
		else if (specialButton.gameObject.active && specialButton.HitTest(touch.position) && !thePlayerController.flags.kunaiAttacking && !thePlayerController.flags.jumping && !thePlayerController.flags.falling && !thePlayerController.flags.startedFalling && !thePlayerController.flags.attacking && !thePlayerController.flags.moveAttacking && !playerKunai.isThrowingKunai && !thePlayerController.flags.specialAttacking)
		{
			// Costs focusCostSpecial and needs focus strictly above it. It also clears kunai and
			// attack flags so that only the special attack is active.
			if (!(thePlayerController.playerStats.focus <= focusCostSpecial))
			{
				specialButton.texture = specialRolloverTexture;
				isSpecialAttacking = true;
				thePlayerController.flags.specialAttacking = true;
				thePlayerController.flags.kunaiAttacking = false;
				thePlayerController.flags.attacking = false;
				thePlayerController.flags.moveAttacking = false;
				thePlayerController.playerStats.focus = thePlayerController.playerStats.focus - focusCostSpecial;
			}
			else if (!thePlayerController.flags.specialAttacking)
			{
				ninjaSpeech.NeedMoreFocus();
			}
		}
	}

	/// <summary>
	/// Mirrors TouchButtonTest using the input buttons "Jump", "Fire1", "Fire2" and "Fire3", except
	/// that every attack branch also requires the player not to be jumping.
	/// </summary>
	public virtual void DesktopButtonTest()
	{
		bool flag = true;
		// GetButton is true on every frame the button is held. Repeated triggers are stopped only
		// by the state flags these branches set.
		if (jumpButton.gameObject.active && Input.GetButton("Jump") && !thePlayerController.flags.moveAttacking && !thePlayerController.flags.jumpAttacking && !thePlayerController.flags.specialAttacking)
		{
			startJump = true;
		}
		else if (attackButton.gameObject.active && Input.GetButton("Fire1") && tempMoveIgnoreCounter == 0.0 && !thePlayerController.flags.attacking)
		{
			attackButton.texture = attackRolloverTexture;
			attackRolloverCooldown = attackRolloverCooldownDelay;
			if (thePlayerController.flags.idle == flag && !thePlayerController.flags.attacking && !thePlayerController.flags.jumping)
			{
				isAttacking = true;
				thePlayerController.flags.attacking = true;
				thePlayerController.flags.moveAttacking = false;
			}
			else if (thePlayerController.animationNames.currentAnimation == thePlayerController.animationNames.animationRun && thePlayerController.playerStats.focus < 10.0 && !thePlayerController.flags.jumping)
			{
				theRelativeControls.StartCoroutine(theRelativeControls.ForceMovementStop("Attack"));
				isAttacking = true;
			}
			else if (thePlayerController.animationNames.currentAnimation == thePlayerController.animationNames.animationRun && thePlayerController.playerStats.focus >= 10.0 && !thePlayerController.flags.jumping)
			{
				isMoveAttacking = true;
				thePlayerController.flags.moveAttacking = true;
				thePlayerController.flags.attacking = false;
			}
			else if (thePlayerController.animationNames.currentAnimation == thePlayerController.animationNames.animationJump && thePlayerController.flags.jumping && !thePlayerController.flags.jumpAttacking)
			{
				if (thePlayerController.playerStats.focus >= 10.0)
				{
					isJumpAttacking = true;
					thePlayerController.playerStats.focus = thePlayerController.playerStats.focus - 10;
					thePlayerController.flags.jumpAttacking = true;
					thePlayerController.flags.attacking = false;
				}
				else
				{
					ninjaSpeech.NeedMoreFocus();
				}
			}
		}
		else if (kunaiButton.gameObject.active && Input.GetButton("Fire2"))
		{
			if (playerKunai.kunaiDelay <= 0.0 && !thePlayerController.flags.kunaiAttacking && !thePlayerController.flags.jumping && !thePlayerController.flags.falling && !thePlayerController.flags.startedFalling && !thePlayerController.flags.attacking && !thePlayerController.flags.moveAttacking && !playerKunai.isThrowingKunai)
			{
				if (!(thePlayerController.playerStats.focus <= focusCostKunai))
				{
					kunaiButton.texture = kunaiRolloverTexture;
					kunaiRolloverCooldown = kunaiRolloverCooldownDelay;
					isKunaiAttacking = true;
					thePlayerController.flags.kunaiAttacking = true;
					thePlayerController.flags.attacking = false;
					thePlayerController.flags.moveAttacking = false;
					thePlayerController.playerStats.focus = thePlayerController.playerStats.focus - focusCostKunai;
				}
				else
				{
					ninjaSpeech.NeedMoreFocus();
				}
			}
		}
		else if (specialButton.gameObject.active && Input.GetButton("Fire3") && !thePlayerController.flags.kunaiAttacking && !thePlayerController.flags.jumping && !thePlayerController.flags.falling && !thePlayerController.flags.startedFalling && !thePlayerController.flags.attacking && !thePlayerController.flags.moveAttacking && !playerKunai.isThrowingKunai && !thePlayerController.flags.specialAttacking)
		{
			if (!(thePlayerController.playerStats.focus <= focusCostSpecial))
			{
				specialButton.texture = specialRolloverTexture;
				isSpecialAttacking = true;
				thePlayerController.flags.specialAttacking = true;
				thePlayerController.flags.kunaiAttacking = false;
				thePlayerController.flags.attacking = false;
				thePlayerController.flags.moveAttacking = false;
				thePlayerController.playerStats.focus = thePlayerController.playerStats.focus - focusCostSpecial;
			}
			else if (!thePlayerController.flags.specialAttacking)
			{
				ninjaSpeech.NeedMoreFocus();
			}
		}
		// Runs after LateUpdate sets button alphas, so on desktop builds every button and the
		// joystick end each frame invisible.
		if (ImmunityEngine.buildForDesktops)
		{
			Color attackColor = attackButton.color;
			attackColor.a = 0f;
			attackButton.color = attackColor;
			Color jumpColor = jumpButton.color;
			jumpColor.a = 0f;
			jumpButton.color = jumpColor;
			Color kunaiColor = kunaiButton.color;
			kunaiColor.a = 0f;
			kunaiButton.color = kunaiColor;
			Color specialColor = specialButton.color;
			specialColor.a = 0f;
			specialButton.color = specialColor;
			Color joystickColor = gui.color;
			joystickColor.a = 0f;
			gui.color = joystickColor;
		}
	}

	/// <summary>
	/// Example: rect (100,50,128,128) gives a half-size of 64, centre (164,114), x limits 36..164
	/// and y limits -14..114. The knob can move half its size either way from rest.
	/// </summary>
	public virtual void SetupJoystickConstraints()
	{
		defaultRect = gui.pixelInset;
		guiTouchOffset.x = defaultRect.width * 0.5f;
		guiTouchOffset.y = defaultRect.height * 0.5f;
		guiCenter.x = defaultRect.x + guiTouchOffset.x;
		guiCenter.y = defaultRect.y + guiTouchOffset.y;
		guiBoundary.min.x = defaultRect.x - guiTouchOffset.x;
		guiBoundary.max.x = defaultRect.x + guiTouchOffset.x;
		guiBoundary.min.y = defaultRect.y - guiTouchOffset.y;
		guiBoundary.max.y = defaultRect.y + guiTouchOffset.y;
	}

	public virtual void Main()
	{
	}
}
