/*
 * Fills a statistics screen when it is enabled: labels 1 to 5 get stored counts, 6 to 8 get
 * formatted durations, and 9 and 10 get flip counts with an "X" suffix. Label 0 is refreshed every
 * frame as the stored in-game total plus the Timer's live session time.
 */
using UnityEngine;

public class StatisticsController : MonoBehaviour 
{
    public UILabel[] labels;

    public Timer mtimer;

    float inGameSavedTime = -1;

    void OnEnable()
    {
        labels[1].text = ""+StatisticsCollector.getCoins();
        labels[2].text = ""+StatisticsCollector.getSecrets();
        labels[3].text = ""+StatisticsCollector.getCrashed();
        labels[4].text = ""+StatisticsCollector.getFinished();
        labels[5].text = ""+StatisticsCollector.getRestarted();
        
        labels[6].text = convertTime(StatisticsCollector.getAirTime());
        labels[7].text = convertTime(StatisticsCollector.getBackWheelieTime());
        labels[8].text = convertTime(StatisticsCollector.getFrontWheelieTime());

        labels[9].text = StatisticsCollector.getBackFlips()+"X";
        labels[10].text = StatisticsCollector.getFrontFlips()+"X";
    }

    void Start () 
    {
    }

    void Update ()
    {
        // The stored total is read only once, on the first frame; -1 marks it as not yet read.
        if (inGameSavedTime < 0)
        {
            inGameSavedTime = StatisticsCollector.getInGameTime();
        }

        labels[0].text = convertTime(inGameSavedTime + mtimer.inGameTime);
    }

    string convertTime (float time)
    {
        // Example: 3725.456 seconds gives 01:02:05.45, and under an hour the hours field is
        // dropped, so 125.456 gives 02:05.45.
        int hours = (int)(time/3600);
        int minutes = (int)((time/60) % 60);
        int seconds = (int)(time % 60);
        int fraction = (int)(time * 100) % 100;

        if (hours > 0)
        {
            return  string.Format("{0:00}:{1:00}:{2:00}.{3:00}", hours,minutes,seconds,fraction );
        }
        else 
        {
            return  string.Format("{0:00}:{1:00}.{2:00}", minutes,seconds,fraction );
        }
    }
}
