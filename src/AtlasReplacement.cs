/*
 * At Awake, picks an SD or HD set of UI atlases by screen height and sets each assigned reference
 * atlas's replacement to the loaded one, so anything drawing from a reference draws from the
 * chosen set.
 */
using UnityEngine;

public class AtlasReplacement : MonoBehaviour
{
	public UIAtlas referenceMenuAtlas;
	public UIAtlas referenceControllsAtlas;

	public string menuAtlassName = "MainMenu";
	public string controllsAtlassName = "Controlls";

	void Awake()
	{
		// Heights above 640 pixels, such as 1080, load the name with the HD suffix appended. A
		// height of 640 or less loads the base name.
		if(Screen.height > 640) 
		{
			if(referenceMenuAtlas != null)
			{
				referenceMenuAtlas.replacement = Resources.Load(menuAtlassName + GlobalVar.ATLAS_HD_PREFIX, typeof(UIAtlas)) as UIAtlas;
			}

			if(referenceControllsAtlas != null)
			{
				referenceControllsAtlas.replacement = Resources.Load(controllsAtlassName + GlobalVar.ATLAS_HD_PREFIX, typeof(UIAtlas)) as UIAtlas;
			}

			Debug.Log("Switching atlas to fullHD");
		}
		else
		{

			if(referenceMenuAtlas != null)
			{
				referenceMenuAtlas.replacement = Resources.Load(menuAtlassName, typeof(UIAtlas)) as UIAtlas;	
			}

			if(referenceControllsAtlas != null)
			{
				referenceControllsAtlas.replacement = Resources.Load(controllsAtlassName, typeof(UIAtlas)) as UIAtlas;	
			}

			Debug.Log("Switching atlas to SD");
		}
	}
}
