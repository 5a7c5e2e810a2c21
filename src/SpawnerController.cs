/*
 * Spawns enemies in short scripted waves. Each time a timer passes RitmoControle's tempoCompasso,
 * one of two fixed Sequencia lists is picked at random. Its entries are instantiated under
 * enemyHierarquia at one of three preset positions, each after its own delay since the previous
 * spawn. Nothing spawns until Reiniciar is called, which RitmoControle does on the first Z or M
 * press. GameOver halts spawning but leaves the wave state as it is.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnerController : MonoBehaviour
{

    public Vector3 posicaoCima;
    public Vector3 posicaoMeio;
    public Vector3 posicaoBaixo;
    
    public GameObject enemyPrefab;

    public GameObject enemyHierarquia;

    public bool podeSpawnar;

    /// <summary>
    /// Two parallel lists in which index i describes one enemy by its lane and its delay; Registrar
    /// keeps them the same length, and Count reads posicoes.
    /// </summary>
    private class Sequencia
    {
        public const int POSICAO_CIMA = 0;
        public const int POSICAO_MEIO = 1;
        public const int POSICAO_BAIXO = 2;

        private List<int> posicoes;
        private List<float> tempos;

        public Sequencia()
        {
            posicoes = new List<int>();
            tempos = new List<float>();
        }

        /// <summary>
        /// tempoDelay is counted from the previous spawn in the same wave, not from the start of
        /// the wave.
        /// </summary>
        public void Registrar(int pos, float tempoDelay)
        {
            posicoes.Add(pos);
            tempos.Add(tempoDelay);
        }

        public int PegarPosicao(int i)
        {
            return posicoes[i];
        }

        public float PegarTempo(int i)
        {
            return tempos[i];
        }

        public int Count
        {
            get
            {
                return posicoes.Count;
            }
        }
    }

    private Sequencia primeiraOnda;
    private Sequencia segundaOnda;

    private Sequencia ondaAtual;

    private bool temDeSpawnar;
    private float temporizador;
    private float temporizadorSequencia;
    private float tempoUltimoSpawn;

    private int itemAtual;

    private static SpawnerController m_instance;

    public static SpawnerController Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = FindObjectOfType<SpawnerController>();
                // Não destroi o gameobject assim que carregar uma nova cena
                DontDestroyOnLoad(m_instance.gameObject);
            }
            return m_instance;
        }
    }

    // Use this for initialization
    void Start()
    {
        // The delays 0, 1, 1, 1 put spawns at about 0, 1, 2 and 3 s into the wave; the second wave
        // ends at about 3.6 s, so with a 4 s bar both waves finish before the next one starts.
        primeiraOnda = new Sequencia();
        primeiraOnda.Registrar(Sequencia.POSICAO_BAIXO, 0f);
        primeiraOnda.Registrar(Sequencia.POSICAO_CIMA, 1f);
        primeiraOnda.Registrar(Sequencia.POSICAO_BAIXO, 1f);
        primeiraOnda.Registrar(Sequencia.POSICAO_CIMA, 1f);
        
        segundaOnda = new Sequencia();
        segundaOnda.Registrar(Sequencia.POSICAO_MEIO, 0f);
        segundaOnda.Registrar(Sequencia.POSICAO_MEIO, 1.8f);
        segundaOnda.Registrar(Sequencia.POSICAO_MEIO, 1.8f);

        podeSpawnar = false;
    }

    /// <summary>
    /// temDeSpawnar is cleared here, so the first wave begins only after the timer first passes the
    /// bar length.
    /// </summary>
    public void Reiniciar()
    {
        podeSpawnar = true;
        temDeSpawnar = false;
        tempoUltimoSpawn = 0;
        itemAtual = 0;
        temporizador = 0;
        ondaAtual = primeiraOnda;
    }

    public void GameOver()
    {
        podeSpawnar = false;
    }
    
    // Update is called once per frame
    void Update()
    {
        if (!podeSpawnar)
        {
            return;
        }
        temporizador += Time.deltaTime;
        // Starting a new wave here discards any entries of the current one that have not spawned
        // yet.
        if (temporizador > RitmoControle.Instance.tempoCompasso)
        {
            temDeSpawnar = true;
            tempoUltimoSpawn = 0f;
            itemAtual = 0;
            temporizador = 0f;
            // The integer overload excludes its upper bound, so each wave has equal odds.
            ondaAtual = Random.Range(0, 2) == 0 ? primeiraOnda : segundaOnda;
        }

        if (temDeSpawnar)
        {
            tempoUltimoSpawn += Time.deltaTime;
            // Because the comparison is strict, a 0 delay spawns on the first frame with a
            // positive deltaTime.
            if (tempoUltimoSpawn > ondaAtual.PegarTempo(itemAtual))
            {
                //INSTANCIAR A PARADA
                GameObject inimigo = Instantiate(enemyPrefab);
                inimigo.transform.parent = enemyHierarquia.transform;
                // A lane value other than the three constants leaves the prefab at its own
                // position.
                if (ondaAtual.PegarPosicao(itemAtual) == Sequencia.POSICAO_CIMA)
                {
                    inimigo.transform.position = posicaoCima;
                }
                if (ondaAtual.PegarPosicao(itemAtual) == Sequencia.POSICAO_MEIO)
                {
                    inimigo.transform.position = posicaoMeio;
                }
                if (ondaAtual.PegarPosicao(itemAtual) == Sequencia.POSICAO_BAIXO)
                {
                    inimigo.transform.position = posicaoBaixo;
                }
                
                itemAtual++;
                // This reset makes each delay relative to the spawn before it.
                tempoUltimoSpawn = 0f;
                if (itemAtual >= ondaAtual.Count)
                {
                    temDeSpawnar = false;
                }
            }
        }
    }

	/// <summary>
	/// Destroys the given object after 0.1 s.
	/// </summary>
	public void DestroyTudo(GameObject o) {
		Destroy (o, 0.1f);
	}



}
