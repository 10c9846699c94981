using UnityEngine;

[System.Serializable]
public class Static : MonoBehaviour
{

	// The scrolling speed.
	public float scrollSpeed = 0.5f;
	public Renderer StaticObject;

	public virtual void Start ()
	{
		StaticObject = this.GetComponent<Renderer>();
	}
	public virtual void Update ()
	{
		// Moves the texture to a random horizontal offset
		//  between 0 and the elapsed time times scrollSpeed.
		float offset = Random.Range(0, Time.time * scrollSpeed);
		// The .material getter returns this renderer's own material instance.
		StaticObject.material.SetTextureOffset ("_MainTex",new Vector2(offset,0));
	}
}
