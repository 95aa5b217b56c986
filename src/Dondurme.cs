using UnityEngine;

/// <summary>
/// Spins its object around world up at a constant rate.
/// </summary>
public class Dondurme : MonoBehaviour {

	// Dönme hızı eksileri ve artılarla oynayarak istenilen hale getirilebilir
	// Bunu bi çok alanda kullanbilirsiniz :)

	void Update () 
	{
		// 25 degrees per second regardless of frame rate.
		transform.Rotate(Vector3.up * Time.deltaTime * 25);	
	}
	
}
