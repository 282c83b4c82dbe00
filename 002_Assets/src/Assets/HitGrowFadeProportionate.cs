/*
 * A grow-and-fade hit effect whose axes each grow at growSpeed times their proportionalScale
 * component. It can snap down onto the ground at start and track the player's horizontal position.
 * Start caches the object named Player, which must exist, then sets the starting scale and alpha
 * and optionally calls MoveToGround. Update runs the timer, target follow, scaling, fading, expiry
 * check and player follow in that order.
 */
using UnityEngine;
[System.Serializable]
public partial class HitGrowFadeProportionate : MonoBehaviour
{
	private Transform theObject;
	private Renderer theRenderer;
	private bool growing = true;
	private Transform thisPos;
	/// <summary>
	/// Per-axis growth multiplier: (1, 2, 0) with growSpeed 0.1 adds 0.1 to x and 0.2 to y each
	/// second and leaves z fixed. At zero on every axis the scale stays at growStartScale.
	/// </summary>
	public Vector3 proportionalScale;
	public bool physicsMoveToGround;
	public LayerMask physicsMask;
	public Transform target;
	public float targetOffsetX;
	public float targetOffsetY;
	public float targetOffsetZ;
	private Transform thePlayer;
	public bool followPlayer;
	public float timeLeft = 1.0f;
	public bool destroyWhenTimeRunsOut = true;
	public bool waitForOpacityToHitZero = true;
	public float minScale = 1.0f;
	public float maxScale = 1.5f;
	public float growStartScale = 1.0f;
	public float growSpeed = 0.1f;
	public bool invertGrow;
	public float opacitySpeed = 0.05f;
	public bool invertOpacity;
	
	public virtual void Start ()
	{
		theObject = transform;
		theRenderer = renderer;
		thisPos = gameObject.transform;
		thePlayer = (Transform)GameObject.Find ("Player").GetComponent(typeof(Transform));
		if (invertOpacity)
		{
			Color startColor = theRenderer.material.color;
			startColor.a = 0;
			theRenderer.material.color = startColor;
		}
		
		Vector3 scaleX = theObject.localScale;
		scaleX.x = growStartScale;
		theObject.localScale = scaleX;
		Vector3 scaleY = theObject.localScale;
		scaleY.y = growStartScale;
		theObject.localScale = scaleY;
		Vector3 scaleZ = theObject.localScale;
		scaleZ.z = growStartScale;
		theObject.localScale = scaleZ;
		
		if (physicsMoveToGround) {MoveToGround ();}
	}
	
	public virtual void Update ()
	{
		// Held at zero once reached, so the expiry check keeps passing on later frames.
		if (!(timeLeft <= 0)) {timeLeft -= Time.deltaTime;} else {timeLeft = 0;}
		
		if (target!=null)
		{
			thisPos.position = target.position;
			Vector3 posX = thisPos.position;
			posX.x = thisPos.position.x + targetOffsetX;
			thisPos.position = posX;
			Vector3 posY = thisPos.position;
			posY.y = thisPos.position.y + targetOffsetY;
			thisPos.position = posY;
			Vector3 posZ = thisPos.position;
			posZ.z = thisPos.position.z + targetOffsetZ;
			thisPos.position = posZ;
		}
		
		if (!invertGrow)
		{
			Vector3 growX = theObject.localScale;
			growX.x = theObject.localScale.x + (growSpeed * Time.deltaTime * proportionalScale.x);
			theObject.localScale = growX;
			Vector3 growY = theObject.localScale;
			growY.y = theObject.localScale.y + (growSpeed * Time.deltaTime * proportionalScale.y);
			theObject.localScale = growY;
			Vector3 growZ = theObject.localScale;
			growZ.z = theObject.localScale.z + (growSpeed * Time.deltaTime * proportionalScale.z);
			theObject.localScale = growZ;
		}
		else
		{
			Vector3 shrinkX = theObject.localScale;
			shrinkX.x = theObject.localScale.x - (growSpeed * Time.deltaTime * proportionalScale.x);
			theObject.localScale = shrinkX;
			Vector3 shrinkY = theObject.localScale;
			shrinkY.y = theObject.localScale.y - (growSpeed * Time.deltaTime * proportionalScale.y);
			theObject.localScale = shrinkY;
			Vector3 shrinkZ = theObject.localScale;
			shrinkZ.z = theObject.localScale.z - (growSpeed * Time.deltaTime * proportionalScale.z);
			theObject.localScale = shrinkZ;
		}
		
		if (!invertOpacity)
		{
			Color fadeColor = theRenderer.material.color;
			fadeColor.a = theRenderer.material.color.a - (opacitySpeed * Time.deltaTime);
			theRenderer.material.color = fadeColor;
		}
		else
		{
			Color fadeColor = theRenderer.material.color;
			fadeColor.a = theRenderer.material.color.a + (opacitySpeed * Time.deltaTime);
			theRenderer.material.color = fadeColor;
		}
		
		if (!(timeLeft > 0) && destroyWhenTimeRunsOut)
		{
			// Removal waits for alpha to reach 0, or 1 when fading in; at opacitySpeed 0.05 that
			// takes 20 seconds from a full alpha.
			if (waitForOpacityToHitZero) {if (!(theRenderer.material.color.a > 0) || (invertOpacity && !(theRenderer.material.color.a < 1)))
			{
				// The material instance is not freed with the GameObject, so it is destroyed here.
				// Destroy takes effect after this frame, so the player follow below still runs.
				Object.Destroy (theRenderer.material);
				Object.Destroy (gameObject);
			}}
			if (!waitForOpacityToHitZero)
			{
				Object.Destroy (theRenderer.material);
				Object.Destroy (gameObject);
			}
		}
		
		// Runs after the target follow, so it overrides the target's x and z while keeping the
		// current height.
		if (followPlayer)
		{
			Vector3 followX = transform.position;
			followX.x = thePlayer.position.x;
			transform.position = followX;
			Vector3 followZ = transform.position;
			followZ.z = thePlayer.position.z;
			transform.position = followZ;
		}
	}
	
	/// <summary>
	/// Casts a ray down against physicsMask and, on a hit, lowers the object by the hit distance
	/// minus 0.045. An upright object ends 0.045 units above the surface; with no hit it stays put.
	/// </summary>
	public virtual void MoveToGround ()
	{
		RaycastHit hit = new RaycastHit();
		if (Physics.Raycast (transform.position, transform.TransformDirection (-Vector3.up), out hit,float.PositiveInfinity,physicsMask)) 
		{
			Vector3 destination = transform.position + (-Vector3.up * (hit.distance - 0.045f));
			transform.position = destination;
		}
	}
}
