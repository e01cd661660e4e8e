/*
 * Plays the shared GreenPaint commands to paint one stroke on the monster, then reads
 * CustomTexture0.png from the run's data folder to check that the stroke was saved, erased or
 * cleared. Each test starts from a fresh data folder; the clear-all test keeps one session open
 * and reads the file between steps, after each exit from painting.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PaintTests
{
	static readonly string[] GreenPaint =
	{
		"wait 2", "tap SkipButton", "wait 1", "drag Body -300 0", "wait 1", "tap Paint", "wait 1", "tap PaintShape", "wait 1", "tap Star", "wait 1",
		"tap PaintColor", "wait 1", "tap Color6", "wait 1", "tap TongueSliderOk", "wait 1", "swipe 300 500 300 700", "wait 0.5",
	};

	// The texels of CustomTexture0.png that hold paint.
	static Color32[] Painted(GameRun run)
	{
		var texture = new Texture2D(2, 2);
		// LoadImage replaces the placeholder 2 by 2 size with the PNG's own size.
		texture.LoadImage(File.ReadAllBytes(Path.Combine(run.Data, "CustomTexture0.png")));
		// Texels with zero alpha count as unpainted, so an erased or cleared texture gives an
		// empty array.
		return texture.GetPixels32().Where(p => p.a > 0).ToArray();
	}

	// A green stroke across the monster is saved in CustomTexture0.png when painting ends.
	[Fact]
	public void StrokeIsPaintedAndSaved()
	{
		using (var run = new GameRun())
		{
			string output = run.Play(GreenPaint.Concat(new[] { "look", "tap MenuExitButton", "wait 2", "look" }).ToArray());
			Assert.Contains("state PAINTING", GameRun.Looks(output)[0]);
			Assert.Contains("state HOME, room Home", GameRun.Looks(output)[1]);
			// At least one texel must be fully opaque with exactly this colour.
			Assert.Contains(Painted(run), p => p.a == 255 && p.r == 16 && p.g == 235 && p.b == 16);
		}
	}

	// The eraser (Color0) over the same stroke takes all of it away.
	[Fact]
	public void EraserTakesTheStrokeAway()
	{
		using (var run = new GameRun())
		{
			run.Play(GreenPaint.Concat(new[] { "tap PaintColor", "wait 1", "tap Color0", "wait 1", "swipe 300 500 300 700", "wait 0.5", "tap MenuExitButton", "wait 2" }).ToArray());
			Assert.Empty(Painted(run));
		}
	}

	// Clear-all asks first: No keeps the paint, Yes clears it.
	[Fact]
	public void ClearAllAsksFirst()
	{
		using (var run = new GameRun())
		using (GameRun.Session game = run.Start())
		{
			foreach (string c in GreenPaint) game.Do(c);
			game.Do("tap PaintClearAll");
			game.Do("wait 1");
			Assert.Contains("state POPUP", game.Do("look"));
			foreach (string c in new[] { "tap noButton", "wait 1", "tap MenuExitButton", "wait 2" }) game.Do(c);
			// More than 1000 painted texels shows that No left the stroke in place.
			Assert.True(Painted(run).Length > 1000);
			foreach (string c in new[] { "tap Paint", "wait 1" }) game.Do(c);
			game.Do("tap PaintClearAll");
			game.Do("wait 1");
			game.Do("tap yesButton");
			game.Do("wait 1");
			Assert.Empty(Painted(run));
			// Quit returns everything printed in the session, so the confirmation prompt is found
			// there.
			Assert.Contains("Are you sure you want to erase all of your paint?", game.Quit());
		}
	}
}
