/*
 * Each frame this object moves 5% of the remaining distance toward a point above and behind the
 * target on every axis, so it trails the target smoothly.
 */
using UnityEngine;

public class FollowScript : MonoBehaviour {
	public Transform target;
	public object newX;
	public object newY;
	public object newZ;
	
	public void Update () {
		newX = Mathf.Lerp(this.transform.position.x, target.position.x, 0.05f);
		newY = Mathf.Lerp(this.transform.position.y, target.position.y + 1.368558f, 0.05f);
		newZ = Mathf.Lerp(this.transform.position.z, target.position.z - 8.086093f, 0.05f);
		
		Vector3 position = transform.position;
		position.x = (float)newX;
		position.y = (float)newY;
		position.z = (float)newZ;
		transform.position = position;
	}
}
