/*
 * xUnit tests that drive Cena with key presses and frame runs. They assert on the hero's position,
 * the two screens, the pattern volumes, the counter text, the enemies and the scenery offset. Each
 * test starts from Cena.Construir, which empties the static engine state that all tests share.
 * AteGameOver gives the restart and game-over tests a scene in which an enemy has already hit the
 * hero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// O estado da engine é estático: um teste de cada vez.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JogoTestes
{
	// Z e depois quadros até um inimigo acertar o herói.
	private static Cena AteGameOver()
	{
		var cena = Cena.Construir();
		cena.Apertar('Z');
		// Runs at most 120 × 60 = 7200 frames, which is two minutes of game time, and stops at the
		// first frame where the game-over screen shows.
		for (int i = 0; i < 120 * 60 && !cena.personagem.telaGameOver.activeSelf; i++)
			cena.Rodar(Cena.Quadro);
		Assert.True(cena.personagem.telaGameOver.activeSelf);
		return cena;
	}

	[Fact]
	public void InicioMostraTelaInicialComPadroesMudosESemInimigos()
	{
		var cena = Cena.Construir();
		cena.Rodar(5f);
		Assert.True(cena.personagem.telaInicio.activeSelf);
		Assert.False(cena.personagem.telaGameOver.activeSelf);
		Assert.Equal((-6f, 0f), (cena.personagem.transform.position.x, cena.personagem.transform.position.y));
		// Some script must have called Play on this source; its 600 s clip keeps it playing at 5
		// s.
		Assert.True(cena.ritmo.somBase.isPlaying);
		Assert.Equal((0f, 0f), (cena.ritmo.somPadraoA.volume, cena.ritmo.somPadraoB.volume));
		Assert.Equal("0", cena.ritmo.contador.text);
		Assert.Empty(cena.Inimigos());
	}

	[Fact]
	public void ZEscondeInicioEAbrePadraoAAteOFimDoCompasso()
	{
		var cena = Cena.Construir();
		cena.Apertar('Z');
		// Trajetória 0: amplitude 2 em 1 s.
		cena.Rodar(1f);
		Assert.InRange(cena.personagem.transform.position.y, 1.9f, 2f);
		// This brings the total to 2.7 s after Z, which is 162 frames.
		cena.Rodar(1.7f);
		Assert.False(cena.personagem.telaInicio.activeSelf);
		Assert.Equal((1f, 0f), (cena.ritmo.somPadraoA.volume, cena.ritmo.somPadraoB.volume));
		Assert.Equal("2", cena.ritmo.contador.text);
		cena.Rodar(1.35f);
		Assert.Equal((0f, 0f), (cena.ritmo.somPadraoA.volume, cena.ritmo.somPadraoB.volume));
		cena.Apertar('M');
		cena.Rodar(Cena.Quadro);
		Assert.Equal((0f, 1f), (cena.ritmo.somPadraoA.volume, cena.ritmo.somPadraoB.volume));
	}

	[Fact]
	public void RegrasDoRitmo()
	{
		var cena = Cena.Construir();
		// Outra tecla na tela inicial não começa nada.
		cena.Apertar('X');
		// X becomes an unnamed KeyCode, so it starts nothing, but it still reaches the scripts
		// through Input.anyKeyDown.
		cena.Rodar(5f);
		Assert.True(cena.personagem.telaInicio.activeSelf);
		Assert.Empty(cena.Inimigos());
		Assert.Equal((0f, 0f), (cena.ritmo.somPadraoA.volume, cena.ritmo.somPadraoB.volume));
		cena.Apertar('M');
		cena.Rodar(2f);
		// Z no meio do compasso não muda nada.
		cena.Apertar('Z');
		// M went in at 5 s and Z at 7 s, so this check falls at about 8.95 s, where B still holds.
		cena.Rodar(1.95f);
		Assert.Equal((0f, 1f), (cena.ritmo.somPadraoA.volume, cena.ritmo.somPadraoB.volume));
		// Z na última janela fica guardado e toca no fim do compasso.
		cena.Apertar('Z');
		cena.Rodar(Cena.Quadro);
		Assert.Equal(0f, cena.ritmo.somPadraoA.volume);
		// A opens within about 0.1 s of the second Z, so the bar ends between roughly 8.97 s and
		// 9.07 s.
		cena.Rodar(0.1f);
		Assert.Equal((1f, 0f), (cena.ritmo.somPadraoA.volume, cena.ritmo.somPadraoB.volume));
	}

	[Fact]
	public void PersonagemOscilaComEasingSenoidalETrocaTrajetoriaNaVirada()
	{
		var cena = Cena.Construir();
		// Reads the position anew on every call instead of saving a single value.
		Func<float> y = () => cena.personagem.transform.position.y;
		// M: trajetória 1, amplitude 1 e 0,5 s por perna.
		cena.Apertar('M');
		cena.Rodar(0.1f);
		// With a 0.5 s leg, 0.1 s is t = 0.2. Sine easing gives (1 − cos 0.2π) / 2 ≈ 0.095, which
		// falls in this range, while a linear tween would give 0.2, which does not.
		Assert.InRange(y(), 0.03f, 0.12f);
		var alturas = new List<float>();
		for (int i = 0; i < 230; i++) { cena.Rodar(Cena.Quadro); alturas.Add(y()); }
		Assert.InRange(alturas.Max(), 0.95f, 1f);
		Assert.InRange(alturas.Min(), -1f, -0.95f);
		// Sem tecla no compasso seguinte, a trajetória 2 (amplitude 0,5) vem só depois da próxima virada.
		alturas.Clear();
		// 36 frames is 0.6 s, long enough to see the amplitude-1 swing still reaching close to 1.
		for (int i = 0; i < 36; i++) { cena.Rodar(Cena.Quadro); alturas.Add(Math.Abs(y())); }
		Assert.True(alturas.Max() > 0.94f);
		cena.Rodar(1.1f);
		alturas.Clear();
		for (int i = 0; i < 120; i++) { cena.Rodar(Cena.Quadro); alturas.Add(Math.Abs(y())); }
		Assert.InRange(alturas.Max(), 0.45f, 0.5f);
	}

	[Fact]
	public void OndasSaemNasPistasUmCompassoDepoisDoPrimeiroZ()
	{
		// A onda é sorteada a cada compasso: cenas novas até ver as duas (pista/décimos desde o anterior).
		var ondas = new HashSet<string>();
		// The wave is drawn at random, so the test builds up to 30 fresh scenes and stops once
		// both waves have appeared.
		for (int tentativa = 0; tentativa < 30 && ondas.Count < 2; tentativa++)
		{
			var cena = Cena.Construir();
			cena.Apertar('Z');
			cena.Rodar(3.9f);
			Assert.Empty(cena.Inimigos());
			var vistos = new List<Transform>();
			var onda = new List<string>();
			// The variable holding the previous spawn's frame gives the gap in tenths of a second,
			// at 6 frames each. An enemy at frame 6 gives "1"; one 60 frames later gives "10".
			for (int quadro = 1, ultimo = 0; quadro <= 240; quadro++)
			{
				cena.Rodar(Cena.Quadro);
				foreach (var novo in cena.Inimigos().Except(vistos).ToList())
				{
					// Every wave spawns at x = 10, the x shared by all three spawner positions.
					Assert.Equal(10f, novo.position.x);
					vistos.Add(novo);
					onda.Add(novo.position.y + "/" + Math.Round((quadro - ultimo) / 6.0));
					ultimo = quadro;
				}
			}
			ondas.Add(string.Join(" ", onda));
		}
		// One wave alternates the top and bottom lanes at 1 s intervals. The other sends three
		// enemies down the middle lane, 1.8 s apart.
		Assert.True(ondas.SetEquals(new[] { "-2/1 2/10 -2/10 2/10", "0/1 0/18 0/18" }), string.Join(" | ", ondas));
	}

	[Fact]
	public void InimigoCorreGirandoAteMenosDezEDesaparece()
	{
		var cena = Cena.Construir();
		// The clone goes into the scene directly and not under the enemy container, so the test
		// keeps its own reference to it.
		var inimigo = UnityEngine.Object.Instantiate(cena.inimigoPrefab);
		inimigo.transform.position = new Vector3(10, 2, 0);
		cena.Rodar(1f);
		// About 4 units per second to the left. At that speed, the 20 units from 10 to −10 take 5
		// s, which is why the test checks again at 5.1 s.
		Assert.InRange(inimigo.transform.position.x, 5.9f, 6.2f);
		Assert.NotEqual(0f, inimigo.transform.rotation.z);
		cena.Rodar(4.1f);
		// Object's == operator treats a destroyed object as null.
		Assert.True(inimigo == null);
	}

	[Fact]
	public void GameOverDerrubaOHeroiEParaTudo()
	{
		var cena = AteGameOver();
		var inimigos = cena.Inimigos();
		var antes = inimigos.Select(i => (i.position.x, i.rotation.z)).ToList();
		float cenario = cena.scroller.transform.position.x;
		cena.Apertar('Z');
		cena.Rodar(5f);
		Assert.Equal(-10f, cena.personagem.transform.position.y);
		Assert.Equal((0f, 0f), (cena.ritmo.somPadraoA.volume, cena.ritmo.somPadraoB.volume));
		// The same enemy objects, in the same order, none added or removed.
		Assert.Equal(inimigos, cena.Inimigos());
		Assert.Equal(antes, inimigos.Select(i => (i.position.x, i.rotation.z)).ToList());
		Assert.Equal(cenario, cena.scroller.transform.position.x);
	}

	[Fact]
	public void ReiniciarVarreOsInimigosParadosSemMatarOHeroi()
	{
		var cena = AteGameOver();
		// Reinicia com o herói ainda caindo: ele volta ao lugar e não cai mais.
		cena.Rodar(0.2f);
		cena.Apertar('R');
		cena.Rodar(0.5f);
		// O inimigo que matou o herói estava na pista do meio e é varrido por cima dele, já sem a tag.
		Assert.False(cena.personagem.telaGameOver.activeSelf);
		Assert.True(cena.personagem.telaInicio.activeSelf);
		Assert.Empty(cena.Inimigos());
		Assert.Equal((-6f, 0f), (cena.personagem.transform.position.x, cena.personagem.transform.position.y));
		float cenario = cena.scroller.transform.position.x;
		cena.Rodar(5f);
		// After the restart the scenery scrolls again.
		Assert.NotEqual(cenario, cena.scroller.transform.position.x);
		Assert.Empty(cena.Inimigos());
		cena.Apertar('Z');
		cena.Rodar(Cena.Quadro);
		Assert.False(cena.personagem.telaInicio.activeSelf);
	}

	[Fact]
	public void CenarioRolaVoltaAoInicioEParaPorMensagem()
	{
		var cena = Cena.Construir();
		cena.Rodar(21f);
		// The expected −1 is 21 s at scrollSpeed 1 wrapped at tileSizeZ 20: Mathf.Repeat(21, 20) =
		// 1.
		Assert.Equal(-1f, cena.scroller.transform.position.x, 2);
		CenarioController.Instance.PararCenario();
		cena.Rodar(1f);
		Assert.Equal(-1f, cena.scroller.transform.position.x, 2);
		CenarioController.Instance.ReiniciarCenarios();
		cena.Rodar(Cena.Quadro);
		Assert.Equal(-2f, cena.scroller.transform.position.x, 1);
	}

	[Fact]
	public void RotacionarGiraFatorGrausPorSegundo()
	{
		var cena = Cena.Construir();
		var roda = new GameObject("Roda").AddComponent<Rotacionar>();
		roda.fatorRotacao = 90f;
		cena.Rodar(1f);
		// Um quarto de volta: z do quaternion é sen(45°).
		Assert.Equal(Math.Sqrt(0.5), roda.transform.rotation.z, 3);
	}

	[Fact]
	public void TocarSomCriaObjetoQueTocaUmaVezESeRemove()
	{
		var cena = Cena.Construir();
		// 22050 samples at 44100 Hz make a 0.5 s clip, which has finished by the check at about
		// 0.62 s.
		TocarSom.Tocar(cena.personagem.gameObject, AudioClip.Create("Pulo", 22050, 1, 44100, false));
		cena.Rodar(Cena.Quadro);
		var som = UnityEngine.Object.FindObjectOfType<TocarSom>();
		Assert.Equal("Pulo", som.gameObject.name);
		Assert.Equal(-6f, som.transform.position.x);
		Assert.True(som.GetComponent<AudioSource>().isPlaying);
		cena.Rodar(0.6f);
		Assert.True(som == null);
	}

	[Fact]
	public void DestroyTudoDestroiDepoisDeUmDecimo()
	{
		var cena = Cena.Construir();
		var a = new GameObject("A");
		var b = new GameObject("B");
		cena.personagem.DestroyTudo(a);
		SpawnerController.Instance.DestroyTudo(b);
		// Three frames, short of the 0.1 s delay, so both objects must still exist.
		cena.Rodar(0.05f);
		Assert.False(a == null || b == null);
		cena.Rodar(0.1f);
		Assert.True(a == null && b == null);
	}
}
