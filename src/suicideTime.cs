/*
 * Deactivates its object after lifeTime seconds (3 by default) and resets the timer, so a
 * reactivated object gets a full lifetime again.
 */
using System;
using UnityEngine;

[Serializable]
public class suicideTime : MonoBehaviour
{
	public float lifeTime;
	private float currentTime;
	
	public suicideTime()
	{
		lifeTime = 3;
	}
	
	virtual public void Start()
	{
	}
	
	virtual public void Update()
	{
		if (gameObject.activeInHierarchy)
		{
			currentTime += Time.deltaTime;
		}
		if (currentTime > lifeTime)
		{
			gameObject.SetActive(false);
			currentTime = 0;
		}
	}
	
	virtual public void Main()
	{
	}
}
