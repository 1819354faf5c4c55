/*
 * Draws a full-screen black sprite whose alpha moves each frame by fadeDir × speed, clamped
 * between 0 and maxLimit. fadeDir, speed, maxLimit and sortingOrder are static, so the static
 * FadeIn, FadeInTo and FadeOut calls steer every instance at once. Each returns speed so callers
 * can time the fade: at 1.5 a full 0-to-1 fade takes about 0.67 seconds. Start resets fadeDir to
 * -1, so a fade-in requested before Start runs is lost.
 */
using System;
using UnityEngine;

[Serializable]
public class screenOverBlack : MonoBehaviour
{
	private Texture2D fadeOutTexture;
	[NonSerialized]
	public static float speed = 1.5f;
	private float alpha;
	[NonSerialized]
	public static int fadeDir = -1;
	private SpriteRenderer sr;
	private BoxCollider2D boxColl;
	[NonSerialized]
	public static int sortingOrder = 3000;
	[NonSerialized]
	public static float maxLimit = 1;
	
	virtual public void Start()
	{
		fadeDir = -1;
		boxColl = (BoxCollider2D)gameObject.AddComponent("BoxCollider2D");
		boxColl.size = getScreenSize();
		fadeOutTexture = (Texture2D)createBlackTexture();
		sr = (SpriteRenderer)gameObject.AddComponent("SpriteRenderer");
		// A 1×1 texture at 100 pixels per unit gives a 0.01-unit sprite, and the 600×1024 scale
		// below stretches it to 6 by 10.24 world units.
		Sprite sprite = Sprite.Create(fadeOutTexture, new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f), 100f);
		sr.sprite = sprite;
		renderer.sortingOrder = sortingOrder;
		transform.localPosition = new Vector3(0f, 0f, 11f);
		transform.localScale = new Vector2(600f, 1024f);
		Debug.Log("Position: " + transform.position);
		Debug.Log("Size: " + new Vector2(renderer.bounds.size.x, renderer.bounds.size.y));
	}
	
	virtual public Texture createBlackTexture()
	{
		Texture2D texture2D = new Texture2D(1, 1);
		for (int y = 0; y < texture2D.height; y++)
		{
			for (int x = 0; x < texture2D.width; x++)
			{
				texture2D.SetPixel(x, y, Color.black);
			}
		}
		texture2D.Apply();
		return texture2D;
	}
	
	virtual public void Update()
	{
		if (boxColl != null)
		{
			// The collider is enabled only while the overlay is more than 10% opaque.
			boxColl.enabled = alpha > 0.1f;
		}
		if (sr == null)
		{
			return;
		}
		if (sr.sortingOrder != sortingOrder)
		{
			sr.sortingOrder = sortingOrder;
		}
		alpha += fadeDir * speed * Time.deltaTime;
		alpha = Mathf.Clamp(alpha, 0f, maxLimit);
		Color color = sr.color;
		color.a = alpha;
		sr.color = color;
	}
	
	public static float FadeIn(int depth)
	{
		fadeDir = 1;
		maxLimit = 1;
		sortingOrder = depth;
		return speed;
	}
	
	public static float FadeOut()
	{
		fadeDir = -1;
		return speed;
	}
	
	public static float FadeInTo(float opacity, int depth)
	{
		fadeDir = 1;
		maxLimit = opacity;
		sortingOrder = depth;
		return speed;
	}
	
	virtual public Vector2 getScreenSize()
	{
		Camera camera = Camera.main.camera;
		return new Vector2(pixelToWorld(camera.pixelWidth), pixelToWorld(camera.pixelHeight));
	}
	
	virtual public float pixelToWorld(float pixel)
	{
		Camera camera = Camera.main.camera;
		float cameraSize = Camera.main.camera.orthographicSize;
		// This is world units per pixel: with orthographic size 5 and a height of 1000 pixels, 10
		// / 1000 gives 0.01.
		float worldUnit = cameraSize * 2 / camera.pixelHeight;
		return worldUnit * pixel;
	}
	
	virtual public void Main()
	{
	}
}
