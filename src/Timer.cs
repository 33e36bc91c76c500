/*
 * Measures a run's play time and shows it on a label with millisecond precision while running. It
 * also builds up air and wheelie durations, plus the total time since the component started.
 * StartTimer, PauseTimer, ResumeTimer and StopTimer drive the run clock through the go flag, and
 * setState switches which trick duration grows, pausing the previous one. Player1Finished and
 * PLayer2Finished snapshot the current time for split-screen results, and the best-split getters
 * compare those snapshots with the live time.
 */
using UnityEngine;

public class Timer : MonoBehaviour 
{
    public UILabel label;
    /// <summary>
    /// Holds the last value passed to setState; Update reads it to pick which trick duration to
    /// advance.
    /// </summary>
    int state = GlobalVar.STATE_NONE;
    public float playTime;
    public float inAirTime;
    public float frontWheelieTime;
    public float backWheelieTime;

    public float inGameTime;

    bool go;
    int minutes;
    int seconds;
    int fraction;
    float startTime;
    float pTime;
    /// <summary>
    /// Each trick keeps a start and pause pair: the start is backdated by the paused amount, so the
    /// duration resumes where it left off instead of resetting.
    /// </summary>
    float inAirStart;
    float inAirPause;
    float frontWheelieStart;
    float frontWheeliePause;
    float backWheelieStart;
    float backWheeliePause;
    float inGameTimeStart;

    float playTimePLayer2 = 0;
    float playTimePLayer1 = 0;
    string playTimeP1string;
    string playTimeP2string;

    void Start () 
    {
        inGameTimeStart = Time.time;
        if(label != null) label.text = "00:00.000";
    }

    public void Hide(bool hide)
    {
        if (hide)
        {
            label.gameObject.SetActive(false);
        }
        else 
        {
             label.gameObject.SetActive(true);
        }
    }

    public void PLayer2Finished()
    {
        playTimePLayer2 = playTime;
        playTimeP2string = getCurrentTime();
    }

    public float getPlayer2Time()
    {
        return playTimePLayer2;
    }

    public void Player1Finished()
    {
        playTimePLayer1 = playTime;
        playTimeP1string = getCurrentTime();
    }

    public float getPlayer1Time()
    {
        return playTimePLayer1;
    }

    /// <summary>
    /// Returns the first stored player time that is nonzero and below the live play time, checking
    /// player 1 before player 2; zero means that player has not finished. With player 1 at 40,
    /// player 2 at 35 and playTime at 50, the result is 40, not the smaller 35.
    /// </summary>
    public float getBestTimeSplitFloat()
    {
        if (playTimePLayer1 != 0 && playTimePLayer1 < playTime)
        {
            return playTimePLayer1;
        }
        else if (playTimePLayer2 != 0 && playTimePLayer2 < playTime)
        {
            return playTimePLayer2;
        }
        else
        {
            return playTime;
        }

    }

    /// <summary>
    /// Makes the same choice as getBestTimeSplitFloat but returns the formatted string captured at
    /// finish.
    /// </summary>
    public string getBestTimeSplit()
    {
        if (playTimePLayer1 != 0 && playTimePLayer1 < playTime)
        {
            return playTimeP1string;
        }
        else if (playTimePLayer2 != 0 && playTimePLayer2 < playTime)
        {
            return playTimeP2string;
        }
        else
        {
            return getCurrentTime();
        }
    
    }

    void Update ()
    {
        if (go)
        {
            playTime = Time.time-startTime;
            minutes = (int)(playTime/ 60);
            seconds = (int)(playTime % 60);
            // Example: playTime 75.25 gives 01:15.250. Minutes are not wrapped at 60, so past an
            // hour the label reads 61:00.000 and so on.
            fraction = (int)(playTime * 1000) % 1000;

            label.text =  string.Format("{0:00}:{1:00}.{2:000}", minutes,seconds,fraction );

            switch(state)
            {
                case GlobalVar.STATE_INAIR:
                     inAirTime = Time.time-inAirStart;
                break;

                case GlobalVar.STATE_BACKWHEELIE:
                    backWheelieTime = Time.time-backWheelieStart;
                break;

                case GlobalVar.STATE_FRONTWHEELIE:
                    frontWheelieTime = Time.time-frontWheelieStart;
                break;
            }
        }

        // Runs whether or not go is set, so it also counts paused time; StatisticsController adds
        // it to the saved total.
        inGameTime = Time.time-inGameTimeStart;
    }

    public void StartTimer()
    {
        label.gameObject.SetActive(true);
        startTime = Time.time;
        go = true;
    }

    public void StopTimer()
    {
        go = false;
    }

    public void ResumeTimer()
    {
        label.gameObject.SetActive(true);
        // Backdating startTime by pTime makes playTime continue from the paused value; without a
        // PauseTimer call first, pTime is zero or left from an earlier pause.
        startTime=Time.time- pTime;
        go = true;
    }

    public void PauseTimer()
    {
        pTime=Time.time-startTime; 
        label.gameObject.SetActive(false);
        go = false;       
    }

    public bool isPLaying()
    {
        return go;
    }

    public string getCurrentTime()
    {
        // Uses the fields last set by Update, so it shows the latest frame while running and the
        // frozen value after a stop.
        return string.Format("{0:00}:{1:00}.{2:000}", minutes,seconds,fraction );
    }

    public float getCurrentTimeFloat()
    {
        return playTime;
    }

    void StartInAirTimer()
    {
        inAirStart=Time.time-inAirPause;
    }

    void PauseInAirTimer()
    {
        inAirPause = Time.time-inAirStart;
    }

    void StartBackTimer()
    {
        backWheelieStart=Time.time-backWheeliePause;
    }

    void PauseBackTimer()
    {
        backWheeliePause = Time.time-backWheelieStart;
    }


    void StartFrontTimer()
    {
        frontWheelieStart=Time.time-frontWheeliePause;
    }

    void PauseFrontTimer()
    {
        frontWheeliePause = Time.time-frontWheelieStart;
    }

    public void setState(int mstate)
    {
        // Pausing the previous state first stores its built-up duration, which the matching Start
        // call later uses to resume it.
        switch(state)
        {
            case GlobalVar.STATE_INAIR:
                 PauseInAirTimer();
            break;

            case GlobalVar.STATE_BACKWHEELIE:
                 PauseBackTimer();
            break;

            case GlobalVar.STATE_FRONTWHEELIE:
                 PauseFrontTimer();
            break;
        }

        switch(mstate)
        {
            case GlobalVar.STATE_INAIR:
                StartInAirTimer();
            break;

            case GlobalVar.STATE_BACKWHEELIE:
                 StartBackTimer();
            break;

            case GlobalVar.STATE_FRONTWHEELIE:
                StartFrontTimer();
            break;
        }


        state = mstate;
    }
}
