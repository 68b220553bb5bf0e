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
		
		Vector3 positionX = transform.position;
		positionX.x = (float)newX;
		transform.position = positionX;
		Vector3 positionY = transform.position;
		positionY.y = (float)newY;
		transform.position = positionY;
		Vector3 positionZ = transform.position;
		positionZ.z = (float)newZ;
		transform.position = positionZ;
	}
}
