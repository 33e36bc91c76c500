/*
 * Shows and hides the on-screen control widgets, the start prompt, the countdown, training hints
 * and crash or finish labels for the active control scheme. setControllSheme records the scheme.
 * Only its first call, made while the scheme is still NONE, also sets up the first display; later
 * calls just update the scheme. setAccelerometer and setLeftHanded should run before
 * setControllSheme, because Show and the training hints read accel, leftHanded and showTraining.
 * Callers pass plain player codes and countdown steps that index fixed arrays.
 */
using UnityEngine;

public class TouchControllManager : MonoBehaviour 
{
    int sheme = GlobalVar.CONTROLL_SHEME_NONE;
    public GameObject[] rightHandObjects;
    public GameObject[] leftHandObjects;

    public GameObject[] rightHandObjectsIpad;
    public GameObject[] leftHandObjectsIpad;

    public GameObject[] accelObjects;
    public GameObject startLabel;
    public TweenScale[] accelTweenScale;
    public GameObject[] crashButtons;
    public UILabel crashPcUILabel;
    public GameObject[] training;

    public GameObject[] trainingIpad;
    public GameObject[] trainingPc;

    public GameObject[] crashSplit;
    public GameObject[] crashSplitsmall;
    public GameObject[] finishSplit;

    bool leftHanded;
    bool visible;
    bool accel;
    bool showTraining;

    public UILabel[] readyStartGoLabels; 

    void Start () 
    {
        
    }

    public void setAccelerometer(bool maccel)
    {
        accel = maccel;
    }
	
    public void setControllSheme(int msheme)
    {
         
        // On the first call, showcase mode always waits on the start prompt, a touch scheme shows
        // its controls at once plus any training hints, and every other scheme shows the start
        // prompt.
        if (sheme == GlobalVar.CONTROLL_SHEME_NONE)//start
        {
            // Set before ShowStartLabel and Show run, since both read sheme to pick the text and
            // to decide whether to act at all.
            sheme = msheme;

            if (StatisticsCollector.getShowcase())
            {
                ShowStartLabel(true);
            }
            else if (msheme == GlobalVar.CONTROLL_SHEME_TOUCH)
            {
                Show(true);
                if (showTraining)
                {
                    training[0].SetActive(true);
                    training[1].SetActive(true);
                }
            }
            else
            {
                if (showTraining)
                {
                    ShowStartLabel(true);
                }
                else
                {
                    ShowStartLabel(true);
                }
            }
        }

        sheme = msheme;
    }

    /// <summary>
    /// In showcase mode a touch start shows the controls and hides the prompt. Outside showcase
    /// mode a touch start only stops the accelerometer tween animation.
    /// </summary>
    public void StartClicked(bool showcase)
    {
        if (showcase)
        {
            switch(sheme)
            {
                case GlobalVar.CONTROLL_SHEME_TOUCH:
                    ShowStartLabel(false);
                    Show(true);
                    if(showTraining){
                        training[0].SetActive(true);
                        training[1].SetActive(true);
                    }
                    break;

                // Gamepad hides the prompt in both modes; a scheme other than touch or gamepad
                // leaves everything unchanged.
                case GlobalVar.CONTROLL_SHEME_GAMEPAD:
                    ShowStartLabel(false);
                    break;
            }
        }
        else
        {
             switch(sheme)
            {
                case GlobalVar.CONTROLL_SHEME_TOUCH:
                    stopAccelTween();
                    break;

                case GlobalVar.CONTROLL_SHEME_GAMEPAD:
                    ShowStartLabel(false);
                    break;
            }
        }
       
    }

    public int currentControllSheme()
    {
        return sheme;
    }

    public void ShowStartLabel(bool show)
    {
        if (show)
        {

            // For schemes other than gamepad or touch, the label keeps whatever text it already
            // had when it is shown.
            if (sheme == GlobalVar.CONTROLL_SHEME_GAMEPAD)
            {
                startLabel.GetComponent<UILabel>().text = GlobalVar.START_GAMEPAD;
            }
            else if (sheme == GlobalVar.CONTROLL_SHEME_TOUCH)
            {
                startLabel.GetComponent<UILabel>().text = GlobalVar.START_TOUCH;
            }

            startLabel.SetActive(true);
        }
        else
        {
            startLabel.SetActive(false);
        }

    }
    /// <summary>
    /// Step 1 turns both labels on, steps 2 and 3 only change their text, and step 0 hides them, so
    /// steps are meant to come in order 1, 2, 3, then 0; any other step value does nothing.
    /// </summary>
    public void ShowReadySetGo(int step)
    {
        switch(step)
        {
           case 0 : readyStartGoLabels[0].gameObject.SetActive(false);
                    readyStartGoLabels[1].gameObject.SetActive(false); 
           break;
           
           case 1 : readyStartGoLabels[0].gameObject.SetActive(true);
                    readyStartGoLabels[1].gameObject.SetActive(true);
                    readyStartGoLabels[0].text = "Ready!"; 
                    readyStartGoLabels[1].text = "Ready!"; 
           break;

           case 2 : readyStartGoLabels[0].text = "Ready! Set!";
                    readyStartGoLabels[1].text = "Ready! Set!";
           break;
  
           case 3 : readyStartGoLabels[0].text = "Ready! Set! GO!";
                    readyStartGoLabels[1].text = "Ready! Set! GO!";
           break;
       }
    }

