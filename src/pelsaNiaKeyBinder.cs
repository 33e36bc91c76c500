/*
 * Lets a gamepad or keyboard move focus between UI elements by linking each one to its neighbours.
 * The direction codes are 0 left, 1 right, 2 up and 3 down. Before getNext returns a neighbour, it
 * may update the wrap-around links for level cards and shop items. It then springs the clipped
 * NGUI panel so that item comes into view, or it nudges a slider instead. The final switch returns
 * the neighbour, and any inactive neighbour is skipped by asking its own binder. Start must run
 * first so that levelCard or shopitem is cached.
 */
using UnityEngine;
using MiniJSON;

public class pelsaNiaKeyBinder : MonoBehaviour 
{
	/// <summary>
	/// onLeft and onRight are rewritten by getNext for scroll-view cards, and onUp and onDown for
	/// vertical shop items, so values set in the inspector only seed them.
	/// </summary>
	public GameObject onUp;			//item on up place
	public GameObject onDown;		//item on down place
	public GameObject onLeft;		//item on left place
	public GameObject onRight;		//item on right place
	/// <summary>
	/// The flags are tested in the order of getNext's else-if chain, and only the first one that
	/// matches, together with its direction test, runs.
	/// </summary>
	public bool isItemOfScrollView;
	public bool isItemAboveBelowScrollView;
	public bool isSlider;
	public bool isItemOfVertScrollView;
	/// <summary>
	/// Chooses whether vertical navigation walks customsController.wheelitems or helmetitems.
	/// </summary>
	public bool wheels;
	
	/// <summary>
	/// levelCard and shopitem are cached in Start only when the matching flag is set, and stay null
	/// otherwise.
	/// </summary>
	private LevelCard levelCard;
	private ShopItem shopitem;
	
	public MainMenuController mainMenuController;
	public CustomsController customsController;
	
	// Use this for initialization
	void Start () 
	{
		if(isItemOfScrollView)
		{
			levelCard = gameObject.GetComponent<LevelCard>();
		}
		if(isItemOfVertScrollView)
		{
			shopitem = gameObject.GetComponent<ShopItem>();
		}
	}
	
