// Tests of the rules the scenes rest on, through the scripts: triangulation, edge quads, HSV colours,
// the prefs file and StatisticsCollector's progress, levels and unlock prices.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BuildTests
{
	static float Cross(Vector3 a, Vector3 b, Vector3 c)
	{
		return (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
	}

	// A U: a 3 x 3 square with a 1 x 2 slot cut from its top, two reflex corners, area 7.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TriangulateCutsConcaveOutlineIntoClockwiseEars(bool clockwiseInput)
	{
		var pts = new List<Vector3> {
			new Vector3(0, 0), new Vector3(3, 0), new Vector3(3, 3), new Vector3(2, 3),
			new Vector3(2, 1), new Vector3(1, 1), new Vector3(1, 3), new Vector3(0, 3) };
		if (clockwiseInput) pts.Reverse();

		int[] tri = Triangulate.Points(pts);

		Assert.Equal(3 * (pts.Count - 2), tri.Length);
		float area = 0;
		for (int t = 0; t < tri.Length; t += 3)
		{
			Vector3 a = pts[tri[t]], b = pts[tri[t + 1]], c = pts[tri[t + 2]];
			// Clockwise in XY whatever the input winding: the face the camera looking down +z sees.
			Assert.True(Cross(a, b, c) < 0, "triangle " + t / 3 + " is not clockwise");
			area -= Cross(a, b, c) / 2;
			for (int p = 0; p < pts.Count; p++)
			{
				if (p == tri[t] || p == tri[t + 1] || p == tri[t + 2]) continue;
				bool inside = Cross(a, b, pts[p]) < 0 && Cross(b, c, pts[p]) < 0 && Cross(c, a, pts[p]) < 0;
				Assert.False(inside, "vertex " + p + " inside triangle " + t / 3);
			}
		}
		Assert.Equal(7f, area, 3);
		Assert.Empty(Triangulate.Points(pts.GetRange(0, 2)));
	}

	// PolygonTester draws one quad per pair of neighbouring edge vertices: top[j], top[j+1], then the
	// copies 0.5 below in reverse, bottom[j+1], bottom[j]; its uvs put u=0 on j and u=4 on j+1.
	[Fact]
	public void EdgeEffectGivesOneQuadPerSegmentHangingHalfBelow()
	{
		var edge = new EdgeEffect();
		edge.addVertice(new Vector2(0, 0), "grass");
		Assert.Equal(0, edge.getEffectSize());
		Assert.Null(edge.getEffect(0));

		var top = new[] { new Vector2(0, 0), new Vector2(2, 1), new Vector2(5, 1) };
		edge.addVertice(top[1], "grass");
		edge.addVertice(top[2], "grass");
		Assert.Equal(2, edge.getEffectSize());
		for (int j = 0; j < 2; j++)
		{
			Vector2 down = new Vector2(0, 0.5f);
			Assert.Equal(new[] { top[j], top[j + 1], top[j + 1] - down, top[j] - down }, edge.getEffect(j));
			var quad = edge.getEffect(j).Select(v => (Vector3)v).ToList();
			Assert.Equal(6, Triangulate.Points(quad).Length);
		}
	}

	static readonly Type Hsv = typeof(Triangulate).Assembly.GetType("ColorHSV");

	static Color HueColor(float h, float s, float v)
	{
		return (Color)Hsv.GetMethod("GetRandomColor").Invoke(null, new object[] { h, s, v });
	}

	static float[] ToHsv(Color c)
	{
		object o = Activator.CreateInstance(Hsv, c);
		return new[] { "h", "s", "v" }.Select(f => (float)Hsv.GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o)).ToArray();
	}

	static void Near(Color want, Color got)
	{
		Assert.True(Mathf.Abs(want.r - got.r) < 1e-4f && Mathf.Abs(want.g - got.g) < 1e-4f
			&& Mathf.Abs(want.b - got.b) < 1e-4f && got.a == 1f, "want " + want + " got " + got);
	}

	// One hue in the middle of each 60-degree sector, and back; hue 360 is red again.
	[Theory]
	[InlineData(30f, 1f, .5f, 0f)]
	[InlineData(90f, .5f, 1f, 0f)]
	[InlineData(150f, 0f, 1f, .5f)]
	[InlineData(210f, 0f, .5f, 1f)]
	[InlineData(270f, .5f, 0f, 1f)]
	[InlineData(330f, 1f, 0f, .5f)]
	[InlineData(360f, 1f, 0f, 0f)]
	public void ColorHsvHueToColourAndBack(float hue, float r, float g, float b)
	{
		Color c = HueColor(hue, 1, 1);
		Near(new Color(r, g, b), c);
		float[] hsv = ToHsv(c);
		Assert.Equal(hue % 360f, hsv[0], 3);
		Assert.Equal(1f, hsv[1], 4);
		Assert.Equal(1f, hsv[2], 4);
	}

	[Fact]
	public void ColorHsvKeepsSaturationAndValueAndMarksGreyWithoutHue()
	{
		float[] hsv = ToHsv(HueColor(200f, .5f, .8f));
		Assert.Equal(200f, hsv[0], 2);
		Assert.Equal(.5f, hsv[1], 4);
		Assert.Equal(.8f, hsv[2], 4);

		Near(new Color(.3f, .3f, .3f), HueColor(120f, 0f, .3f));
		Assert.Equal(new[] { -1f, 0f, .3f }, ToHsv(new Color(.3f, .3f, .3f)));
		Assert.Equal(new[] { -1f, 0f, 0f }, ToHsv(Color.black));
	}

	[Fact]
	public void PrefsWrittenOnQuitAreReadBackByANewInstance()
	{
		string dir = TestScene.Fresh();
		var prefs = Singleton<pelsaNiaPlayerPrefs>.Instance;
		prefs.LoadPrefs();
		prefs.SetInt("i", 7);
		prefs.SetFloat("f", 2.5f);
		prefs.SetString("s", "Hills");
		PlayerLoop.Quit();
		Assert.True(File.Exists(dir + GlobalVar.SAVES_NAME));

		PlayerLoop.Reset();
		var again = Singleton<pelsaNiaPlayerPrefs>.Instance;
		Assert.NotSame(prefs, again);
		again.LoadPrefs();
		Assert.Equal(7, again.GetInt("i", 0));
		Assert.Equal(2.5f, again.GetFloat("f", 0));
		Assert.Equal("Hills", again.GetString("s"));
	}

	[Theory]
	[InlineData(null)]
	[InlineData("")]
	[InlineData("{\"i\":")]
	public void PrefsFromMissingEmptyOrCorruptFileGiveDefaults(string file)
	{
		string dir = TestScene.Fresh();
		if (file != null) File.WriteAllText(dir + GlobalVar.SAVES_NAME, file);
		var prefs = Singleton<pelsaNiaPlayerPrefs>.Instance;
		prefs.LoadPrefs();
		Assert.Equal(3, prefs.GetInt("i", 3));
		Assert.Equal(1.5f, prefs.GetFloat("f", 1.5f));
		Assert.Null(prefs.GetString("s"));
		prefs.SetInt("i", 4);
		Assert.Equal(4, prefs.GetInt("i", 3));
	}

	static StatisticsCollector Stats(int pack, int stars = 0)
	{
		TestScene.Fresh();
		Singleton<pelsaNiaPlayerPrefs>.Instance.LoadPrefs();
		var sc = new GameObject("stats").AddComponent<StatisticsCollector>();
		sc.current_pack = pack;
		for (int i = 0; i < stars; i++) StatisticsCollector.addStar();
		return sc;
	}

	// Pack 1 has 2 levels: a first finish counts toward its progress once, later runs never again.
	[Fact]
	public void SaveFinishKeepsBestTimeAndCountsEachLevelOnce()
	{
		var sc = Stats(1);
		Assert.True(sc.saveFinish(1, 42.5f));
		Assert.Equal(50, StatisticsCollector.getLPackProgress(1));
		Assert.True(sc.saveFinish(1, 40.1f));
		Assert.False(sc.saveFinish(1, 45f));
		Assert.Equal(50, StatisticsCollector.getLPackProgress(1));
		Assert.True(sc.saveFinish(0, 50f));
		Assert.Equal(100, StatisticsCollector.getLPackProgress(1));
		Assert.Equal(0, StatisticsCollector.getLPackProgress(0));
		Assert.Equal(4, StatisticsCollector.getFinished());

		// saveFinish saves at once: the record is in the file for the next start.
		PlayerLoop.Reset();
		Singleton<pelsaNiaPlayerPrefs>.Instance.LoadPrefs();
		Assert.Equal(40.1f, sc.getUserLevelRecord(1, 1));
		Assert.Equal(50f, sc.getUserLevelRecord(0, 1));
		Assert.Equal(0f, sc.getUserLevelRecord(1, 0));
	}

	// As NextLevel: the level after the one played. Packs hold 3, 2 and 2 levels; past the end play
	// moves to level 0 of the next pack, and past pack 2 back to the start.
	[Theory]
	[InlineData(0, 2, 0, 2, true)]
	[InlineData(0, 3, 1, 0, true)]
	[InlineData(1, 1, 1, 1, true)]
	[InlineData(1, 2, 2, 0, true)]
	[InlineData(2, 1, 2, 1, true)]
	[InlineData(2, 2, 0, 0, false)]
	public void SetLevelNextCrossesTheEndOfEachPack(int pack, int level, int wantPack, int wantLevel, bool more)
	{
		var sc = Stats(pack);
		sc.setLevel(level - 1, pack);
		Assert.Equal(more, sc.setLevelNext(level));
		Assert.Equal(wantLevel, sc.getLevel());
		Assert.Equal(wantPack, sc.current_pack);
	}

	// Prices: 1 star inside pack 0, 2 inside pack 1 or into it, 3 inside pack 2 or into it; past
	// pack 2 only a flag (level 0 of "pack 3") is written and nothing is paid. Too few stars: nothing.
	[Theory]
	[InlineData(0, 0, 1, true, 0, 1, 0)]
	[InlineData(0, 0, 0, false, 0, 1, 0)]
	[InlineData(0, 2, 2, true, 0, 0, 1)]
	[InlineData(0, 2, 1, false, 1, 0, 1)]
	[InlineData(1, 0, 2, true, 0, 1, 1)]
	[InlineData(1, 0, 1, false, 1, 1, 1)]
	[InlineData(1, 1, 3, true, 0, 0, 2)]
	[InlineData(1, 1, 2, false, 2, 0, 2)]
	[InlineData(2, 0, 3, true, 0, 1, 2)]
	[InlineData(2, 0, 2, false, 2, 1, 2)]
	[InlineData(2, 1, 1, true, 1, 0, 3)]
	public void UnlockNextLevelChargesThePackPrice(int pack, int cur, int stars, bool ok, int left, int level, int inPack)
	{
		var sc = Stats(pack, stars);
		Assert.Equal(ok, sc.unlockNextLevel(cur));
		Assert.Equal(left, sc.getUserStars());
		Assert.Equal(ok, StatisticsCollector.isLevelUnLocked(level, inPack));
	}
}
