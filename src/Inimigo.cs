using UnityEngine;

public class Inimigo : MonoBehaviour {

    // Guarda um booleano que indica se o inimigo esta parado ou não
    private bool parar;

    //Fator de Rotação do inimigo
	private float fatorRotacao = 1;

    /*Metodo para mover os Inimigos de -x em x , assim criando a ilusão dos inimigo vindos em partuio a camera
     *"iTween.MoveTo" serve para o gameObrigado inimigo se mover até sua posição equivalente ao "(-10,transform.position.y,transform.position.z" que serve para mover
     * horizontalmente a esquerda da tela que esta centralizado na posição (0,0,0).
     * "time" serve para cronometrar quanto tempo o objeto ira levar para chegar em sua posição.
     * "easetype" serve para calcular a aceleração linear do objeto para chegar ao destino
     */
	void Start () {
		// Moves to x = -10 over 5 s at constant speed, whatever the spawn x.
		iTween.MoveTo (gameObject, iTween.Hash("position", new Vector3(-10, gameObject.transform.position.y, gameObject.transform.position.z), "time", 5f, "easetype", iTween.EaseType.linear));
	}
	
	// Update is called once per frame
	void Update () {
	    
        //Compara se o objeto não esta parado
	    if (!parar)
	    {
            //Cria o fator de rotação do inimigo
	        transform.Rotate(new Vector3(0, 0, fatorRotacao));
	    }
	    //Compara se o objeto esta fora da tela
	    if (transform.position.x <= -10)
	    {
	        // Destroy o inimigo.
	        Destroy(gameObject);
	    }
	}

    /*Metodo para parar o movimento e as colisões do objeto de tag "Inimigo"
     * "gameObject.tag" serve para indicar a tag de referencia 
     * "iTween.Stop" serve para parar o comando "iTween.MoveTo no Start"
     */
	public void PararInimigo()
	{
	    // Without the tag, Personagem's trigger check no longer treats this object as an enemy.
	    gameObject.tag = "Untagged";
	    parar = true;
		// Stops only this object's tweens, so it freezes where it is.
		iTween.Stop (gameObject);
	}

    /*Metodo para limpar os inimigos na tela  da camera , para a aplicação do referido metodo , significa que o jogador morreu 
     * na execução da fase e estar reiniciando denovo
     * "iTween.MoveTo" caso o metodo Limpar() for executado, gerará um movimento acelerado para o objeto instanciado para chegar 
     * até seu destino "new Vector(gameObject.transform.position.x - (gameObject.transform.position + 20)" que significa que na tela sendo centralizado na
     * posição(0,0,0) o plano X esta localizado fora da camera , então é acilitado para o observador não visualizar os objetos de inimigos sendo 
     * destruidos
     */
    public void Limpar()
    {
        // The target x is always -20: x = 3 gives 3 - (3 + 20) = -20. Update then destroys it once
        // it reaches -10.
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(gameObject.transform.position.x - (gameObject.transform.position.x + 20), gameObject.transform.position.y, gameObject.transform.position.z), "time", 0.2f, "easetype", iTween.EaseType.linear));
    }


}
