/*
 * Checks the rules that hold outside a race: how trophies pack into one saved integer and what
 * Refresh restores, and the TextureUtils pixel helpers for lines, flood fills and resampling, each
 * on a small Color array indexed x + y * width.
 */
using UnityEngine;
using Xunit;

public class RuleTests
{
	[Fact]
	public void TrophiesTakeTwoBitsALevelAndRefreshResetsMissingKeys()
	{
		World.Start();
		GameState state = GameState.instance;
		state.SetTrophy(1, 3);
		state.SetTrophy(3, 2);
		// Two bits per level from bit 0: level 1's 3 gives 0x03 and level 3's 2 sits at bits 4 and
		// 5 as 0x20, together 0x23; lowering level 1 to 1 gives 0x21.
		Assert.Equal(0x23, PlayerPrefs.GetInt("trophies"));
		state.SetTrophy(1, 1);
		Assert.Equal(0x21, PlayerPrefs.GetInt("trophies"));
		Assert.Equal(1, state.GetTrophy(1));
		Assert.Equal(0, state.GetTrophy(2));
		Assert.Equal(2, state.GetTrophy(3));

		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("level", 4);
		// With every key gone but level, Refresh gives zero stars and points, keeps level 4 and
		// unlocks only level 1.
		state.Refresh();
		Assert.Equal(0, state.stars);
		Assert.Equal(0, state.points);
		Assert.Equal(4, state.level);
		Assert.Equal(1, state.unlockedLevel);
	}

	[Fact]
	public void LinesPlotBothEndsAlongTheMajorAxis()
	{
		Color[] buffer = new Color[5 * 3];
		TextureUtils.DrawLine(buffer, 5, 0, 0, 4, 2, Color.red);
		// From (0,0) to (4,2) x changes most, so one pixel is set per column: (1,1), (2,1) and
		// (3,2) between the ends, while (1,0) stays clear.
		int[,] lit = { { 0, 0 }, { 1, 1 }, { 2, 1 }, { 3, 2 }, { 4, 2 } };
		for (int i = 0; i < 5; i++) Assert.Equal(Color.red, buffer[lit[i, 0] + lit[i, 1] * 5]);
		Assert.Equal(Color.clear, buffer[1 + 0 * 5]);

		// The second copy of a shallow line takes the third colour.
		Color[] copies = new Color[5 * 4];
		TextureUtils.DrawLine(copies, 5, 0, 0, 4, 1, 0, 1, Color.red, Color.green, Color.blue);
		Assert.Equal(Color.green, copies[4 + 2 * 5]);
		Assert.Equal(Color.blue, copies[4 + 3 * 5]);

		// Darker lines: the paired pixel takes the complement of the weighting, and a pixel
		// already darker than the base keeps its alpha, on diagonal lines too.
		foreach (int[] line in new[] { new[] { 0, 0, 1, 3, 1, 1 }, new[] { 0, 0, 3, 1, 1, 1 } })
		{
			Color[] dark = new Color[4 * 4];
			for (int i = 0; i < dark.Length; i++) dark[i] = new Color(0, 0, 0, 1);
			TextureUtils.DrawAntialiasedLineDarker(dark, 4, line[0], line[1], line[2], line[3], 0, 256, 8);
			// Both the steep and the shallow line leave alpha 170 of 255 on pixel (1,1).
			Assert.Equal(170, dark[line[4] + line[5] * 4].a * 255, 2);
		}
		Color[] diagonal = new Color[3 * 3];
		TextureUtils.DrawAntialiasedLineDarker(diagonal, 3, 0, 0, 2, 2, 50, 256, 8);
		Assert.Equal(Color.clear, diagonal[1 + 1 * 3]);
	}

	[Fact]
	public void FloodFillsStopAtOtherColoursAndAtTheBorder()
	{
		Color[] buffer = new Color[5 * 5];
		for (int y = 0; y < 5; y++) buffer[2 + y * 5] = Color.white;
		// The white column at x = 2 splits the buffer, so the fill from (0,0) covers only x 0 and
		// 1 on every row.
		TextureUtils.FloodFillArea(buffer, 5, 0, 0, Color.red);
		Assert.Equal(Color.red, buffer[1 + 4 * 5]);
		Assert.Equal(Color.white, buffer[2 + 2 * 5]);
		Assert.Equal(Color.clear, buffer[3 + 0 * 5]);

		Color[] border = new Color[5 * 5];
		for (int y = 0; y < 5; y++) border[2 + y * 5] = Color.white;
		border[4] = Color.red;
		// Filling from (4,4) with white as the border reaches (3,1) but does not cross the column
		// to (0,0).
		TextureUtils.FloodFillBorder(border, 5, 4, 4, Color.red, Color.white);
		Assert.Equal(Color.red, border[3 + 1 * 5]);
		Assert.Equal(Color.clear, border[0]);
		Assert.Equal(Color.white, border[2]);

		// A seed on the border fills nothing.
		TextureUtils.FloodFillBorder(border, 5, 2, 1, Color.green, Color.white);
		TextureUtils.FloodFillBorderSpecial(border, (Color[])border.Clone(), 5, 2, 1, Color.green, Color.white);
		Assert.Equal(Color.clear, border[0]);
	}

	[Fact]
	public void SamplingRepeatsPixelsUpAndAveragesBlocksDown()
	{
		Color a = new Color(1, 0, 0, 1), b = new Color(0, 0, 1, 1);
		Color[] up = TextureUtils.SampleUp(new Color[] { a, b }, 2, 2);
		// Each pixel of a 2 by 1 image becomes a 2 by 2 block, giving a 4 by 2 image; sampling it
		// down by 2 returns a and b, and averaging a, b, b, a gives the half mix.
		Assert.Equal(new Color[] { a, a, b, b, a, a, b, b }, up);
		Color[] down = TextureUtils.SampleDown(up, 4, 2);
		Assert.Equal(new Color[] { a, b }, down);
		Color[] mixed = TextureUtils.SampleDown(new Color[] { a, b, b, a }, 2, 2);
		Assert.Equal(new Color(0.5f, 0, 0.5f, 1), mixed[0]);
	}
}