	/// <summary>
	/// Any direction other than 1, 2 or 3 falls to the default case and is treated as left.
	/// </summary>
	public GameObject getNext(int direction)
	{
		
		// Only left and right take this branch; up and down on a card go straight to the switch
		// with the fixed links.
		if (isItemOfScrollView && direction < 2)
		{
			//moving for left and right like horizontal scrollview been purposely made but not supported by NGUI. 
			//Used this to move item to depending which on next direction is
			UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
			// The panel is scrolled and the links recomputed only when the panel clips; otherwise
			// the existing links are used unchanged.
			if(panel != null && panel.clipping != UIDrawCall.Clipping.None)
			{
                
                UIScrollView scrollview = panel.GetComponent<UIScrollView>();
				
				Vector3 constraint;				
				
				if(direction == 0)
				{
					// Wraps to the end, so with a pack size of 10, card 0 stepping left selects
					// card 9.
					if(levelCard.levelInt == 0)
					{		
						// Negating the card's position in panel space gives the panel offset that
						// brings the card to the panel origin.
						constraint = -panel.cachedTransform.InverseTransformPoint(mainMenuController.levelCards[GlobalLevelVars.getPackSize(MainMenuController.current_pack)-1].transform.position);
						onLeft = mainMenuController.levelCards[GlobalLevelVars.getPackSize(MainMenuController.current_pack)-1];
					}
                    else
                    {
						constraint = -panel.cachedTransform.InverseTransformPoint(mainMenuController.levelCards[levelCard.levelInt-1].transform.position);
						onLeft = mainMenuController.levelCards[levelCard.levelInt-1];
                    }
				}
				else
				{
					// Detects the last card, so with a pack size of 10, card 9 stepping right
					// wraps to card 0.
					if(levelCard.levelInt+1 > GlobalLevelVars.getPackSize(MainMenuController.current_pack)-1)
					{
						constraint = -panel.cachedTransform.InverseTransformPoint(mainMenuController.levelCards[0].transform.position);
						onRight = mainMenuController.levelCards[0];
					}
                    else
                    {
						constraint = -panel.cachedTransform.InverseTransformPoint(mainMenuController.levelCards[levelCard.levelInt+1].transform.position);
						onRight = mainMenuController.levelCards[levelCard.levelInt+1];
                    }
				}
                // Keeps the current panel coordinate on axes the scroll view cannot move, so the
                // spring travels only along allowed axes.
                if (!scrollview.canMoveHorizontally) constraint.x = panel.cachedTransform.localPosition.x;
                if (!scrollview.canMoveVertically) constraint.y = panel.cachedTransform.localPosition.y;

                // Animates the panel toward the constraint with spring strength 6 instead of
                // jumping there.
                SpringPanel.Begin(panel.cachedGameObject, constraint, 6f);                
            }
			
		}
		else if(isItemAboveBelowScrollView && direction > 1)
		{
			//the above moving method is used on items below and above scrollview but both on its y axix for up and down
			//moving for left and right like horizontal scrollview been purposely made but not supported by NGUI. 
			//Used this to move item to depending which on next direction is
			UIPanel panel = NGUITools.FindInParents<UIPanel>(onUp);
			// The panel is found from onUp, not from this object, because this item sits outside
			// the scroll view; onUp must therefore be set.
			if(panel != null && panel.clipping != UIDrawCall.Clipping.None)
			{
                
                UIScrollView scrollview = panel.GetComponent<UIScrollView>();
				
				Vector3 constraint;				
				
				// The links are not recomputed here; the panel scrolls to whichever fixed
				// neighbour was pressed.
				if(direction == 2)
				{
					constraint = -panel.cachedTransform.InverseTransformPoint(onUp.transform.position);
				}
				else
				{
					constraint = -panel.cachedTransform.InverseTransformPoint(onDown.transform.position);
				}
                if (!scrollview.canMoveHorizontally) constraint.x = panel.cachedTransform.localPosition.x;
                if (!scrollview.canMoveVertically) constraint.y = panel.cachedTransform.localPosition.y;

                SpringPanel.Begin(panel.cachedGameObject, constraint, 6f);                
            }
			
		}
		else if(isSlider && direction < 2)
		{
			// Each press moves the slider by 0.1 in the pressed direction.
			UISlider slider = gameObject.GetComponent<UISlider>();
			
			if(direction == 0)
			{
				slider.value -= 0.1f;
			}
			else
			{
				slider.value += 0.1f;
			}
		}
		else if(isItemOfVertScrollView && direction > 1)
		{
			UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
			if(panel != null && panel.clipping != UIDrawCall.Clipping.None)
			{                                
                UIScrollView scrollview = panel.GetComponent<UIScrollView>();
				
				Vector3 constraint;				
				
				if(direction == 2)
				{
					// itemID is used as the array index, so the first item going up wraps to the
					// last wheel or helmet.
					if(shopitem.itemID == 0)
					{
						if(wheels)
						{
							constraint = -panel.cachedTransform.InverseTransformPoint(customsController.wheelitems[customsController.wheelitems.Length-1].transform.position);
							onUp = customsController.wheelitems[customsController.wheelitems.Length-1].gameObject;
						}
                        else
                        {
							constraint = -panel.cachedTransform.InverseTransformPoint(customsController.helmetitems[customsController.helmetitems.Length-1].transform.position);
							onUp = customsController.helmetitems[customsController.helmetitems.Length-1].gameObject;
                        }
					}
                    else
                    {	
						if(wheels)
						{
							constraint = -panel.cachedTransform.InverseTransformPoint(customsController.wheelitems[shopitem.itemID-1].transform.position);
							onUp = customsController.wheelitems[shopitem.itemID-1].gameObject;
						}
                        else
                        {
							constraint = -panel.cachedTransform.InverseTransformPoint(customsController.helmetitems[shopitem.itemID-1].transform.position);
							onUp = customsController.helmetitems[shopitem.itemID-1].gameObject;
                        }
                    }
				}
				else
				{					
					if(wheels)
					{
						// The last item wraps to the first; with 5 wheels, itemID 4 going down
						// selects index 0.
						if(shopitem.itemID+1 > customsController.wheelitems.Length-1)
						{						
							constraint = -panel.cachedTransform.InverseTransformPoint(customsController.wheelitems[0].transform.position);
							onDown = customsController.wheelitems[0].gameObject;
						}
                        else
                        {	
							constraint = -panel.cachedTransform.InverseTransformPoint(customsController.wheelitems[shopitem.itemID+1].transform.position);
							onDown = customsController.wheelitems[shopitem.itemID+1].gameObject;
                        }
					}
                    else
                    {
						if(shopitem.itemID+1 > customsController.helmetitems.Length-1)
						{						
							constraint = -panel.cachedTransform.InverseTransformPoint(customsController.helmetitems[0].transform.position);
							onDown = customsController.helmetitems[0].gameObject;
						}
                        else
                        {	
							constraint = -panel.cachedTransform.InverseTransformPoint(customsController.helmetitems[shopitem.itemID+1].transform.position);
							onDown = customsController.helmetitems[shopitem.itemID+1].gameObject;
                        }
                    }
				}
                if (!scrollview.canMoveHorizontally) constraint.x = panel.cachedTransform.localPosition.x;
                if (!scrollview.canMoveVertically) constraint.y = panel.cachedTransform.localPosition.y;

                SpringPanel.Begin(panel.cachedGameObject, constraint, 6f);                
            }
		}
		
				
		// An inactive neighbour hands off to its own binder in the same direction, which may also
		// scroll, until an active item is reached.
		switch(direction)
		{
		case 1:
			if(!onRight.activeInHierarchy)
			{
				return onRight.GetComponent<pelsaNiaKeyBinder>().getNext(1);
			}
			else
			{
				return onRight;
			}
		case 2:
			if(!onUp.activeInHierarchy)
			{
				return onUp.GetComponent<pelsaNiaKeyBinder>().getNext(2);
			}
			else
			{
				return onUp;
			}			
		case 3:
			if(!onDown.activeInHierarchy)
			{
				return onDown.GetComponent<pelsaNiaKeyBinder>().getNext(3);
			}
			else
			{
				return onDown;
			}
		// Covers 0 and every unrecognised direction.
		default:
			if(!onLeft.activeInHierarchy)
			{
				return onLeft.GetComponent<pelsaNiaKeyBinder>().getNext(0);
			}
			else
			{
				return onLeft;
			}
		}
		
	}
}
