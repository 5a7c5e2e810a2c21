using UnityEngine;

public class CenarioController : MonoBehaviour
{
	private static CenarioController m_instance;

	public static CenarioController Instance
	{
		get
		{
			if (m_instance == null)
			{
				// Requires a CenarioController in the scene; otherwise m_instance stays null and
				// the next line throws.
				m_instance = FindObjectOfType<CenarioController>();
				// Não destroi o gameobject assim que carregar uma nova cena
				DontDestroyOnLoad(m_instance.gameObject);
			}
			return m_instance;
		}
	}


	//Metodo para reiniciar os cenarios, Envia uma mensagem para todos os cenarios executarem "Reiniciar()"
	public void ReiniciarCenarios()
	{
		// Only this object and its children receive it, so scrollers must sit under it.
		BroadcastMessage("Reiniciar");
	}

	//Metodo para parar os cenarios no jogo ,envia uma mensagem para todos os cenarios executarem "Parar()"
	public void PararCenario()
	{
		BroadcastMessage("Parar");
	}

}
