/*
 * Drives the game from a Unity MonoBehaviour. Start fills the name lists, creates admins, doctors
 * and two techs, and sets funds, infection and clock values, leaving the state Locked until Unlock
 * sets Playing. While Playing, Update turns real seconds into ten-minute ticks; each tick may add
 * a mail with its task or start a transmission, shifts the infection score, tires or rests techs
 * and reapplies task effects. Infection above loseCondition calls GameOver and 17:00 calls EndDay,
 * both showing results; NextDay resets the clock and relocks. UIManager receives every visible
 * change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GameState { MainMenu, Locked, Playing, Results }
public class Simulator : MonoBehaviour
{
    //UI
    public UIManager UIManager;
    /// <summary>
    /// Each asset is split on '\n' into one entry per line; a trailing newline adds an empty entry,
    /// and CRLF text leaves '\r' on each entry.
    /// </summary>
    public TextAsset AdminNamesText;
    public TextAsset DoctorNamesText;
    public TextAsset TechNamesText;
    public TextAsset TaskNamesText;

    //difficulty
    private int startFunds;
    private int funds;
    private int infectionScore;
    private int infectionRate; // tug of war with above
    private int docEffectiveness;

    //other players
    private List<string> AdminNames = new List<string>();
    private List<string> DoctorNames = new List<string>();
    private List<string> TechNames = new List<string>();
    private List<string> TaskNames = new List<string>();
    /// <summary>
    /// Per tick an active tech loses 0.025 and an idle one gains 0.01; a fresh tech working nonstop
    /// reaches 0 after 40 ticks, which is 6 h 40 min of game time.
    /// </summary>
    private float techFatigueRate = 0.025f;
    private float techRecoveryRate = 0.01f;
    /// <summary>
    /// From the starting 0.8, sixteen task-ticks bring an admin to 0.
    /// </summary>
    private float adminHappinessDecay = 0.05f;
    private int numDocs;
    private int activeDocs;
    private int loseCondition;
    private int numAdmins;
    /// <summary>
    /// Next mail Index; it only increases after Start, so ClearMail can find a mail by it.
    /// </summary>
    private int tMailIndex;
    private int numTechs;
    private int maxTechs;
    private bool transmitting;
    /// <summary>
    /// TryGenerateEvent runs before the countdown in the same tick, so the start tick counts as 1
    /// and the transmission ends when the count reaches 7.
    /// </summary>
    private int transmitTime;
    private int maxTransmitTime;
    /// <summary>
    /// Admin chosen when a transmission starts; its happiness drops to 0 when the countdown ends.
    /// </summary>
    private Admin transmitter;

    //characters
    private List<Admin> Admins = new List<Admin>();
    private List<Doctor> Doctors = new List<Doctor>();
    private List<Tech> Technicians = new List<Tech>();
    private List<TMail> tmails = new List<TMail>();
    private List<Task> tasks = new List<Task>();
    private List<NewsArticle> news = new List<NewsArticle>();

    //time
    private int startHour;
    private int gameDay;
    private int gameHour;
    private int gameMinute;
    public GameState GS = GameState.Locked;
    /// <summary>
    /// Real seconds since the last tick; with timeInterval 3, a six-tick game hour takes a bit over
    /// 18 seconds, and 8:00 to 17:00 takes a bit over 162.
    /// </summary>
    private float gameTime;
    private float timeInterval;

    //consoles
    private int[] appNotifications = new int[5];
    /// <summary>
    /// Order matters: names load before GenerateCharacters and AddTech draw them, and numDocs and
    /// numAdmins are set before GenerateCharacters reads them.
    /// </summary>
    void Start()
    {
        ImportNames();
        string fullText = TaskNamesText.text;
        string[] namesArray = fullText.Split('\n');
        for (int i = 0; i < namesArray.Length; i++)
        {
            TaskNames.Add(namesArray[i]);
        }

        tMailIndex = 0;
        transmitting = false;
        transmitTime = 0;
        maxTransmitTime = 6;
        numTechs = 2;
        maxTechs = 5;
        startFunds = 10000;
        funds = startFunds;
        UIManager.UpdateFunds(funds, numTechs, maxTechs);
        infectionScore = 0;
        infectionRate = 50;
        docEffectiveness = 50;
        loseCondition = 1000;
        // Integer Range excludes its maximum, so there are 5 to 10 doctors; DoctorNames needs at
        // least that many lines.
        numDocs = UnityEngine.Random.Range(5, 11);
        activeDocs = numDocs;
        numAdmins = 20;

        GenerateCharacters();

        for (int i = 0; i < numTechs; i++)
        {
            AddTech();
        }

        startHour = 8;
        gameDay = 0;
        UIManager.UpdateDay(gameDay);
        gameHour = startHour;
        gameMinute = 0;
        gameTime = 0.0f;
        timeInterval = 3.0f;

        InitializeApps();
    }

    void Update()
    {
        switch (GS)
        {
            case GameState.MainMenu:
                break;
            case GameState.Locked:
                break;
            case GameState.Playing:
                gameTime += Time.deltaTime;
                if (gameTime > timeInterval)
                {
                    gameTime = 0;
                    gameMinute += 10;
                    // Minutes step by 10 and hit exactly 60, so every sixth tick starts a new
                    // hour.
                    if (gameMinute >= 60)
                    {
                        gameMinute = 0;
                        gameHour += 1;
                    }

                    TryGenerateEvent();
                    UIManager.UpdateClock(gameHour, gameMinute);

                    // Example: with rate 50, effectiveness 50 and all doctors working, 50 is added
                    // and Ceil(50) removed, so the score holds; with 7 of 10 working, Ceil(35) is
                    // removed and the score grows by 15. activeDocs comes from the previous tick's
                    // CalculateTasks, and numDocs is never below 5.
                    infectionScore += infectionRate;
                    float docPercent = (float)activeDocs / numDocs;
                    infectionScore = Mathf.Max(0, infectionScore - (int)Mathf.Ceil(docEffectiveness * docPercent));

                    foreach (Tech t in Technicians)
                    {
                        if (t.Active)
                        {
                            t.Effectiveness = Mathf.Max(0, t.Effectiveness - techFatigueRate);
                        }
                        else
                        {
                            t.Effectiveness = Mathf.Min(1, t.Effectiveness + techRecoveryRate);
                        }
                    }

                    UIManager.UpdateTechs(Technicians);

                    if (transmitting)
                    {
                        transmitTime++;
                        if (transmitTime > maxTransmitTime)
                        {
                            transmitting = false;
                            UIManager.ClearTransmit();
                            transmitTime = 0;
                            transmitter.Happiness = 0;
                            UIManager.UpdateNotifications(2, 0);
                        }
                    }

                    // Runs after the infection step, so doctors idled by new tasks only weaken the
                    // reduction from the next tick.
                    CalculateTasks();
                    if (infectionScore > loseCondition)
                    {
                        GameOver();
                    }
                }

                // Checked every frame, outside the tick. EndDay and GameOver leave Playing, so it
                // fires once, and not after a GameOver in the same frame.
                if (GS == GameState.Playing && gameHour >= 17)
                {
                    EndDay();
                }

                break;
            case GameState.Results:
                break;
        }
    }
    
    /// <summary>
    /// Names are removed as characters are created, so they stay distinct while lines last; on an
    /// empty list Random.Range(0, 0) returns 0 and indexing the list throws.
    /// </summary>
    void ImportNames()
    {
        string fullText = AdminNamesText.text;
        string[] namesArray = fullText.Split('\n');
        for (int i = 0; i < namesArray.Length; i++)
        {
            AdminNames.Add(namesArray[i]);
        }

        fullText = DoctorNamesText.text;
        namesArray = fullText.Split('\n');
        for (int i = 0; i < namesArray.Length; i++)
        {
            DoctorNames.Add(namesArray[i]);
        }

        fullText = TechNamesText.text;
        namesArray = fullText.Split('\n');
        for (int i = 0; i < namesArray.Length; i++)
        {
            TechNames.Add(namesArray[i]);
        }
    }

    /// <summary>
    /// Each task with an Admin owner costs that admin 0.05 happiness per tick. The owner is found
    /// by Name and clamped at 0. A doctor, found by Name too, stops working while a task of theirs
    /// is open, and activeDocs counts the doctors still working.
    /// </summary>
    void CalculateTasks()
    {
        // Every doctor is set active first, so one whose tasks are all cleared works again this
        // tick.
        foreach (Doctor d in Doctors)
        {
            d.Active = true;
        }

        foreach (Task t in tasks)
        {
            if (t.Owner is Admin)
            {
                // Stops at the first admin with the owner's name; an admin owning two tasks loses
                // 0.1 per tick.
                foreach (Admin a in Admins)
                {
                    if (a.Name == t.Owner.Name)
                    {
                        a.Happiness = Mathf.Max(0, a.Happiness - adminHappinessDecay);
                        break;
                    }
                }
            }
            else if (t.Owner is Doctor)
            {
                foreach (Doctor d in Doctors)
                {
                    if (d.Name == t.Owner.Name)
                    {
                        d.Active = false;
                        break;
                    }
                }
            }
        }

        activeDocs = 0;
        foreach (Doctor d in Doctors)
        {
            if (d.Active)
            {
                activeDocs++;
            }
        }
    }

    void InitializeApps()
    {
        for (int i = 0; i < appNotifications.Length; i++)
        {
            appNotifications[i] = 0;
            UIManager.UpdateNotifications(i, appNotifications[i]);
        }
    }

    void GenerateCharacters()
    {
        //generate admins
        for (int i = 0; i < numAdmins; i++)
        {
            Admin ad = new Admin();
            // Removing the drawn name keeps admin names distinct, which the Name lookups rely on.
            int r = UnityEngine.Random.Range(0, AdminNames.Count);
            ad.Name = AdminNames[r];
            AdminNames.RemoveAt(r);
            // At 0.8, an active admin pays 850 at EndDay.
            ad.Happiness = 0.8f;
            ad.Active = true;
            Admins.Add(ad);
        }

        //generate docs
        for (int i = 0; i < numDocs; i++)
        {
            Doctor d = new Doctor();
            int r = UnityEngine.Random.Range(0, DoctorNames.Count);
            d.Name = DoctorNames[r];
            DoctorNames.RemoveAt(r);
            d.Active = true;
            Doctors.Add(d);
        }
    }

    /// <summary>
    /// Random.Range(1, 7) gives 1 to 6, so with no transmission running there is a 1 in 6 chance of
    /// starting one instead of a mail, and the admin flag is then ignored; while a transmission
    /// runs, every call makes a mail.
    /// </summary>
    void GenerateEvent(bool admin)
    {
        if (!transmitting && UnityEngine.Random.Range(1, 7) == 1)
        {
            transmitting = true;
            transmitTime = 0;
            transmitter = Admins[UnityEngine.Random.Range(0, Admins.Count)];
            UIManager.UpdateNotifications(2, 1);
        }
        else
        {
            NPC sender;
            if (admin)
            {
                sender = Admins[UnityEngine.Random.Range(0, Admins.Count)];
            }
            else
            {
                sender = Doctors[UnityEngine.Random.Range(0, Doctors.Count)];
            }

            UIManager.UpdateNotifications(0, UIManager.GetNotificationCount(0) + 1);
            TMail tm = new TMail();
            // Titles may repeat, so one sender can have two open mails with the same title.
            string tmTitle = TaskNames[UnityEngine.Random.Range(0, TaskNames.Count)];
            tm.Title = tmTitle;
            tm.Sender = sender;
            tm.Content = tmTitle;
            tm.Task = true;
            tm.Index = tMailIndex;
            tMailIndex++;
            tmails.Add(tm);
            Task task = new Task();
            task.Title = tmTitle;
            task.Owner = sender;
            tasks.Add(task);
            UIManager.UpdateMail(tmails);
        }
    }

    /// <summary>
    /// Removes the mail with this Index and its task. An index that matches no mail changes
    /// nothing.
    /// </summary>
    public void ClearMail(int mailIndex)
    {
        TMail tm = tmails.Find(m => m.Index == mailIndex);
        if (tm == null)
        {
            return;
        }

        tmails.Remove(tm);
        // Takes the first task matching Owner by reference and Title; if none matches,
        // Remove(null) leaves the list unchanged.
        tasks.Remove(tasks.Find(t => t.Owner == tm.Sender && t.Title == tm.Title));
        UIManager.UpdateNotifications(0, UIManager.GetNotificationCount(0) - 1);
        UIManager.UpdateMail(tmails);
    }

    /// <summary>
    /// Per tick: day 0 makes an event about half the time, with senders split evenly; day 1 half
    /// the time, with 2 in 3 admin senders; day 2 two in 3, with 3 in 4 admin; days 3 and 4 five in
    /// 6, with 3 in 5 admin; later days make none.
    /// </summary>
    void TryGenerateEvent()
    {
        switch (gameDay)
        {
            case 0:
                if (UnityEngine.Random.Range(1.0f, 3.0f) > 2)
                {
                    if (UnityEngine.Random.Range(1, 3) == 1)
                    {
                        GenerateEvent(true);
                    }
                    else
                    {
                        GenerateEvent(false);
                    }
                }
                break;
            case 1:
                if (UnityEngine.Random.Range(1, 3) == 1)
                {
                    if (UnityEngine.Random.Range(1, 4) == 1)
                    {
                        GenerateEvent(false);
                    }
                    else
                    {
                        GenerateEvent(true);
                    }
                }
                break;
            case 2:
                if (UnityEngine.Random.Range(1, 4) != 1)
                {
                    if (UnityEngine.Random.Range(1, 5) == 1)
                    {
                        GenerateEvent(false);
                    }
                    else
                    {
                        GenerateEvent(true);
                    }
                }
                break;
            case 3:
                if (UnityEngine.Random.Range(1, 7) != 1)
                {
                    if (UnityEngine.Random.Range(1, 6) > 2)
                    {
                        GenerateEvent(true);
                    }
                    else
                    {
                        GenerateEvent(false);
                    }
                }
                break;
            case 4:
                if (UnityEngine.Random.Range(1, 7) != 1)
                {
                    if (UnityEngine.Random.Range(1, 6) > 2)
                    {
                        GenerateEvent(true);
                    }
                    else
                    {
                        GenerateEvent(false);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Expects at least 10000 funds and numTechs below maxTechs, the test UpdateFunds uses for the
    /// hire button; nothing here checks it.
    /// </summary>
    public void BuyTech()
    {
        funds -= 10000;
        numTechs += 1;
        UIManager.UpdateFunds(funds, numTechs, maxTechs);
        AddTech();
    }

    void AddTech()
    {
        // New techs start idle at full effectiveness, named from TechNames with that name removed.
        Tech t = new Tech();
        int r = UnityEngine.Random.Range(0, TechNames.Count);
        t.Name = TechNames[r];
        TechNames.RemoveAt(r);
        t.Effectiveness = 1.0f;
        t.Active = false;
        Technicians.Add(t);
        UIManager.UpdateTechList(Technicians);
    }

    /// <summary>
    /// The clock goes back to 8:00 AM, also after a game over in mid-hour. Infection and admin
    /// happiness carry over to the next day.
    /// </summary>
    public void NextDay()
    {
        foreach (Tech t in Technicians)
        {
            t.Effectiveness = 1.0f;
        }

        gameHour = startHour;
        gameMinute = 0;
        gameDay += 1;
        UIManager.UpdateClock(gameHour, gameMinute);
        UIManager.UpdateDay(gameDay);
        news.Clear();
        GS = GameState.Locked;
    }

    public void EndDay()
    {
        // Each active admin pays 50 plus 1000 times happiness, truncated: 0.5 gives 550 and 0
        // still gives 50.
        foreach (Admin ad in Admins)
        {
            if (ad.Active)
            {
                funds += 50 + (int)(1000 * ad.Happiness);
            }
        }

        UIManager.UpdateFunds(funds, numTechs, maxTechs);

        GS = GameState.Results;
        UIManager.ShowResults();
    }

    public void GameOver()
    {
        // Shows the same results screen as EndDay, but pays no admins.
        GS = GameState.Results;
        UIManager.ShowResults();
    }

    public void Unlock()
    {
        UIManager.UpdateClock(gameHour, gameMinute);
        GS = GameState.Playing;
    }
}
