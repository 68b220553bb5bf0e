/*
 * Drives an enemy that uses a CharacterController and picks its behaviour from its distance to a
 * target, found by the "Player" tag if none is assigned. Each Update applies gravity, measures the
 * distance, then CanAttackTarget calls Engage or Disengage to set the mode and animation. The mode
 * then decides whether it walks forward or fires cannonballs. The mode field is static, so every
 * instance shares one value.
 */
using UnityEngine;

public class MetalDjinn : MonoBehaviour {
	private float gravity = 250.0f;
	public Transform target;
	/// <summary>
	/// Distance bands, traced through Engage: above 29 is idle, 16 to 29 is chase, 11 to 15 is
	/// attack, and 10 or less is stomp.
	/// </summary>
	private int range = 29;
	private int tempRange = 100;
	private int attackRange = 15;
	private int stompRange = 10;
	[System.NonSerialized]
	public static string mode = "idle";
	private Vector3 moveDirection = Vector3.zero;
	private float verticalSpeed;
	private float moveSpeed = 444;
	private float enemySpeed = 444;
	private Vector3 spawnPosition;
	private Quaternion spawnRotation;
	private CharacterController charController;
	public GameObject cannonballPrefab;
	public float nextFire;  
	public GameObject firePointOne;
	public GameObject firePointTwo;
	public bool firing = false;
	public AudioClip sfx_cannon_1;
	public AudioClip sfx_cannon_2;
	public AudioClip sfx_cannon_3;
	public AudioClip sfx_cannon_4;
	public AudioClip sfx_cannon_5;
	
	public void Start() {
		nextFire = Time.time;
		spawnPosition = transform.position;
		spawnRotation = transform.rotation;
		charController = GetComponent<CharacterController>();
		
		if (!target){ // if target is not set then target player
			target = GameObject.FindWithTag("Player").transform;
		}
	}
	
	public void Update() {
		ApplyGravity();
		
		// The cast truncates, so a distance of 29.9 becomes 29 and still counts as in range.
		tempRange = (int)Vector3.Distance(transform.position, target.position);
	
		Vector3 movement = moveDirection * moveSpeed + new Vector3 (0, verticalSpeed, 0);
		charController.Move(movement * Time.deltaTime);
	
		// CanAttackTarget is not a pure check: it also sets the mode and animation through Engage
		// or Disengage before the mode is read below.
		if(target && CanAttackTarget()) 
		{
			Quaternion targetRotation = Quaternion.LookRotation(target.position - transform.position,Vector3.up);
			transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime);
			// Zeroing the x and z parts of the rotation keeps only the turn about the vertical
			// axis, so the enemy does not tilt toward a target that is higher or lower.
			Quaternion rotation = transform.rotation;
			rotation.x = 0;
			rotation.z = 0;
			transform.rotation = rotation;
		
			if (mode == "chase" || mode == "stomp") {
				float height = transform.position.y;
			    charController.SimpleMove (transform.forward * enemySpeed * Time.deltaTime);
				Vector3 positionOne = transform.position;
				// The height from before SimpleMove is restored, so walking changes only x and z.
				positionOne.y = height;
				transform.position = positionOne;
		    }
			
			if (mode == "return") {
				float height = transform.position.y;
			    charController.SimpleMove (transform.forward * enemySpeed * Time.deltaTime);
				Vector3 positionTwo = transform.position;
				positionTwo.y = height;
				transform.position = positionTwo;
		    }
			
			if (mode == "attack" && nextFire < Time.time) {
				
				// Flipping this flag on each shot alternates between the two fire points.
				firing = !firing;
				nextFire = Time.time + 1; // 1 sec ahead of now
				
				// The integer overload excludes the upper bound, so this picks 1 to 5, one value
				// for each cannon clip.
				int randomDjinnAttackOne = Random.Range(1, 6);
				if (randomDjinnAttackOne == 1) {
					audio.PlayOneShot(sfx_cannon_1);
				}
				else if (randomDjinnAttackOne == 2) {
					audio.PlayOneShot(sfx_cannon_2);
				}
				else if (randomDjinnAttackOne == 3) {
					audio.PlayOneShot(sfx_cannon_3);
				}
				else if (randomDjinnAttackOne == 4) {
					audio.PlayOneShot(sfx_cannon_4);
				}
				else if (randomDjinnAttackOne == 5) {
					audio.PlayOneShot(sfx_cannon_5);
				}
				
				if (firing == true) {
					Instantiate(cannonballPrefab, firePointOne.transform.position, firePointOne.transform.rotation);
				} else {
					Instantiate(cannonballPrefab, firePointTwo.transform.position, firePointTwo.transform.rotation);
				}
			}
		}
		else {
			Disengage();
		}
		
		// Resetting the speed on the ground stops gravity from building up without limit between
		// frames.
		if (charController.isGrounded)
			verticalSpeed = 0;
	}
	
	public bool CanAttackTarget () {
		if (tempRange > range) {
			Disengage();
			return false;
		} else {
			Engage();
			return true;
		}
	}
	
	public void Engage () {
		if (tempRange > attackRange) {
			if (mode != "chase") {
				animation.CrossFade("md_walk");
				mode = "chase";
			} else if (mode != "chase" && mode != "chase2") {
				animation.CrossFade("md_walk");
				mode = "chase2";
			}
		} else if ( tempRange > stompRange && tempRange <= attackRange) {
			if (mode != "attack") {
				animation.CrossFade("md_turret");
				mode = "attack";
			}
		} else if (mode != "stomp") {
			animation.CrossFade("md_walk");
			mode = "stomp";
		}
	}
	
	public void Disengage () {
		if (mode != "idle") {
			animation.CrossFade("md_idle");
			mode = "idle";
		} else {
			animation.CrossFade("md_idle");
		}
	}
	
	public void ApplyGravity () {	
		verticalSpeed -= gravity * Time.deltaTime;
	}
}
