using UnityEngine;

public class Rotacionar : MonoBehaviour {
    //Fator de Rotação
	public float fatorRotacao = 1f;

    //Metodo de iniciar



	void Start () {
	
	}

    //Metodo de rotação, gira o objeto "fatorRotacao" graus por segundo no eixo z, multiplicando por "Time.deltaTime"
    void Update () {
		// Frame-rate independent: fatorRotacao 90 turns a quarter circle per second.
		transform.Rotate (new Vector3 (0f, 0f, Time.deltaTime * fatorRotacao));
	}
}
