/*
 * Applies the same customization as the single-rider version to two renderers per part, so both
 * copies show the same wheels, helmet and body color.
 */
using UnityEngine;

public class CustomPlayerSplit : MonoBehaviour
{
	
	/// <summary>
	/// Each array needs at least two entries, and only indices 0 and 1 are ever set.
	/// </summary>
	public SpriteRenderer[] body;
	public SpriteRenderer[] frontWheel;
	public SpriteRenderer[] backWheel;
	public SpriteRenderer[] helmet;

	void Start()
	{
	}

	public void setParts(string frontWheelSprite,string backWheelSprite, string helmetSprite, float mbodyColor)
	{
		frontWheel[0].sprite = Resources.Load("customize/"+frontWheelSprite,typeof(Sprite)) as Sprite;
		frontWheel[1].sprite = Resources.Load("customize/"+frontWheelSprite,typeof(Sprite)) as Sprite;

		backWheel[0].sprite = Resources.Load("customize/"+backWheelSprite,typeof(Sprite)) as Sprite;
		backWheel[1].sprite = Resources.Load("customize/"+backWheelSprite,typeof(Sprite)) as Sprite;

		// h0 hides both helmets without loading a sprite.
		if(helmetSprite != "h0")
		{
			helmet[0].sprite = Resources.Load("customize/"+helmetSprite,typeof(Sprite)) as Sprite;
			helmet[1].sprite = Resources.Load("customize/"+helmetSprite,typeof(Sprite)) as Sprite;

			helmet[0].gameObject.SetActive(true);
			helmet[1].gameObject.SetActive(true);
		}
		else
		{
			helmet[0].gameObject.SetActive(false);
			helmet[1].gameObject.SetActive(false);
		}

		// Scaled to degrees, where 0 is white, 360 is black and anything between is a fully
		// saturated hue.
		mbodyColor = mbodyColor*360f/1f;

		if(mbodyColor == 0f)
		{
			body[0].color = Color.white;
			body[1].color = Color.white;
		}
		else if(mbodyColor == 360f)
		{
			body[0].color = Color.black;
			body[1].color = Color.black;
		}
		else
		{
			body[0].color = ColorHSV.GetRandomColor(mbodyColor,1,1);
			body[1].color = ColorHSV.GetRandomColor(mbodyColor,1,1);
		}

	}
	
}
