/*
 * Turns Simulator's numbers into the Unity UI: clock and day labels, funds and the hire button,
 * notification badges, and rebuilt lists of tech and mail panels. Badge counts live only in the
 * badge text, which GetNotificationCount parses back, so the displayed text is the stored count.
 * Tech panels are instantiated as siblings ahead of the hire button under its parent, and
 * UpdateTechs addresses them by child index, so UpdateTechList must run before UpdateTechs
 * whenever the tech count changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public GameObject AppPanels;
    public GameObject ResultsScreen;
    /// <summary>
    /// Indexed by app slot; each badge's first child holds the Text that stores its count.
    /// </summary>
    public GameObject[] NotificationBadges;
    public GameObject HireTechButton;
    public GameObject TechPanel;
    public GameObject MailPanel;
    public GameObject MailList;
    public Text LockDayText;
    public Text ResultsText;
    public Text DayText;
    public Text TimeText;
    public Text FundsText;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void CloseApps()
    {
        foreach (Transform app in AppPanels.transform)
        {
            app.gameObject.SetActive(false);
        }
    }

    public void ShowResults()
    {
        ResultsScreen.SetActive(true);
    }

    /// <summary>
    /// Converts to 12-hour text: hour 17, minute 0 gives 5:00 PM, hour 12 gives 12 PM, and hour 0
    /// would read 0 AM.
    /// </summary>
    public void UpdateClock(int hour, int minute)
    {
        string hourText = hour > 12 ? (hour - 12).ToString() : hour.ToString();
        string minText = minute < 10 ? "0" + minute : minute.ToString();
        string meridiem = hour > 11 ? "PM" : "AM";
        TimeText.text = hourText + ":" + minText + " " + meridiem;
    }

    /// <summary>
    /// Days 0 to 4 map to Monday to Friday; any other day shows the fallback labels.
    /// </summary>
    public void UpdateDay(int day)
    {
        ResultsText.text = "Day " + day + " Results:";
        switch (day)
        {
            case 0:
                LockDayText.text = "Monday";
                DayText.text = "Mon";
                break;
            case 1:
                LockDayText.text = "Tuesday";
                DayText.text = "Tues";
                break;
            case 2:
                LockDayText.text = "Wednesday";
                DayText.text = "Wed";
                break;
            case 3:
                LockDayText.text = "Thursday";
                DayText.text = "Thurs";
                break;
            case 4:
                LockDayText.text = "Friday";
                DayText.text = "Fri";
                break;
            default:
                LockDayText.text = "OH NO!";
                DayText.text = "BROKEN!";
                break;
        }
    }

    /// <summary>
    /// The hire button shows only with at least 10000 funds and fewer than maxTechs techs.
    /// </summary>
    public void UpdateFunds(int funds, int numTechs, int maxTechs)
    {
        FundsText.text = funds.ToString();
        if (funds >= 10000 && numTechs < maxTechs)
        {
            HireTechButton.SetActive(true);
        }
        else
        {
            HireTechButton.SetActive(false);
        }
    }

    public void ClearTransmit()
    {

    }

    public void ConfigureTransmit()
    {

    }

    public void UpdateTechs(List<Tech> techs)
    {
        // The hire button's parent holds the tech panels; child i is taken as tech i's panel,
        // which UpdateTechList arranges by adding panels in list order ahead of the button.
        Transform techList = HireTechButton.transform.parent;

        int i = 0;
        foreach (Tech t in techs)
        {
            Transform tt = techList.GetChild(i);
            tt.Find("Name").GetComponent<Text>().text = t.Name;
            tt.Find("Status").GetComponent<Text>().text = t.Active ? "Working" : "Idle";
            Image effectImg = tt.Find("Effectiveness").GetComponent<Image>();
            // Above 0.8 is green, above 0.4 yellow, else red: 0.9 is green, 0.5 yellow and exactly
            // 0.4 red.
            if (t.Effectiveness > 0.8f) effectImg.color = Color.green;
            else if (t.Effectiveness > 0.4f) effectImg.color = Color.yellow;
            else effectImg.color = Color.red;
            effectImg.fillAmount = t.Effectiveness;
            i++;
        }
    }

    public void UpdateTechList(List<Tech> techs)
    {
        Transform techList = HireTechButton.transform.parent;

        // Destroy takes effect at the end of the frame, so old panels remain children until then.
        foreach (Transform child in techList)
        {
            if (child.name == "TechPanel")
            {
                Destroy(child.gameObject);
            }
        }

        foreach (Tech t in techs)
        {
            GameObject tc = Instantiate(TechPanel, techList);
            tc.transform.name = "TechPanel";

            tc.transform.Find("Name").GetComponent<Text>().text = t.Name;
            tc.transform.Find("Status").GetComponent<Text>().text = t.Active ? "Working" : "Idle";
            Image effectImg = tc.transform.Find("Effectiveness").GetComponent<Image>();
            if (t.Effectiveness > 0.8f) effectImg.color = Color.green;
            else if (t.Effectiveness > 0.4f) effectImg.color = Color.yellow;
            else effectImg.color = Color.red;
            effectImg.fillAmount = t.Effectiveness;
        }

        // Keeps the button after the panels so panel child indices start at 0.
        HireTechButton.transform.SetAsLastSibling();
    }

    public void UpdateNotifications(int index, int count)
    {
        // The count is written even when the badge is hidden, because GetNotificationCount reads
        // it back as the stored value.
        if (count < 1)
        {
            NotificationBadges[index].SetActive(false);
            NotificationBadges[index].transform.GetChild(0).GetComponent<Text>().text = count.ToString();
        }
        else
        {
            NotificationBadges[index].SetActive(true);
            NotificationBadges[index].transform.GetChild(0).GetComponent<Text>().text = count.ToString();
        }
    }

    public int GetNotificationCount(int index)
    {
        int result = 0;
        // Unparseable text leaves result at 0.
        int.TryParse(NotificationBadges[index].transform.GetChild(0).GetComponent<Text>().text, out result);
        return result;
    }

    public void UpdateMail(List<TMail> mails)
    {
        Transform mailList = MailList.transform;

        foreach (Transform child in mailList)
        {
            // Panels are named with their Index, so they are matched by prefix.
            if (child.name.StartsWith("MailPanel"))
            {
                Destroy(child.gameObject);
            }
        }

        foreach (TMail m in mails)
        {
            GameObject mp = Instantiate(MailPanel, mailList);
            mp.name = "MailPanel " + m.Index;
            mp.transform.Find("MailTitle").GetComponent<Text>().text = m.Title;
            mp.transform.Find("MailContent").GetComponent<Text>().text = m.Content;
            mp.transform.Find("MailSender").GetComponent<Text>().text = m.Sender.Name;
        }
    }

    public void SelectMail(GameObject go)
    {
        Debug.Log(go.name);
    }
}
