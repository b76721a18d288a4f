/*
 * Positions a tutorial object, then, once startAnimating is true, plays a timed 3.7-second motion
 * sequence in Update and parks the object far below. Init fixes the resting spot after a short
 * delay, and Update snaps back to that spot near the end.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TutorialAnm : MonoBehaviour
{
	
	public bool				startAnimating;
	public float			anmTimer;
	public float 			initialPosX;
	public float 			initialPosY;
	
	public void Main()
	{

	}
	
	public void Start()
	{
		StartCoroutine(Init());
	}
	
	public IEnumerator Init()
	{
		anmTimer = 0;
		startAnimating = false;
		int sideX = 85;
		transform.position = new Vector3(transform.position.x, -50, transform.position.z);
		
		sideX = sideX + MultiPlatForm.DeviceOffset;
		
		yield return new WaitForSeconds(0.2f);
		
		// x is 85 plus DeviceOffset, negated when controllerLeft is true; an offset of 10 gives 95
		// or -95.
		if (SpawnManager.controllerLeft == false)
		{
			transform.position = new Vector3(sideX, transform.position.y, transform.position.z);
		}
		else
		{
			transform.position = new Vector3(-sideX, transform.position.y, transform.position.z);
		}
		// Stored so the 3.4-second phase can restore this spot.
		initialPosX = transform.position.x;
		initialPosY = transform.position.y;
	}
	
	public void Update()
	{
		if (startAnimating == true)
		{
			anmTimer += Time.deltaTime;
			// Thresholds are tested from the latest down, so each frame runs one phase; from 0.6
			// to 1.7 s at 70 units per second the object moves about 77 units right.
			if (anmTimer >= 3.7f)
			{
				startAnimating = false;
				anmTimer = 0;
				// Clearing the flag and timer ends the sequence until startAnimating is set again.
				transform.position = new Vector3(transform.position.x, -5000, transform.position.z);
			}
			else if (anmTimer >= 3.4f)
			{
				transform.position = new Vector3(initialPosX, transform.position.y, transform.position.z);
				transform.position = new Vector3(transform.position.x, initialPosY, transform.position.z);
			}
			else if (anmTimer >= 3.2f)
			{
				// hold position
			}
			else if (anmTimer >= 2.2f)
			{
				transform.position = new Vector3(transform.position.x, transform.position.y
				+ 70 * Time.deltaTime, transform.position.z);
			}
			else if (anmTimer >= 1.7f)
			{
				transform.position = new Vector3(transform.position.x
				- 70 * Time.deltaTime, transform.position.y, transform.position.z);
				transform.position = new Vector3(transform.position.x, transform.position.y
				- 70 * Time.deltaTime, transform.position.z);
			}
			else if (anmTimer >= 0.6f)
			{
				transform.position = new Vector3(transform.position.x
				+ 70 * Time.deltaTime, transform.position.y, transform.position.z);
			}
			else if (anmTimer >= 0f)
			{
				transform.position = new Vector3(transform.position.x
				- 70 * Time.deltaTime, transform.position.y, transform.position.z);
			}
		}
	}

}
