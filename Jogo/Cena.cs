/*
 * Builds the whole game scene in code and gives the host and tests a handle on it. Construir
 * empties the engine's static scene and clock, creates the scenery, enemy container, spawner,
 * rhythm and hero objects, and sets the fields that link them. It must run before anything else,
 * because every object it creates joins the engine's shared scene. After that, Apertar queues key
 * presses, and Rodar advances the engine in fixed 1/60 s frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// A cena do jogo, montada como o editor da engine a guardaria: objetos, ligações e valores.
public class Cena
{
	/// <summary>
	/// Rodar rounds seconds to whole frames of this length: 0.05 s becomes 3 frames, and 1.7 s
	/// becomes 102.
	/// </summary>
	public const float Quadro = 1f / 60f;

	public Personagem personagem;
	public RitmoControle ritmo;
	public InimigoController inimigos;
	public BGScroller scroller;
	public GameObject inimigoPrefab;

	public static Cena Construir()
	{
		Engine.Clear();
		var cena = new Cena();

		var cenario = new GameObject("Cenario");
		cenario.AddComponent<CenarioController>();
		var fundo = new GameObject("Fundo");
		fundo.transform.parent = cenario.transform;
		cena.scroller = fundo.AddComponent<BGScroller>();
		cena.scroller.scrollSpeed = 1f;
		cena.scroller.tileSizeZ = 20f;

		cena.inimigos = new GameObject("Inimigos").AddComponent<InimigoController>();

		// O prefab é um asset: fica fora da cena, só os clones dele entram.
		cena.inimigoPrefab = new GameObject("Inimigo") { tag = "Inimigo" };
		// Components added after this line still reach every clone, because Instantiate copies the
		// prefab's components at the moment it is called.
		Engine.MakeAsset(cena.inimigoPrefab);
		cena.inimigoPrefab.AddComponent<Inimigo>();
		// The hero also has radius 0.5, so Engine.Step counts a hit once the two centres are less
		// than 1.0 apart.
		cena.inimigoPrefab.AddComponent<Collider2D>().radius = 0.5f;

		var spawner = new GameObject("Spawner").AddComponent<SpawnerController>();
		spawner.posicaoCima = new Vector3(10, 2, 0);
		spawner.posicaoMeio = new Vector3(10, 0, 0);
		spawner.posicaoBaixo = new Vector3(10, -2, 0);
		spawner.enemyPrefab = cena.inimigoPrefab;
		// Inimigos() lists only the children of this container's transform, so an enemy placed
		// anywhere else is not counted.
		spawner.enemyHierarquia = cena.inimigos.gameObject;

		var ritmo = new GameObject("Ritmo");
		cena.ritmo = ritmo.AddComponent<RitmoControle>();
		cena.ritmo.somBase = Som(ritmo, "Base");
		cena.ritmo.somPadraoA = Som(ritmo, "PadraoA");
		cena.ritmo.somPadraoB = Som(ritmo, "PadraoB");
		cena.ritmo.contador = new GameObject("Contador").AddComponent<Text>();

		var heroi = new GameObject("Personagem");
		heroi.transform.position = new Vector3(-6, 0, 0);
		cena.personagem = heroi.AddComponent<Personagem>();
		cena.personagem.tipoTrajetoria = new[] { new Vector2(2, 1), new Vector2(1, 0.5f), new Vector2(0.5f, 1) };
		// Because the body is kinematic, Engine.Step sets its vertical speed to 0 every frame, and
		// gravity cannot move the hero until this flag is cleared.
		heroi.AddComponent<Rigidbody2D>().isKinematic = true;
		heroi.AddComponent<Collider2D>().radius = 0.5f;
		cena.personagem.telaInicio = new GameObject("TelaInicio");
		cena.personagem.telaGameOver = new GameObject("TelaGameOver");
		// Starts hidden. Apertar handles R only while this screen is active.
		cena.personagem.telaGameOver.SetActive(false);
		return cena;
	}

	private static AudioSource Som(GameObject objeto, string nome)
	{
		var som = objeto.AddComponent<AudioSource>();
		// 44100 × 600 samples at 44100 Hz make a 600 s clip, so isPlaying stays true for ten
		// minutes after Play.
		som.clip = AudioClip.Create(nome, 44100 * 600, 2, 44100, false);
		return som;
	}

	// R é o clique no botão de reiniciar da tela de game over, só enquanto ela aparece.
	public void Apertar(char tecla)
	{
		// Every other letter becomes a lower-case KeyCode for the next frame. 'Z' maps to
		// KeyCode.Z, while 'X' gives an unnamed value that sets anyKeyDown but matches neither M
		// nor Z.
		if (char.ToUpperInvariant(tecla) != 'R')
			Input.Press((KeyCode)char.ToLowerInvariant(tecla));
		else if (personagem.telaGameOver.activeSelf)
			personagem.ReiniciarJogo();
	}

	public List<Transform> Inimigos() =>
		Enumerable.Range(0, inimigos.transform.childCount).Select(i => inimigos.transform.GetChild(i)).ToList();

	public void Rodar(float segundos)
	{
		// The bound is recomputed on every pass, but it is the same each time; Rodar(Quadro)
		// always runs exactly one frame.
		for (int i = 0; i < Math.Round(segundos / Quadro); i++)
			Engine.Step(Quadro);
	}
}
