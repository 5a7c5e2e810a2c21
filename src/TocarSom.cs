using UnityEngine;

public class TocarSom : MonoBehaviour {

	private AudioSource audioSource;

    /*
     * Metodo para tocar o som do AudioSource assim que o objeto é criado
     */
    void Start () {
		audioSource = GetComponent<AudioSource> ();
		// Update destroys this object on the first frame isPlaying is false.
		audioSource.PlayOneShot (audioSource.clip);
	}
	

    /*
     * Metodo de destruição do objeto de som quando o som termina
     */
	void Update () {
		if (!audioSource.isPlaying) {
			Destroy (gameObject);
		}
	}

    /*
     * Metodo para criar um objeto que toca o som na posição do objeto informado
     */
    

    public static void Tocar(GameObject objeto,AudioClip clip)
    {

        // The new object is named after the clip and placed at the given object's position. It
        // removes itself once playback ends.
        GameObject objetoSom = new GameObject(clip.name);
        objetoSom.transform.position = objeto.transform.position;
        AudioSource audioSource = objetoSom.AddComponent<AudioSource>();
        // Keeps the only playback the one started in this component's Start.
        audioSource.playOnAwake = false;
        audioSource.clip = clip;
        objetoSom.AddComponent<TocarSom>();
    }
}
