using UnityEngine;

public class Personagem : MonoBehaviour
{
	//Serve para colocar os padrões das trajetorias: x é a amplitude e y é o tempo de cada movimento
	public Vector2[] tipoTrajetoria;

    public GameObject telaInicio;
    public GameObject telaGameOver;

	//Esta variavel e utilizada para servir caso o jogador troque o estado da trajetoria, faça a modelagem do tipo atual da trajetoria pratica atual
    private int tipoAtual = 0;

    private static Personagem m_instance;

	//Posição superior da trajetoria, calculada com o parametro x de tipoTrajetoria
    private Vector3 vetorTopo;

	//Posição inferior da trajetoria, calculada com o parametro x de tipoTrajetoria
    private Vector3 vetorFundo;

	//Onde o personagem começa no Start para re-posicionar na hora de reiniciar
    private Vector3 posicaoOriginal;

    //Comparador de booleanas para realizar a troca do destino de onde o personagem esta realizando padrão da trajetoria do tipoTrajetoria
    private bool estaMovendoPraCima;

    //Comparador de booleanas para realizar a troca da variavel vetorTopo ,re-modelando o Transform das coordenandas y - x-  
    private bool atualizarSenoideTopo = false;

    //Comparador de booleanas para realizar a troca da variavel vetorFundo ,re-modelando o Transform das coordenandas y + x- 
    private bool atualizarSenoideFundo = false;
    //Rigidbody2D usado para o personagem cair quando morre
    private Rigidbody2D rigidbody2D;

    //Indica se o personagem morreu
    private bool morreu;

    private bool parado = true;

