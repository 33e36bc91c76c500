/*
 * Holds a color as hue in degrees plus saturation, value and alpha. The Color constructor converts
 * from RGB, ToColor converts back, and GetRandomColor chains both steps for a given HSV triple.
 */
using UnityEngine;

internal class ColorHSV
{
	private float h = 0f;
	private float s = 0f;
	private float v = 0f;
	private float a;

	public ColorHSV(float h, float s, float v)
	{
		this.h = h;
		this.s = s;
		this.v = v;
		this.a = 1;
	}

	public ColorHSV(float h, float s, float v, float a)
	{
		this.h = h;
		this.s = s;
		this.v = v;
		this.a = a;
	}

	public ColorHSV(Color color)
	{
		this.a = color.a;

		float Cmin = Mathf.Min(color.r, color.g, color.b);
		float Cmax = Mathf.Max(color.r, color.g, color.b);
		float change = Cmax - Cmin;

		this.v = Cmax;

		//Compute Saturation
		if (!Mathf.Approximately(Cmax, 0f))
		{
			s = change / Cmax;
		}
		else
		{
			//No Saturation or Hue, when RGB = (0,0,0)
			s = 0f;
			// A hue of -1 marks an undefined hue. ToColor never reads it, because saturation is
			// zero in both of these cases.
			h = -1f;
			return;
		}

		if (Mathf.Approximately(Cmin, Cmax))
		{
			v = Cmax;
			//No Saturation or Hue, when R = G = B
			s = 0f;
			h = -1f;
			return;
		}

		// Hue is taken from the largest channel. For (1, 0.5, 0), red is the largest, change is 1
		// and h is 0.5, which times 60 gives 30 degrees.
		if (color.r == Cmax)
			h = (color.g - color.b) / change;
		else if (color.g == Cmax)
			h = 2f + ((color.b - color.r) / change);
		else
			h = 4f + ((color.r - color.g) / change);

		//Compute Hue in degrees
		h *= 60f;

		if (h < 0f)
			h += 360f;

	}

	public Color ToColor()
	{
		if (s == 0f)
			return new Color(v, v, v, a);

		// Splits hue into a sector i and a fraction f. For h = 180 with s = v = 1, i is 3 and f is
		// 0, so p = 0 and q = 1, giving the color (0, 1, 1).
		float hue = (h % 360f) / 60f;
		// Integer sector 0..5; hue 360 wraps to 0, i.e. red.
		int i = (int)Mathf.Floor(hue);
		float f = hue - i;
		float x = v;

		float p = x * (1f - s);
		float q = x * (1f - s * (f));
		float t = x * (1f - s * (1f - f));

		Color color = new Color(0f, 0f, 0f, a);

		switch (i)
		{
			case 0:
				color.r = x;
				color.g = t;
				color.b = p;
				break;
			case 1:
				color.r = q;
				color.g = x;
				color.b = p;
				break;
			case 2:
				color.r = p;
				color.g = x;
				color.b = t;
				break;
			case 3:
				color.r = p;
				color.g = q;
				color.b = x;
				break;
			case 4:
				color.r = t;
				color.g = p;
				color.b = x;
				break;
			default:
				color.r = x;
				color.g = p;
				color.b = q;
				break;
		}

		return color;
	}

	public static Color GetRandomColor(float h, float s, float v)
	{
		return new ColorHSV(h, s, v).ToColor();
	}
}
