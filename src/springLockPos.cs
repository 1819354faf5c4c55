/*
 * Springs the object toward targetPos. Each frame the remaining offset, scaled by speed, is added
 * to a velocity that elastic then damps before it moves the position. moveToTarget snaps to a
 * start point and sets a new target.
 */
using System;
using UnityEngine;

[Serializable]
public class springLockPos : MonoBehaviour
{
	[UnityEngine.HideInInspector]
	private Vector2 targetPos;
	private Vector2 acceleration;
	private float speed;
	private float elastic;
	public Vector2 originalPos;
	
	public springLockPos()
	{
		acceleration = default(Vector2);
		speed = 0.1f;
		elastic = 0.7f;
	}
	
	virtual public void Start()
	{
		targetPos = originalPos = transform.position;
	}
	
	virtual public void Update()
	{
		acceleration.x = acceleration.x + (targetPos.x - transform.position.x) * speed;
		acceleration.y = acceleration.y + (targetPos.y - transform.position.y) * speed;
		// Without this damping the motion would keep oscillating around the target.
		acceleration *= elastic;
		transform.position = transform.position + (Vector3)acceleration;
	}
	
	virtual public void moveToTarget(Vector2 sPos, Vector2 tPos)
	{
		transform.position = sPos;
		targetPos = tPos;
	}
	
	virtual public void Main()
	{
	}
}
