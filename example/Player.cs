/*
 * Builds a Unity-style scene tree in code, puts a Simulator and a UIManager on one object, fills
 * their fields with the built objects and name texts, then runs their private Start methods by
 * reflection. Run parses a typed command. Click then checks that the matching button or panel is
 * active in the hierarchy before it calls into the Simulator or UIManager, and Screen prints the
 * active tree. Destroyed objects leave the tree only at Object.RemoveDestroyed, so the player
 * calls it after Start, after each frame of wait and after each command; without those calls
 * destroyed panels would still be drawn and found.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the Unity player's part and no more: builds the scene in code in place of the scene file,
/// starts the scripts, plays frames and turns typed commands into the clicks a player makes.
/// </summary>
public class Player
{
    /// <summary>
    /// Frames played in one second of the game, where a tick is 3 s.
    /// </summary>
    private const int FramesPerSecond = 50;
    /// <summary>
    /// Order matters: index i names app i, so open N, badge i and AppPanels child i all follow this
    /// list, and the constructor relies on Mail at 0 and Techs at 3.
    /// </summary>
    private static readonly string[] AppNames = { "Mail", "News", "Transmit", "Techs", "Requests" };
    /// <summary>
    /// Commands that need a non-negative integer as second word; Run refuses them otherwise, before
    /// Click is reached.
    /// </summary>
    private static readonly List<string> NumberedCommands = new List<string> { "wait", "open", "select", "clear" };
    private Simulator simulator;
    private UIManager ui;
    private GameObject canvas;
    private GameObject appIcons;
    private GameObject lockScreen;
    private GameObject unlockButton;
    private GameObject nextDayButton;

    /// <summary>
    /// namesFolder must hold the four name files, and File.ReadAllText throws if any is missing.
    /// Every object and field is set before the two Start calls at the end.
    /// </summary>
    public Player(string namesFolder)
    {
        GameObject game = new GameObject("Game");
        simulator = game.AddComponent<Simulator>();
        ui = game.AddComponent<UIManager>();
        simulator.UIManager = ui;
        simulator.AdminNamesText = new TextAsset(File.ReadAllText(Path.Combine(namesFolder, "AdminNames.txt")));
        simulator.DoctorNamesText = new TextAsset(File.ReadAllText(Path.Combine(namesFolder, "DoctorNames.txt")));
        simulator.TechNamesText = new TextAsset(File.ReadAllText(Path.Combine(namesFolder, "TechNames.txt")));
        simulator.TaskNamesText = new TextAsset(File.ReadAllText(Path.Combine(namesFolder, "TaskNames.txt")));

        // Canvas has no parent, so it is the root Screen draws from; the prefabs added later with
        // no parent are never drawn.
        canvas = Add("Canvas", null);
        GameObject mainScreen = Add("MainScreen", canvas);
        ui.DayText = AddText("DayText", mainScreen);
        ui.TimeText = AddText("TimeText", mainScreen);
        ui.FundsText = AddText("FundsText", mainScreen);
        appIcons = Add("AppIcons", mainScreen);
        ui.AppPanels = Add("AppPanels", canvas);
        ui.NotificationBadges = new GameObject[AppNames.Length];
        for (int i = 0; i < AppNames.Length; i++)
        {
            // App i's icon carries badge i.
            ui.NotificationBadges[i] = Add("NotificationBadge", Add(AppNames[i] + "Icon", appIcons));
            AddText("Count", ui.NotificationBadges[i]);
            // Panels start inactive, so opening app i is a SetActive(true) on AppPanels child i.
            Add(AppNames[i] + "App", ui.AppPanels).SetActive(false);
        }

        // GetChild(0) is MailApp and GetChild(3) TechsApp, following AppNames, so MailList and the
        // hire button are active in the hierarchy only while their app is open, which the clear
        // and hire checks rely on.
        ui.MailList = Add("MailList", ui.AppPanels.transform.GetChild(0).gameObject);
        ui.HireTechButton = Add("HireTechButton", Add("TechList", ui.AppPanels.transform.GetChild(3).gameObject));
        lockScreen = Add("LockScreen", canvas);
        ui.LockDayText = AddText("LockDayText", lockScreen);
        unlockButton = Add("UnlockButton", lockScreen);
        ui.ResultsScreen = Add("ResultsScreen", canvas);
        ui.ResultsText = AddText("ResultsText", ui.ResultsScreen);
        nextDayButton = Add("NextDayButton", ui.ResultsScreen);
        // With the results screen hidden, its NextDayButton is inactive in the hierarchy and next
        // is refused.
        ui.ResultsScreen.SetActive(false);

        // The prefabs stay outside the scene.
        ui.TechPanel = Add("TechPanel", null);
        AddText("Name", ui.TechPanel);
        AddText("Status", ui.TechPanel);
        // Effectiveness carries the only Image built here, which Draw prints as fill and colour.
        Add("Effectiveness", ui.TechPanel).AddComponent<Image>();
        ui.MailPanel = Add("MailPanel", null);
        AddText("MailTitle", ui.MailPanel);
        AddText("MailContent", ui.MailPanel);
        AddText("MailSender", ui.MailPanel);

        // The simulator's Start runs before the UI's, and RemoveDestroyed then ends this first
        // frame before any Screen call.
        Call(simulator, "Start");
        Call(ui, "Start");
        Object.RemoveDestroyed();
    }

    public Simulator Simulator
    {
        get
        {
            return simulator;
        }
        set
        {
            simulator = value;
        }
    }

    public UIManager UI
    {
        get
        {
            return ui;
        }
        set
        {
            ui = value;
        }
    }

    /// <summary>
    /// Carries out one command and returns what the console shows: the screen, or one line where
    /// the command does nothing.
    /// </summary>
    public string Run(string line)
    {
        // Empty entries are dropped, so "  open   3 " gives open and 3; an empty line gives
        // command "", which falls to the unknown-command message.
        string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        int number = 0;
        // For example "wait", "open x" or "select -1" get the needs-a-number line; other commands
        // ignore any second word and keep number 0.
        if (NumberedCommands.Contains(command) && (words.Length < 2 || !int.TryParse(words[1], out number) || number < 0))
        {
            return command + " needs a number: " + line + "\n";
        }

        string said = Click(command, number);
        // A click falls within a frame, so what it destroyed leaves the scene at that frame's end.
        Object.RemoveDestroyed();
        // Click returns null when the command acted, so the whole screen is returned; otherwise
        // only its refusal line.
        return said == null ? Screen() : said + "\n";
    }

    /// <summary>
    /// Each active object of the scene, indented under its parent, with its text, or its image's
    /// fill and colour.
    /// </summary>
    public string Screen()
    {
        StringBuilder screen = new StringBuilder();
        Draw(canvas.transform, "", screen);
        return screen.ToString();
    }

    private string Click(string command, int number)
    {
        switch (command)
        {
            case "unlock":
                // activeInHierarchy also covers the lock screen, so unlock is refused once the
                // lock screen is hidden.
                if (!unlockButton.activeInHierarchy)
                {
                    return "The lock screen is not shown.";
                }

                // The lock screen stays hidden until next shows it again.
                simulator.Unlock();
                lockScreen.SetActive(false);
                return null;
            case "wait":
                // wait S plays S × 50 frames of 0.02 s, e.g. wait 3 plays 150 frames, one 3 s
                // tick; each frame sets deltaTime, updates the simulator, then the UI, then ends
                // with RemoveDestroyed. wait 0 plays nothing but still returns the screen.
                for (int frame = 0; frame < number * FramesPerSecond; frame++)
                {
                    Time.deltaTime = 1.0f / FramesPerSecond;
                    Call(simulator, "Update");
                    Call(ui, "Update");
                    Object.RemoveDestroyed();
                }

                return null;
            case "open":
                // Only the upper bound is checked, since Run has already refused negative numbers.
                if (number >= AppNames.Length)
                {
                    return "There is no app " + number + ".";
                }

                if (!appIcons.transform.GetChild(number).gameObject.activeInHierarchy)
                {
                    return "The app icons are not shown.";
                }

                // Other open apps stay open; several panels can be active at once until close.
                ui.AppPanels.transform.GetChild(number).gameObject.SetActive(true);
                return null;
            case "close":
                ui.CloseApps();
                return null;
            case "hire":
                if (!ui.HireTechButton.activeInHierarchy)
                {
                    return "The hire button is not shown.";
                }

                simulator.BuyTech();
                return null;
            case "select":
                // Panels are looked up by the name "MailPanel N" among MailList's direct children;
                // a closed mail app makes every panel inactive in the hierarchy, which gives the
                // same refusal.
                Transform mailPanel = ui.MailList.transform.Find("MailPanel " + number);
                if (mailPanel == null || !mailPanel.gameObject.activeInHierarchy)
                {
                    return "MailPanel " + number + " is not shown.";
                }

                ui.SelectMail(mailPanel.gameObject);
                return null;
            case "clear":
                if (!ui.MailList.activeInHierarchy)
                {
                    return "The mail app is not open.";
                }

                // Only the open mail app is checked here; the number goes on to the simulator as
                // typed.
                simulator.ClearMail(number);
                return null;
            case "next":
                if (!nextDayButton.activeInHierarchy)
                {
                    return "The results screen is not shown.";
                }

                // After NextDay the results are hidden and the lock screen shown, so each new day
                // starts locked and waits for unlock.
                simulator.NextDay();
                ui.ResultsScreen.SetActive(false);
                lockScreen.SetActive(true);
                return null;
            default:
                return "Unknown command: " + command + " (unlock, wait S, open N, close, hire, select N, clear N, next)";
        }
    }

    /// <summary>
    /// Setting parent appends, so children keep the order they were added in, which the GetChild
    /// indexes above rely on.
    /// </summary>
    private static GameObject Add(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }

        return go;
    }

    private static Text AddText(string name, GameObject parent)
    {
        return Add(name, parent).AddComponent<Text>();
    }

    /// <summary>
    /// Calls a script's private Start or Update, as Unity does.
    /// </summary>
    private static void Call(MonoBehaviour script, string method)
    {
        // GetMethod with NonPublic finds only non-public instance methods; a public or missing
        // Start or Update makes it return null, and Invoke then throws a NullReferenceException.
        script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(script, null);
    }

    private static void Draw(Transform t, string indent, StringBuilder screen)
    {
        // An inactive object hides its whole subtree, since its children are never visited.
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }

        screen.Append(indent).Append(t.name);
        Text text = t.GetComponent<Text>();
        Image image = t.GetComponent<Image>();
        if (text != null)
        {
            screen.Append(": ").Append(text.text);
        }

        if (image != null)
        {
            // The fill prints with two decimals, e.g. 0.5 as 0.50, followed by the colour as
            // RGB(r, g, b).
            screen.Append(": fill ").Append(image.fillAmount.ToString("0.00")).Append(' ').Append(image.color);
        }

        screen.Append('\n');
        // Children print in transform order, each level two spaces deeper.
        foreach (Transform child in t)
        {
            Draw(child, indent + "  ", screen);
        }
    }
}
