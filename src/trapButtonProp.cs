/*
 * Component whose Start, Update and Main methods are all empty.
 */
using System;
using UnityEngine;

[Serializable]
public class trapButtonProp : MonoBehaviour
{
	virtual public void Start()
	{
	}
	
	virtual public void Update()
	{
	}
	
	virtual public void Main()
	{
	}
}
