/*
 * Keeps its game object alive across scene loads and does nothing else.
 */
using System;
using UnityEngine;

[Serializable]
public class soundLibrary : MonoBehaviour
{
	virtual public void Start()
	{
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
	}
	
	virtual public void Update()
	{
	}
	
	virtual public void Main()
	{
	}
}
