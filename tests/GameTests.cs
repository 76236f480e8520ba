/*
 * Plays whole games through Player.Run with a fixed Random seed per test, reading results from
 * UIManager fields, the scene tree and, by reflection, private Simulator fields. Tick and PlayDay
 * move time by issuing wait 1 until the shown clock changes or the results appear, so the tests
 * follow the clock text rather than frame counts. Each test builds its own Player right after
 * seeding, so all draws made during Start repeat from run to run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Plays the game through the example's scene and commands, with the real Simulator and UIManager.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Same folder Program reads, next to the test binary.
    /// </summary>
    private static readonly string NamesFolder = Path.Combine(AppContext.BaseDirectory, "Names");

    [Fact]
    public void StartShowsFundsHireButtonTechsAndNoBadges()
    {
        Player player = NewPlayer(1);
        UIManager ui = player.UI;
        // Opening the techs app makes the hire button and tech panels active in the hierarchy.
        player.Run("open 3");
        Assert.Equal("10000", ui.FundsText.text);
        Assert.True(ui.HireTechButton.activeInHierarchy);
        // Tech panels are siblings of the hire button under TechList, picked out by name prefix.
        List<Transform> techs = Children(ui.HireTechButton.transform.parent, "TechPanel");
        Assert.Equal(2, techs.Count);
        foreach (Transform tech in techs)
        {
            Assert.Contains(TextOf(tech, "Name"), NamesIn("TechNames.txt"));
            Assert.Equal("Idle", TextOf(tech, "Status"));
        }

        // activeSelf is checked, so a badge counts as shown even while its parents are hidden.
        Assert.All(ui.NotificationBadges, badge => Assert.False(badge.activeSelf));
    }

    [Fact]
    public void UnlockPlaysTicksTransmissionsAndMail()
    {
        Player player = NewPlayer(2);
        UIManager ui = player.UI;
        // Waiting on the lock screen must leave TimeText unset.
        player.Run("wait 10");
        Assert.Null(ui.TimeText.text);
        player.Run("unlock");
        Assert.Equal("8:00 AM", ui.TimeText.text);
        // One tick moves the clock ten minutes, 8:00 to 8:10.
        Tick(player);
        Assert.Equal("8:10 AM", ui.TimeText.text);

        // A transmission shows badge 2 on its first tick and lapses on its 7th.
        while (!ui.NotificationBadges[2].activeSelf)
        {
            Tick(player);
        }

        // These five ticks are the transmission's ticks 2 to 6; the tick after the loop is tick 7,
        // where the badge must be gone.
        for (int i = 0; i < 5; i++)
        {
            Tick(player);
            Assert.True(ui.NotificationBadges[2].activeSelf);
        }

        Tick(player);
        Assert.False(ui.NotificationBadges[2].activeSelf);

        player.Run("open 0");
        List<Transform> mails = Children(ui.MailList.transform, "MailPanel");
        Assert.NotEmpty(mails);
        // The mail badge count must equal the number of mail panels.
        Assert.Equal(mails.Count, ui.GetNotificationCount(0));
        // Console is captured because selecting is expected to write exactly the panel's name and
        // a newline; the old writer is restored before asserting.
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        // Panel names are "MailPanel N", so the second word is the number select takes.
        player.Run("select " + mails[0].name.Split(' ')[1]);
        Console.SetOut(console);
        Assert.Equal(mails[0].name + Environment.NewLine, log.ToString());
    }

    [Fact]
    public void MailLeftOpenEndsInGameOverWithinTheWeek()
    {
        Player player = NewPlayer(3);
        PlayDay(player, false);
        // Mail is never cleared; a day ending at 5:00 PM is a normal end, so up to four more days
        // are played, stopping when a day ends at any other time.
        for (int day = 1; day < 5 && player.UI.TimeText.text == "5:00 PM"; day++)
        {
            player.Run("next");
            PlayDay(player, false);
        }

        Assert.True(player.UI.ResultsScreen.activeSelf);
        Assert.NotEqual("5:00 PM", player.UI.TimeText.text);
        // Next after that ending must still start a new day at 8:00 AM.
        player.Run("next");
        Assert.Equal("8:00 AM", player.UI.TimeText.text);
    }

    [Fact]
    public void ClearingMailRemovesItsPanelAndTaskOnce()
    {
        Player player = NewPlayer(4);
        UIManager ui = player.UI;
        List<string> doctors = NamesIn("DoctorNames.txt");
        player.Run("unlock");
        player.Run("open 0");
        // Two doctors with mail: each of them is off work, not just the first on the roster.
        while (DoctorsWithMail(player, doctors).Count < 2)
        {
            Tick(player);
        }

        // An extra tick lies between the second doctor's mail and the off-work check.
        Tick(player);
        AssertDoctorsWithMailAreOffWork(player, doctors);
        string first = Children(ui.MailList.transform, "MailPanel")[0].name;
        int count = ui.GetNotificationCount(0);
        // Find must return null right after Run, so the cleared panel has already left MailList.
        player.Run("clear " + first.Split(' ')[1]);
        Assert.Null(ui.MailList.transform.Find(first));
        Assert.Equal(count - 1, ui.GetNotificationCount(0));
        // Clearing the same number again and clearing a number never used must give the same
        // screen and leave the count alone: a mail is removed once only.
        string screen = player.Run("clear " + first.Split(' ')[1]);
        Assert.Equal(screen, player.Run("clear 999"));
        Assert.Equal(count - 1, ui.GetNotificationCount(0));

        // Once all mail is cleared and a tick passes, the off-work count must again match the
        // doctors still holding mail.
        ClearAllMail(player);
        Tick(player);
        AssertDoctorsWithMailAreOffWork(player, doctors);
    }

    [Fact]
    public void PaydayPaysAdminsAndBringsBackTheHireButtonBelowFiveTechs()
    {
        Player player = NewPlayer(5);
        UIManager ui = player.UI;
        player.Run("open 3");
        // Two techs at start, so the hires make 3, 4 and 5, each costing 10000 funds.
        for (int techs = 3; techs <= 5; techs++)
        {
            int funds = int.Parse(ui.FundsText.text);
            player.Run("hire");
            Assert.Equal(funds - 10000, int.Parse(ui.FundsText.text));
            Assert.Equal(techs, Children(ui.HireTechButton.transform.parent, "TechPanel").Count);
            if (techs == 3)
            {
                // Right after the first hire the button is hidden, though the techs app is open.
                Assert.False(ui.HireTechButton.activeSelf);
            }

            PlayDay(player, true);
            int pay = 0;
            foreach (Admin admin in (List<Admin>)Field(player, "Admins"))
            {
                // Expected pay per admin is 50 plus 1000 × happiness, truncated, e.g. happiness
                // 0.5 gives 550; the day's fund change must equal this sum.
                pay += 50 + (int)(1000 * admin.Happiness);
            }

            Assert.InRange(pay, 1000, 17000);
            Assert.Equal(funds - 10000 + pay, int.Parse(ui.FundsText.text));
            Assert.True(funds - 10000 + pay >= 10000);
            // The button must come back at day's end only while fewer than five techs are hired.
            Assert.Equal(techs < 5, ui.HireTechButton.activeSelf);
            player.Run("next");
        }
    }

    [Fact]
    public void NextDayShowsTheNewDayAtEightLocked()
    {
        Player player = NewPlayer(6);
        UIManager ui = player.UI;
        Assert.Equal("Monday", ui.LockDayText.text);
        Assert.Equal("Mon", ui.DayText.text);
        PlayDay(player, true);
        // The results text names day 0 before next and day 1 after it.
        Assert.Equal("Day 0 Results:", ui.ResultsText.text);
        player.Run("next");
        Assert.Equal("Tuesday", ui.LockDayText.text);
        Assert.Equal("Tues", ui.DayText.text);
        Assert.Equal("Day 1 Results:", ui.ResultsText.text);
        Assert.False(ui.ResultsScreen.activeSelf);
        Assert.Equal("8:00 AM", ui.TimeText.text);
        // wait on the locked screen returns the whole screen, with the lock screen drawn and the
        // clock still.
        Assert.Contains("LockDayText: Tuesday", player.Run("wait 10"));
        Assert.Equal("8:00 AM", ui.TimeText.text);
        player.Run("unlock");
        Tick(player);
        Assert.Equal("8:10 AM", ui.TimeText.text);
    }

    [Fact]
    public void CloseAppsAndHiddenOrBadCommandsChangeNothing()
    {
        Player player = NewPlayer(7);
        UIManager ui = player.UI;
        // Each refused command must leave the drawn screen exactly as it was.
        string screen = player.Screen();
        Assert.Equal("The hire button is not shown.\n", player.Run("hire"));
        Assert.Equal("The results screen is not shown.\n", player.Run("next"));
        Assert.Equal("The mail app is not open.\n", player.Run("clear 0"));
        Assert.Equal("open needs a number: open x\n", player.Run("open x"));
        Assert.Equal("There is no app 5.\n", player.Run("open 5"));
        Assert.StartsWith("Unknown command: dance", player.Run("dance"));
        Assert.Equal(screen, player.Screen());

        player.Run("open 0");
        player.Run("open 3");
        // close must hide every open app, giving back the starting screen.
        player.Run("close");
        Assert.Equal(screen, player.Screen());
    }

    private static Player NewPlayer(int seed)
    {
        // Random keeps one static generator, so the seed is set just before the constructor for
        // its draws to repeat.
        UnityEngine.Random.InitState(seed);
        return new Player(NamesFolder);
    }

    /// <summary>
    /// Plays frames until the clock moves or the results show.
    /// </summary>
    private static void Tick(Player player)
    {
        string time = player.UI.TimeText.text;
        // Also stops at the results screen, where the clock may not move again; without that check
        // the loop would never end. Each wait 1 is 50 frames, so the clock is checked once a game
        // second.
        while (player.UI.TimeText.text == time && !player.UI.ResultsScreen.activeSelf)
        {
            player.Run("wait 1");
        }
    }

    /// <summary>
    /// Unlocks the day and plays it to the results, clearing each mail as it comes if asked.
    /// </summary>
    private static void PlayDay(Player player, bool clearMail)
    {
        player.Run("unlock");
        // The mail app stays open so clear is accepted and the mail panels are active.
        player.Run("open 0");
        while (!player.UI.ResultsScreen.activeSelf)
        {
            Tick(player);
            if (clearMail)
            {
                ClearAllMail(player);
            }
        }
    }

    private static void ClearAllMail(Player player)
    {
        foreach (Transform mail in Children(player.UI.MailList.transform, "MailPanel"))
        {
            player.Run("clear " + mail.name.Split(' ')[1]);
        }
    }

    /// <summary>
    /// Each doctor with open mail is off work, and every other doctor works.
    /// </summary>
    private static void AssertDoctorsWithMailAreOffWork(Player player, List<string> doctors)
    {
        // activeDocs must equal numDocs minus the number of distinct doctors with open mail.
        Assert.Equal((int)Field(player, "numDocs") - DoctorsWithMail(player, doctors).Count, (int)Field(player, "activeDocs"));
    }

    private static HashSet<string> DoctorsWithMail(Player player, List<string> doctors)
    {
        HashSet<string> busy = new HashSet<string>();
        foreach (Transform mail in Children(player.UI.MailList.transform, "MailPanel"))
        {
            // Only senders on the doctor roster count, and the HashSet counts a doctor with
            // several mails once.
            if (doctors.Contains(TextOf(mail, "MailSender")))
            {
                busy.Add(TextOf(mail, "MailSender"));
            }
        }

        return busy;
    }

    private static List<Transform> Children(Transform parent, string namePrefix)
    {
        List<Transform> children = new List<Transform>();
        foreach (Transform child in parent)
        {
            if (child.name.StartsWith(namePrefix))
            {
                children.Add(child);
            }
        }

        return children;
    }

    private static string TextOf(Transform panel, string childName)
    {
        // Throws if the child is missing, so callers pass names the panels are built with.
        return panel.Find(childName).GetComponent<Text>().text;
    }

    private static List<string> NamesIn(string file)
    {
        // One entry per '\n'; a trailing newline adds an empty entry.
        return new List<string>(File.ReadAllText(Path.Combine(NamesFolder, file)).Split('\n'));
    }

    private static object Field(Player player, string name)
    {
        // Reads a non-public instance field of the Simulator; an unknown name makes GetField
        // return null and the call throw.
        return typeof(Simulator).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(player.Simulator);
    }
}
