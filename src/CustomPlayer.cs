/*
 * Applies rider customization. It loads wheel and helmet sprites by name from the customize
 * resources folder and tints the body from a color value between 0 and 1.
 */
using UnityEngine;

public class CustomPlayer : MonoBehaviour
{

	public SpriteRenderer body;
	public SpriteRenderer frontWheel;
	public SpriteRenderer backWheel;
	public SpriteRenderer helmet;

	void Start()
	{
	}

	public void setParts( string frontWheelSprite,string backWheelSprite, string helmetSprite, float mbodyColor)
	{
		frontWheel.sprite = Resources.Load("customize/"+frontWheelSprite,typeof(Sprite)) as Sprite;
		backWheel.sprite = Resources.Load("customize/"+backWheelSprite,typeof(Sprite)) as Sprite;

		// The name h0 means no helmet, so the helmet is hidden and nothing is loaded.
		if(helmetSprite != "h0")
		{
			helmet.sprite = Resources.Load("customize/"+helmetSprite,typeof(Sprite)) as Sprite;
			helmet.gameObject.SetActive(true);
		}
		else
		{
			helmet.gameObject.SetActive(false);
		}

		// Scales the 0-to-1 value to degrees, with special cases at the ends: 0 gives white and
		// exactly 1 (360) gives black. A value of 0.5 gives hue 180, which is cyan at full
		// saturation and value.
		mbodyColor = mbodyColor*360f/1f;

		if(mbodyColor == 0f)
		{
			body.color = Color.white;
		}
		else if(mbodyColor == 360f)
		{
			body.color = Color.black;
		}
		else
		{
			body.color = ColorHSV.GetRandomColor(mbodyColor,1,1);
		}

	}

	/// <summary>
	/// setWheels, setHelmet and setColor each apply one part of setParts on its own, and setWheels
	/// gives both wheels one sprite.
	/// </summary>
	public void setWheels(string wh)
	{
		frontWheel.sprite = Resources.Load("customize/"+wh,typeof(Sprite)) as Sprite;
		backWheel.sprite = Resources.Load("customize/"+wh,typeof(Sprite)) as Sprite;
	}
	
	public void setHelmet(string h)
	{
		if(h != "h0")
		{
			helmet.sprite = Resources.Load("customize/"+h,typeof(Sprite)) as Sprite;
			helmet.gameObject.SetActive(true);
		}
		else
		{
			helmet.gameObject.SetActive(false);
		}
	}
	
	public void setColor(float mbodyColor)
	{
		mbodyColor = mbodyColor*360f/1f;
		
		if(mbodyColor == 0f)
		{
			body.color = Color.white;
		}
		else if(mbodyColor == 360f)
		{
			body.color = Color.black;
		}
		else
		{
			body.color = ColorHSV.GetRandomColor(mbodyColor,1,1);
		}
		
	}


}
