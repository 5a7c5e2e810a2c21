/*
 * Runs the rhythm loop: a timer counts up to tempoCompasso seconds per bar, and a Z or M press
 * near a bar boundary selects hero trajectory 0 or 1 and unmutes the matching audio layer. Once
 * the tolerance window has passed with both layers silent, the hero falls back to trajectory 2.
 * The first Z or M press starts the timer, hides the start screen and starts enemy spawning.
 * GameOver mutes both layers and halts the loop until Reiniciar.
 */
using UnityEngine;
using UnityEngine.UI;

public class RitmoControle : MonoBehaviour {

	public AudioSource somBase;
	public AudioSource somPadraoA;
	public AudioSource somPadraoB;

	public float intervalo = 0.5f;
	public float tolerancia = 0.1f;
	public float tempoCompasso = 4f;

	public bool primeiraVez;

    private static RitmoControle m_instance;

    public static RitmoControle Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = FindObjectOfType<RitmoControle>();
                // Não destroi o gameobject assim que carregar uma nova cena
                DontDestroyOnLoad(m_instance.gameObject);
            }
            return m_instance;
        }
    }

	private float temporizador;
	private bool apertouSomPadraoA;
	private bool apertouSomPadraoB;

	public Text contador;

	public bool habilitado;

	// Use this for initialization
	void Start () {
		// All three sources start together and are never stopped; layers are switched on and off
		// only through volume.
		somBase.Play ();
		somPadraoA.Play ();
		somPadraoB.Play ();
		Reiniciar ();
	}

	public void Reiniciar() {
		habilitado = true;
		primeiraVez = true;
		somPadraoA.volume = 0f;
		somPadraoB.volume = 0f;
		temporizador = 0f;
	}

	public void GameOver() {
		somPadraoA.volume = 0f;
		somPadraoB.volume = 0f;
		temporizador = 0f;
		habilitado = false;
	}

	// Update is called once per frame
	void Update () {
		if (habilitado) {

			// The timer stays at 0 until the first press, so that press also passes the check
			// below and applies its trajectory at once.
			if (!primeiraVez) {
				temporizador += Time.deltaTime;
			}

			if (Input.anyKeyDown) {
				if (primeiraVez) {
					if (Input.GetKeyDown (KeyCode.Z) || Input.GetKeyDown (KeyCode.M)) {
						primeiraVez = false;
                        Personagem.Instance.telaInicio.SetActive(false);
                        SpawnerController.Instance.Reiniciar();
					}
				}
				// With a 4 s bar and 0.1 tolerance, presses after 3.9 s are only remembered and
				// applied at the rollover below.
				if (temporizador > tempoCompasso - tolerancia) {
					if (Input.GetKeyDown (KeyCode.Z)) {
						apertouSomPadraoA = true;
					}
					else if (Input.GetKeyDown (KeyCode.M)) {
						apertouSomPadraoB = true;
					}
				}
				// Presses in the first tolerancia seconds of a bar apply immediately.
				if (temporizador < tolerancia) {
					if (Input.GetKeyDown (KeyCode.Z)) {
						Personagem.Instance.mudarTrajetoria (0);
						somPadraoA.volume = 1f;
					} else if (Input.GetKeyDown (KeyCode.M)) {
						Personagem.Instance.mudarTrajetoria (1);
						somPadraoB.volume = 1f;
					} 
				}
			}
			// This runs every frame once the window has passed and both layers are muted, so
			// mudarTrajetoria(2) is called repeatedly.
			if (temporizador > tolerancia && somPadraoA.volume == 0f && somPadraoB.volume == 0f) {
				Personagem.Instance.mudarTrajetoria (2);
			}
			// If both keys were queued, both layers are unmuted and trajectory 1 wins because it
			// is set last.
			if (temporizador > tempoCompasso) {
				temporizador = 0;
				somPadraoA.volume = 0f;
				somPadraoB.volume = 0f;
				if (apertouSomPadraoA) {
					Personagem.Instance.mudarTrajetoria (0);
					somPadraoA.volume = 1f;
				}
				if (apertouSomPadraoB) {
					Personagem.Instance.mudarTrajetoria (1);
					somPadraoB.volume = 1f;
				}
				apertouSomPadraoA = false;
				apertouSomPadraoB = false;
			}
			contador.text = "" + (int) temporizador;
		}
	}
}
