/*
 * Plays the scene from the command line. It turns each SECONDS:KEY argument into a frame number,
 * presses each key just before its frame runs, and prints a status line every 30 frames (0.5 s).
 * It stops 300 frames (5 s) after the last key, or after 300 frames if no argument is given.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// Uso: dotnet run --project Jogo -- 0.5:Z 40:R 41:M  (SEGUNDOS:TECLA)
public static class Programa
{
	public static void Main(string[] args)
	{
		// "0.5:Z" becomes frame round(0.5 / (1/60)) = 30 with key 'Z'. Only the first character
		// after the colon is used, and seconds are always read with a decimal point.
		var teclas = args.Select(a => a.Split(':'))
			.Select(p => (quadro: (int)Math.Round(float.Parse(p[0], CultureInfo.InvariantCulture) / Cena.Quadro), tecla: p[1][0]))
			.ToList();
		int fim = (teclas.Count == 0 ? 0 : teclas.Max(t => t.quadro)) + 300;
		var cena = Cena.Construir();
		for (int quadro = 0; quadro < fim; quadro++)
		{
			// Keys are pressed before the frame runs, because Input.Press only marks a key as down
			// in the frame that follows.
			foreach (var t in teclas.Where(t => t.quadro == quadro))
				cena.Apertar(t.tecla);
			cena.Rodar(Cena.Quadro);
			if ((quadro + 1) % 30 == 0)
				Console.WriteLine(Linha(cena, (quadro + 1) * Cena.Quadro));
		}
	}

	private static string Linha(Cena cena, float tempo)
	{
		var p = cena.personagem;
		// The game-over screen is checked first, so it is the one reported if both screens are
		// active.
		string tela = p.telaGameOver.activeSelf ? "gameover" : p.telaInicio.activeSelf ? "inicio" : "jogo";
		return string.Format(CultureInfo.InvariantCulture, "{0,5:0.0}s heroi {1} contador {2} tela {3} A {4} B {5} cenario {6:0.00} inimigos {7}",
			tempo, Ponto(p.transform.position), cena.ritmo.contador.text, tela, cena.ritmo.somPadraoA.volume,
			cena.ritmo.somPadraoB.volume, cena.scroller.transform.position.x, string.Join(" ", cena.Inimigos().Select(i => Ponto(i.position))));
	}

	private static string Ponto(Vector3 v) => string.Format(CultureInfo.InvariantCulture, "({0:0.00},{1:0.00})", v.x, v.y);
}
