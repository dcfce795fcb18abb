/*
 * Wraps the saved timer list and save time. The constructor prepares the data first: it creates
 * the list when it is missing and moves a positive legacy SaveTime into NewSaveTime. After that,
 * later members can rely on a non-null list, and the SaveTime property works only with
 * NewSaveTime. Timers are looked up by list position or by TypeTimer, and for a type lookup the
 * first match wins.
 */
using System.Collections.Generic;
using CoreScripts.PlayerData.SaveModels.PlayerDatas;
using Dordevel.Time_Management.Core;

public class PlayerTimersDataWrapper : System.IDisposable
{
    private PlayerTimersData playerTimersData;

    public PlayerTimersDataWrapper(PlayerTimersData playerTimersData)
    {
        this.playerTimersData = playerTimersData;
        if (this.playerTimersData.Timers == null)
        {
            // 10 is only the starting capacity; the list still grows past it.
            this.playerTimersData.Timers = new List<TimerObject>(10);
        }

        // Moves the old SaveTime field into NewSaveTime when it is set, and clears it. A value of
        // 0 or less means the field is unset.
        if (playerTimersData.SaveTime > 0)
        {
            playerTimersData.NewSaveTime = playerTimersData.SaveTime;
            playerTimersData.SaveTime = 0;
        }
    }

    public int GetCountOfTimers => playerTimersData.Timers.Count;

    /// <summary>
    /// An index at or past the end gives null, while a negative index throws.
    /// </summary>
    public TimerObject GetTimer(int index) => index >= playerTimersData.Timers.Count ? null : playerTimersData.Timers[index];

    /// <summary>
    /// Returns the first timer of that type in list order, or null when none matches.
    /// </summary>
    public TimerObject GetTimer(TypeTimer typeTimer) 
    {
        TimerObject timerObj = null;
        for (int i = 0; i < playerTimersData.Timers.Count; i++)
        {
            if (playerTimersData.Timers[i].TypeTimer != typeTimer) continue;
            timerObj = playerTimersData.Timers[i];
            break;
        }

        return timerObj;
    }
        
    public void AddTimer(TimerObject timer) => playerTimersData.Timers.Add(timer);

    /// <summary>
    /// Removes only the first entry equal to timer; when nothing matches, the list is unchanged and
    /// the false result is discarded.
    /// </summary>
    public void RemoveTimer(TimerObject timer) => playerTimersData.Timers.Remove(timer);
    /// <summary>
    /// Returns a new array, so later changes to the list don't alter it.
    /// </summary>
    public TimerObject[] GetAllTimer() => playerTimersData.Timers.ToArray();

    /// <summary>
    /// Maps to NewSaveTime only.
    /// </summary>
    public double SaveTime
    {
        set => playerTimersData.NewSaveTime = value;
        get => playerTimersData.NewSaveTime;
    }

    public void Dispose()
    {
        playerTimersData = null;
    }
}
