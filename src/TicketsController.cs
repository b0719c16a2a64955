/*
 * Keeps the player's ticket count, saves it to PlayerPrefs under "game.tickets" after every change
 * and pushes each new value to all linked text displays. Adding tickets also advances a separate
 * PlayerData counter, which reports achievement progress when it reaches 20.
 */
using UnityEngine;
using UnityEngine.UI;
using static Common;

public class TicketsController : MonoBehaviour 
{
    public SocialManager socialManager;
    public int currentTickets;

    [System.Serializable]
    public class TicketsVisualization
    {
        public Text[] uiText;
        public TextMesh[] textMesh;
        public Common.UITextFormatingControl[] uiFormatedText;

        /// <summary>
        /// Writes the same count into every UI Text and TextMesh, and fills the "{tikets}" tag of
        /// each formatted text.
        /// </summary>
        public void Update(int tikets)
        {
            string ticketsStr = tikets.ToString();
            for (int i = 0; i < uiText.Length; i++)
                uiText[i].text = ticketsStr;

            for (int i = 0; i < textMesh.Length; i++)
                textMesh[i].text = ticketsStr;

            for (int i = 0; i < uiFormatedText.Length; ++i)
                uiFormatedText[i].Format("{tikets}", ticketsStr);
        }
    }
    public TicketsVisualization visualization;

	void Start()
	{
        // A first launch starts with 3 tickets; saving right away stores that default.
        currentTickets = PlayerPrefs.GetInt("game.tickets", 3);
        visualization.Update(currentTickets);
        Save();
	}


    public void AddTickets(int amount = 1)
    {
        if (amount <= 0)
            return;

        currentTickets += amount;
        visualization.Update(currentTickets);
        Save();

        //playerdata更新
        int ticketnum = Singleton<PlayerData>.Instance.GetTicketsNum;
        // The PlayerData counter stops growing at 20, so only the call that takes it from below 20
        // to 20 or more reports progress; e.g. 18 plus 3 stores 21 and reports, and later calls
        // skip the block.
        if (ticketnum < 20)
        {
            ticketnum += amount;
            Singleton<PlayerData>.Instance.GetTicketsNum = ticketnum;
            if (ticketnum >= 20)
            {
                socialManager.ReportAchievementsProgress(0, 100);
            }
        }
    }

    public void RemoveTicket(int n)
    {
        // Removal is all-or-nothing: with 3 tickets, RemoveTicket(5) changes nothing.
        if (currentTickets - n < 0)
            return;
        currentTickets -= n;
        visualization.Update(currentTickets);
        Save();
    }

    public bool HasTickets()
    {
        return currentTickets != 0;
    }

    private void Save()
    {
        PlayerPrefs.SetInt("game.tickets", currentTickets);
    }
	
	public int GetTicketsNumber()
	{
		return currentTickets;
	}

}
