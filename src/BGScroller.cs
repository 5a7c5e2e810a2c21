/*
 * Moves the object left from its start position in a loop, and stops or resumes that motion when
 * Parar or Reiniciar flips habilitado.
 */
using UnityEngine;

public class BGScroller : MonoBehaviour {

	public float scrollSpeed;
	public float tileSizeZ;

	private Vector3 startPosition;

	public bool habilitado = true;
	
	void Start () {
		startPosition = transform.position;
	}
	
	void Update () {
		if (habilitado) { 
			// Speed 2 and tile 10 at 6 s give Repeat(12, 10) = 2; Time.time keeps running while
			// stopped, so resuming uses the offset for the current time.
			float newPosition = Mathf.Repeat (Time.time * scrollSpeed, tileSizeZ);
			transform.position = startPosition + Vector3.left * newPosition;
		}
	}

	public void Reiniciar() {
		habilitado = true;
	}

	public void Parar() {
		habilitado = false;
	}

}