    public void stopAccelTween()
    {
        if (showTraining)
        {
            training[0].SetActive(false);
            training[1].SetActive(false);
        }

        // Disabling each tween stops its animation, and setting the scale back to 1 undoes
        // whatever size it had mid-animation.
        foreach (TweenScale tween in accelTweenScale)
        {
            tween.enabled = false;
            tween.gameObject.transform.localScale = new Vector3(1f,1f,1f);
        }
    }

    public void Show(bool show)
    {
        // Schemes other than touch get no on-screen controls, so the call returns without changing
        // visible.
        if (sheme != GlobalVar.CONTROLL_SHEME_TOUCH){ return; }

	    if (show)
        {
            // Only one set is toggled: the accelerometer objects when accel is on, otherwise the
            // right-hand or left-hand set. Changing accel or handedness while the controls are
            // shown leaves the old set active, so hide them before changing either.
            if (!accel)
            {
                if (!leftHanded)
                {
                    foreach(GameObject item in rightHandObjects)
                    {
                        item.SetActive(true);
                    }
                }
                else
                {
                    foreach(GameObject item in leftHandObjects)
                    {
                        item.SetActive(true);
                    }
                }
            }
            else
            {
                foreach(GameObject item in accelObjects)
                {
                    item.SetActive(true);
                }
            }
        }
        else
        {
            if (!accel)
            {
                if (!leftHanded)
                {
                    foreach(GameObject item in rightHandObjects)
                    {
                        item.SetActive(false);
                    }
                }
                else
                {
                    foreach(GameObject item in leftHandObjects)
                    {
                        item.SetActive(false);
                    }
                }
            }
            else
            {
                foreach(GameObject item in accelObjects)
                {
                    item.SetActive(false);
                }
            }
        }

        visible = show;
    }

    /// <summary>
    /// Players 1 and 2 show that player's large and small crash labels. Players 3 and 4 show one
    /// player's large label and hide its small one. Any other value shows all three large labels
    /// and hides both small ones. Hiding turns off all five.
    /// </summary>
    public void showCrashLabelSplit (bool show, int player)
    {
        if (show)
        {
            if (player == 1) //player 1
            {
                crashSplit[0].SetActive(true);
                crashSplitsmall[0].SetActive(true);
            }
            else if (player == 2) //player 2
            {
                crashSplit[1].SetActive(true);
                crashSplitsmall[1].SetActive(true);
            }
            else if (player == 3) //both player 1
            {
                crashSplit[0].SetActive(true);
                crashSplitsmall[0].SetActive(false);
            }
            else if (player == 4) // both player2
            {
                crashSplit[1].SetActive(true);
                crashSplitsmall[1].SetActive(false);
            }
            else//both
            {
                crashSplit[0].SetActive(true);
                crashSplit[1].SetActive(true);
                crashSplit[2].SetActive(true);
                crashSplitsmall[0].SetActive(false);
                crashSplitsmall[1].SetActive(false);
            }
        }
        else
        {
            crashSplit[0].SetActive(false);
            crashSplit[1].SetActive(false);
            crashSplit[2].SetActive(false);                        
            crashSplitsmall[0].SetActive(false);
            crashSplitsmall[1].SetActive(false);
        }
    }

    public void showFinishLabelSplit (bool show, int player)
    {
        if (show)
        {
            // Any player value other than 1 or 2 shows both finish labels.
            if (player == 1) //player 1
            {
                finishSplit[0].SetActive(true);
            }
            else if (player == 2) //player 2
            {
                finishSplit[1].SetActive(true);
            }
            else//both
            {
                finishSplit[0].SetActive(true);
                finishSplit[1].SetActive(true);
            }
        }
        else
        {
            finishSplit[0].SetActive(false);
            finishSplit[1].SetActive(false);
        }
    }

    public void showCrashLabel(bool show)
    {
        if (show)
        {
            // Touch uses the crash button at index 0, and every other scheme uses index 1, with
            // only gamepad rewriting its label text first. Hiding picks the index from the current
            // scheme, so a scheme change while a button is shown leaves that button up.
            if (sheme == GlobalVar.CONTROLL_SHEME_TOUCH)
            {
                crashButtons[0].SetActive(true);
            }
            else
            {
                if (sheme == GlobalVar.CONTROLL_SHEME_GAMEPAD)
                {
                    crashPcUILabel.text = GlobalVar.RESTART_GAMEPAD;
                }

                crashButtons[1].SetActive(true);
            }
        }
        else
        {
            if (sheme == GlobalVar.CONTROLL_SHEME_TOUCH)
            {
                crashButtons[0].SetActive(false);
            }
            else
            {
                crashButtons[1].SetActive(false);
            }
        }
    }

    public bool isVisible()
    {
        return visible;
    }

    public void setLeftHanded(bool isLeft, int level, int pack)
    {
        leftHanded = isLeft;

        // Training hints turn on only for level values below 3 in the beginning pack. Nothing here
        // sets showTraining back to false, so once on it stays on for this component.
        if (level < 3 && pack == GlobalVar.PACK_BEGINNING)
        {
            showTraining = true;
        }
    }

    void Update () 
    {
    
    }
}
