/*
 * Fills each recycled wrap-content item's "Label" child with its index.
 */
using UnityEngine;

public class DeadUiWrapContent : UIWrapContent {

	
	protected override void UpdateItem (Transform item, int index)
	{		
		print ("updateItem called for:" + index);
		item.Find("Label").GetComponent<UILabel>().text = string.Empty+index;
	}
}
