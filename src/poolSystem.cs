/*
 * Keeps reusable effect objects as children of the pool. Start registers and deactivates every
 * child. getPoolObject then hands out the first inactive object with the requested tag, switched
 * on. If all matching objects are busy and willGrow is set, it clones one of them instead; with no
 * match at all, it logs an error and returns null.
 */
using UnityEngine;

[System.Serializable]
public class poolSystem : MonoBehaviour {
	public UnityScript.Lang.Array objects;
	public bool willGrow;

	public poolSystem () {
	objects=new UnityScript.Lang.Array();
	}
	public virtual void Start () {
	logPoolObjects();
	}

	public virtual void Update () {
	}
	public virtual void  logPoolObjects (){
	foreach(Transform child in transform){
	objects.push(child.gameObject);
	child.gameObject.SetActive(false);
	}
	}
	public virtual GameObject getPoolObject (string objTag){
	GameObject lastObjectWithTag=null;
	for(var i=0;i<objects.length;i++){
	var currentObj=(GameObject)objects[i];
	
	if(currentObj.tag==objTag){
	
	if(!currentObj.activeInHierarchy){
	currentObj.SetActive(true);
	return currentObj;
	}else{
	lastObjectWithTag=currentObj;
	}
	
	}

	}
	// Cloning needs at least one existing object with the tag as a template, so an unknown tag
	// never grows the pool.
	if(willGrow && lastObjectWithTag!=null){
	var newObj=(GameObject)Instantiate(lastObjectWithTag,new Vector2(0,0),Quaternion.identity);
	newObj.SetActive(true);
	objects.push(newObj);
	newObj.transform.parent=transform;
	
	return newObj;
	}else{
	Debug.LogError("Aranan Tag pooling objelerde bulunamadı. Obje Tag: '"+objTag+"'");
	
	return null;
	}
	}

	public virtual void Main () {
	}
}