    public static Personagem Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = FindObjectOfType<Personagem>();
                // Não destroi o gameobject assim que carregar uma nova cena
                DontDestroyOnLoad(m_instance.gameObject);
            }
            return m_instance;
        }
    }

    // Use this for initialization
    void Start()
    {
        rigidbody2D = GetComponent<Rigidbody2D>();
        posicaoOriginal = transform.position;
        // posicaoOriginal must be stored first, because Reiniciar builds both ends from it.
        Reiniciar();
    }

    public void Reiniciar()
    {
        morreu = false;
        // Kinematic again, or a hero restarted while still falling keeps falling.
        rigidbody2D.isKinematic = true;
        transform.position = posicaoOriginal;
        // The ends are symmetric about the start: amplitude 2 at y 0 gives 2 and -2.
        vetorTopo = new Vector3(posicaoOriginal.x, posicaoOriginal.y + tipoTrajetoria[tipoAtual].x, posicaoOriginal.z);
        vetorFundo = new Vector3(posicaoOriginal.x, posicaoOriginal.y - tipoTrajetoria[tipoAtual].x, posicaoOriginal.z);
    }

    public void ReiniciarJogo()
    {
        telaGameOver.SetActive(false);
        // RitmoControle.Reiniciar sets primeiraVez again. The spawner stays stopped until the
        // first Z or M press hides this screen.
        telaInicio.SetActive(true);
        InimigoController.Instance.LimparInimigos();
        CenarioController.Instance.ReiniciarCenarios();
        RitmoControle.Instance.Reiniciar();
        Reiniciar();
    }

    // Update is called once per frame
    void Update()
    {
        // At rest the hero sits at the midpoint, above vetorFundo, so nothing moves until
        // mudarTrajetoria starts the first tween.
        if (!morreu)
        {
            if (estaMovendoPraCima)
            {
                //Sistema do destino que o personagem vai
                if (transform.position.y >= vetorTopo.y - 0.05f)
                {
                    //Tween para mover pra X destino durante Y segundos com easing senoidal
                    iTween.MoveTo(gameObject, iTween.Hash("position", vetorFundo, "time", tipoTrajetoria[tipoAtual].y, "easetype", iTween.EaseType.easeInOutSine));
                    estaMovendoPraCima = false;
                    // A deferred top change is applied only now. While heading up, changing
                    // vetorTopo would move the arrival threshold away from where the running tween
                    // ends.
                    if (atualizarSenoideTopo)
                    {
                        vetorTopo = new Vector3(posicaoOriginal.x, posicaoOriginal.y + tipoTrajetoria[tipoAtual].x, posicaoOriginal.z);
                        atualizarSenoideTopo = false;
                    }
                }
            }
            else
            {
                if (transform.position.y <= vetorFundo.y + 0.05f)
                {
                    //Tween para mover pra X destino durante Y segundos com easing senoidal
                    iTween.MoveTo(gameObject, iTween.Hash("position", vetorTopo, "time", tipoTrajetoria[tipoAtual].y, "easetype", iTween.EaseType.easeInOutSine));
                    estaMovendoPraCima = true;
                    if (atualizarSenoideFundo)
                    {
                        vetorFundo = new Vector3(posicaoOriginal.x, posicaoOriginal.y - tipoTrajetoria[tipoAtual].x, posicaoOriginal.z);
                        atualizarSenoideFundo = false;
                    }
                }
            }
        }
        else
        {
            // Chão e puxando o player com tanta força que consegue sair da camera
            if (transform.position.y < -10)
            {
                transform.position = new Vector3(transform.position.x, -10, transform.position.z);
                // Kinematic stops gravity, so the body stays clamped at y -10.
                rigidbody2D.isKinematic = true;
            }
        }
	}

    //Metodo para mudar o tipo de trajetoria do personagem q referenciarar a variavel tipoTrajetoria
    public void mudarTrajetoria(int tipo)
    {
        tipoAtual = tipo;
        atualizarSenoideTopo = true;
        atualizarSenoideFundo = true;
        //Refencia o movimento se movendo pra cima ou não
        if (estaMovendoPraCima)
        {
            //Se é movendo pra cima , atualize apenas o Transform do seno do fundo
            vetorFundo = new Vector3(posicaoOriginal.x, posicaoOriginal.y - tipoTrajetoria[tipo].x, posicaoOriginal.z);
            atualizarSenoideFundo = false;
        }
        else
        {
            //Se não é movendo pra baixo , atualize apenas o Transform do seno do topo
            vetorTopo = new Vector3(posicaoOriginal.x, posicaoOriginal.y + tipoTrajetoria[tipo].x, posicaoOriginal.z);
            atualizarSenoideTopo = false;
        }

        //Compara se o personagem não esta com nenhuma trajetoria 
        if (iTween.Count(gameObject) < 1)
        {
            vetorFundo = new Vector3(posicaoOriginal.x, posicaoOriginal.y - tipoTrajetoria[tipo].x, posicaoOriginal.z);
            vetorTopo = new Vector3(posicaoOriginal.x, posicaoOriginal.y + tipoTrajetoria[tipo].x, posicaoOriginal.z);
            iTween.MoveTo(gameObject, iTween.Hash("position", vetorTopo, "time", tipoTrajetoria[tipoAtual].y, "easetype", iTween.EaseType.easeInOutSine));
            estaMovendoPraCima = true;
        }
    }

    //Método para destruir os gameobjects especifico, serve para a hierarquia de quando o spawner re-inicia instancia , não duplica os instanciamentos
    public void DestroyTudo(GameObject o)
    {
        // Destroys after a 0.1 s delay, not at once.
        Destroy(o,0.1f);
    }

    

    //Metodo de trigger para detectar as tiros inimigos pra atirar no personagem pra dar game over na fase
    void OnTriggerEnter2D(Collider2D other)
    {
        // Enemies stopped by PararInimigo are untagged, so they cannot kill the hero again.
        if (other.CompareTag("Inimigo"))
        {
            // morreu is set first so Update stops issuing legs. Stopping the tween and dropping
            // kinematic then lets gravity take the body down.
            morreu = true;
            iTween.Stop(gameObject);
            rigidbody2D.isKinematic = false;
            telaGameOver.SetActive(true);
            // Stops spawning, mutes the patterns and disables rhythm input before freezing enemies
            // and scenery.
            SpawnerController.Instance.GameOver();
            RitmoControle.Instance.GameOver();
            InimigoController.Instance.PararInimigos();
            CenarioController.Instance.PararCenario();
        }
    }
}
