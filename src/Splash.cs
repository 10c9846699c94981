/*
 * Resets saved values SavedLevel1 to SavedLevel4 to 0 when the splash scene wakes, then waits five
 * seconds and loads SceneMainMenu.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class Splash : MonoBehaviour {
	// Use this for initialization
	public virtual void  Awake()
	{
		PlayerPrefs.SetInt("SavedLevel1", 0);
		PlayerPrefs.SetInt("SavedLevel2", 0);
		PlayerPrefs.SetInt("SavedLevel3", 0);
		PlayerPrefs.SetInt("SavedLevel4", 0);

	}

	public virtual IEnumerator Start () 
	{
		yield return new WaitForSeconds(5);
		Application.LoadLevel("SceneMainMenu");
	}
	
}
