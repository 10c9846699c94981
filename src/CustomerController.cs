using UnityEngine;
using System.Collections;

/// <summary>
/// A customer at one of the level's seats. The level's controller sets mySeat when it places the
/// customer and starts leave() when the round is over.
/// </summary>
[System.Serializable]
public class CustomerController : MonoBehaviour
{
	public int mySeat;

	public virtual IEnumerator leave()
	{
		// The customer goes away, so it is no longer in the scene.
		Destroy(gameObject);
		yield break;
	}
}
