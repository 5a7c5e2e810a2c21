using UnityEngine;

public class InimigoController : MonoBehaviour
{
    private static InimigoController m_instance;

    public static InimigoController Instance
    {
        get
        {
            if (m_instance == null)
            {
                // Requires an InimigoController in the scene; otherwise m_instance stays null and
                // the next line throws.
                m_instance = FindObjectOfType<InimigoController>();
                // Não destroi o gameobject assim que carregar uma nova cena
                DontDestroyOnLoad(m_instance.gameObject);
            }
            return m_instance;
        }
    }
    //Metodo para limpar todos os inimigos, Envia uma mensagem para todos os inimigos executarem "Limpar()"
    public void LimparInimigos()
    {
        // Only children of this object receive it, so enemies must be parented under it.
        BroadcastMessage("Limpar");
    }

    //Metodo para parar os Inimigos no jogo ,envia uma mensagem para todos os inimigos executarem "PararInimigo()"
    public void PararInimigos()
    {
        BroadcastMessage("PararInimigo");
    }

}
