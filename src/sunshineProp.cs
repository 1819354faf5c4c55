/*
 * Grows a sprite from zero to full scale at a random rate while turning it one degree per frame,
 * and alphaAction fades its alpha when called.
 */
using UnityEngine;

[System.Serializable]public class sunshineProp : MonoBehaviour {
	
	/// <summary>
	/// These fields are static, so every instance shares them and each OnEnable rerolls speed for
	/// all instances.
	/// </summary>
	public static float speed = 0.3f;
	public static int sortingOrder = 3000;
	public static int fadeDir = 1;
	public static float maxLimit = 1;
	
	public Vector2 originalPos;
	
	private Vector2 targetPos;
	private float alpha;
	private float vScale;
	private SpriteRenderer sr;

	public void Start () 
	{
		sr = (SpriteRenderer)gameObject.GetComponent("SpriteRenderer");
		var rand = Random.Range(0, 180);
		Quaternion rot = transform.rotation;
		Vector3 euler = rot.eulerAngles;
		euler.z = rand; //rotate for beutiful
		rot.eulerAngles = euler;
		transform.rotation = rot;
	}
	
	public void OnEnable()
	{
		// Each enable moves it to the camera's x and y with z at 0 and restarts it from scale 0.
		transform.position = Camera.main.transform.position;
		Vector3 pos = transform.position;
		pos.z = 0;
		transform.position = pos;
		transform.localScale = new Vector2(0, 0);
		vScale = 0;
		
		speed= Random.Range(0.3f,1f); //random
		alpha=1;
	} 
	
	public void Update () 
	{
		// With fadeDir 1 and speed 0.5, scale reaches 1 after about two seconds and then stays
		// clamped there.
		vScale += fadeDir * speed * Time.deltaTime;
		vScale = Mathf.Clamp01(vScale);
		transform.localScale = new Vector2(vScale, vScale);
		float angle = transform.rotation.eulerAngles.z + 1;
		Quaternion rot = transform.rotation;
		Vector3 euler = rot.eulerAngles;
		euler.z = angle;
		rot.eulerAngles = euler;
		transform.rotation = rot;
	}
	
	public void alphaAction()
	{
		// A positive fadeDir lowers alpha: at speed 1 it drops 0.1 per second, held between 0 and
		// maxLimit.
		alpha += -fadeDir*0.1f * speed * Time.deltaTime;
		alpha = Mathf.Clamp(alpha, 0, maxLimit);
		Color color = sr.color;
		color.a = alpha;
		sr.color = color;
	}
}
