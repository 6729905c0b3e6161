/*
 * Animates a crowd figure. It idles on a randomised stand frame until WalkToTarget gives it a
 * path, then Update steers it point by point and hides it after the last point.
 */
using UnityEngine;

public class DancePeople : MonoBehaviour {
	public string [] danceArray;
	public Transform [] walkPoints;
	public int nowPoint;
	public bool walkToTarget;
	// Use this for initialization
	void Start () {
		PlayDance();
	}
	
	void PlayDance()
	{
		// A random start in the first 90% of the clip keeps figures out of step.
		GetComponent<Animator>().Play("stand",-1,Random.Range(0F,0.9F));
	}
	
	public void WalkToTarget(Transform [] points)
	{
		walkPoints = points;
		
		walkToTarget = true;
		GetComponent<Animator>().CrossFade("IdleWalk",0.1F);
		// If the figure is already on the positive local-x side of the last point, it skips to the
		// second-to-last point; otherwise it is moved to the first point. A path needs at least
		// two points.
		if(walkPoints[walkPoints.Length - 1].InverseTransformPoint(transform.position).x > 0)
		{
			nowPoint = walkPoints.Length - 2;
		}else
		{
			transform.position = walkPoints[0].position;
		}
	}
	
	void SetSpeed()
	{
		GetComponent<Animator>().speed = 1;
	}
	
	// Update is called once per frame
	void Update () {
		if(walkToTarget)
		{
			// Sets forward toward the target only to read its yaw, then restores the rotation and
			// turns toward that yaw at 300 degrees per second while moving 1 unit per second.
			Quaternion nowRo = transform.rotation;
			transform.forward = walkPoints[nowPoint].position - transform.position;
			Vector3 tempR = new Vector3(0,transform.eulerAngles.y,0);
			transform.rotation = nowRo;
			transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(tempR), 300 * Time.deltaTime);
			transform.Translate(0,0,1 * Time.deltaTime);
			
			
			// On the final leg the figure climbs 0.3 units per second; before that, its height
			// eases toward the target point's height.
			if(nowPoint == walkPoints.Length - 1)
			{
				transform.Translate(0,0.3F * Time.deltaTime,0);
			}else
			{
				transform.position = new Vector3(transform.position.x,Mathf.Lerp(transform.position.y,walkPoints[nowPoint].position.y,Time.deltaTime),transform.position.z);
			}
			
			// Arrival uses horizontal distance under 0.3. Reaching the last index crossfades to
			// the uphill walk, and passing it stops the walk and deactivates the figure.
			if(Vector2.Distance(new Vector2(transform.position.x,transform.position.z),new Vector2(walkPoints[nowPoint].position.x,walkPoints[nowPoint].position.z)) < 0.3F)
			{
				nowPoint ++;
				if(nowPoint == walkPoints.Length - 1)
				{
					GetComponent<Animator>().CrossFade("UphillWalk",0.5F);
				}
				
				if(nowPoint == walkPoints.Length)
				{
					walkToTarget = false;
					gameObject.SetActive(false);
				}
			}
		}
	}
}
