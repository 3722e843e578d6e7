/*
 * Keeps a chat panel in sync with a remote JSON database through RestClient. Awake shows the chat
 * and loading screen and Update holds them on for about two seconds until TwoSeconds hides them.
 * GetSmsIDs polls a comma-separated list of active message ids, compares it with the local copy in
 * messIDs.sms, and starts one GetMessageWithId coroutine per new id. Each of those adds its
 * result, or null, to SMSs, and the poll waits on that count before building prefab rows. SendSMS
 * checks an online flag, adds the next id while keeping at most 20, patches the message and the id
 * list, and adds the row locally.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Proyecto26;
using System;
using System.Collections.Generic;
using System.Linq;

public class ChatManager : MonoBehaviour
{
    //fields
    public Inventory inventory;
    public GameObject chat, chatTurner, chatContent, MuteGO;
    public GameObject smsPrefab;
    public InputField chatIF;
    public List<Message> SMSs;
    public ActiveMessagesIDs messIDs;
    /// <summary>
    /// When true, sendSms shows MuteGO and sends nothing.
    /// </summary>
    public bool NotMuted;
    /// <summary>
    /// Counts time since start so Update can force the loading screen and chat on for the first two
    /// seconds.
    /// </summary>
    float time;
    private void Awake()
    {
        print("awake");
        chat.SetActive(true);
        StartCoroutine(TwoSeconds());
    }
    private void Start()
    {
        StartCoroutine(GetSmsIDs());
    }
    private void Update()
    {
        // Only the keypad Enter key sends, and only while the chat is open and the input isn't
        // empty.
        if (chat.activeSelf)
        {
            if ((chatIF.text.Length != 0))
            {
                if (Input.GetKeyDown(KeyCode.KeypadEnter))
                {
                    sendSms();
                }
            }
        }
        // Every frame until time passes 2, the chat is forced active; both fetch coroutines do
        // nothing while the chat is inactive, so this window lets the first load run.
        if (time <= 2f)
        {
            time += Time.deltaTime;
            inventory.s.loadingScreen.SetActive(true);
            chat.SetActive(true);
        }
    }
    /// <summary>
    /// Fetches one message by id and adds it to SMSs. On a request error, message stays null and
    /// null is still added, so SMSs.Count grows once per request, which is what GetSmsIDs waits
    /// for.
    /// </summary>
    IEnumerator GetMessageWithId(int id)
    {
        if (chat.activeSelf)
        {
            Message message = null;
            bool DataReceived = false;
            RestClient.Get($"https://chat-db.example/ms/{id}.json", (ex, response) =>
            {
                if (ex != null)
                {
                    Debug.LogError("Ошибка запроса SMS: " + ex.Message);
                    DataReceived = true;
                    return;
                }
                else
                {
                    message = JsonUtility.FromJson<Message>(System.Text.Encoding.UTF8.GetString(response.Data));
                    DataReceived = true;
                }
            }, progress =>
            {
            });
            // The callback sets DataReceived, and this loop checks it every 0.25 s.
            while (!DataReceived)
            {
                yield return new WaitForSeconds(0.25f);
            }

            SMSs.Add(message);
        }
        else
        {
            yield break;
        }
    }
    IEnumerator GetSmsIDs()
    {
        
        // After a 1 s delay the poll runs, then it waits 4 s and starts a new copy of itself, so a
        // cycle takes at least 5 s plus request time.
        yield return new WaitForSeconds(1);
        print(chat.activeSelf);
        print("getting ids");
        if (chat.activeSelf)
        {
            // SMSs is reset each poll, so its count reflects only this round's fetches.
            SMSs = new List<Message>();
            ActiveMessagesIDs activeMessagesID = null;
            bool DataReceived = false;
            RestClient.Get($"https://chat-db.example/as.json", (ex, response) =>
            {
                if (ex != null)
                {
                    Debug.LogError("Ошибка запроса активных id сообщений: " + ex.Message);
                    DataReceived = true;
                    return;
                }
                else
                {
                    activeMessagesID = JsonUtility.FromJson<ActiveMessagesIDs>(System.Text.Encoding.UTF8.GetString(response.Data));
                    DataReceived = true;
                }
            }, progress =>
            {
            });
            while (!DataReceived)
            {
                yield return new WaitForSeconds(0.25f);
            }

            if (activeMessagesID != null && activeMessagesID.sms != null)
            {
                // This compares object references, not id strings; the per-id comparison below
                // decides what is new.
                if (activeMessagesID != messIDs)
                {
                    // A non-empty local list means only ids missing from it are fetched; an empty
                    // one means this is the first load and every id is fetched.
                    if (messIDs.sms != "")
                    {
                        // Example: local "3,4,5" and server "4,5,6,7" give newIds 6 and 7, so two
                        // fetches start and the wait ends once SMSs holds two entries.
                        string[] serverMessageIdsString = activeMessagesID.sms.Split(',');
                        List<string> newIds = new List<string>();

                        foreach (string messageId in serverMessageIdsString)
                        {
                            if (!Array.Exists(messIDs.sms.Split(','), id => id == messageId))
                            {
                                newIds.Add(messageId);
                            }
                        }
                        foreach (var item in newIds)
                        {

                            StartCoroutine(GetMessageWithId(int.Parse(item)));
                        }
                        if (newIds.Count != 0)
                        {
                            while (SMSs.Count < newIds.Count)
                            {
                                yield return new WaitForSeconds(0.2f);
                            }
                            // A message that failed or is missing on the server stands as null.
                            SMSs.RemoveAll(sms => sms == null);
                            // A single message goes through the overload that appends one row at
                            // the current end.
                            if (SMSs.Count == 1)
                            {
                                StartCoroutine(SmsController(SMSs[0], true));
                            }
                            else
                            {
                                StartCoroutine(SmsController(SMSs.ToArray()));
                            }

                        }
                        else
                        {
                            print("Новых сообщений нету");
                        }
                        // After the diff, the local list is replaced by the server's list.
                        messIDs.sms = activeMessagesID.sms;
                    }
                    else
                    {



                        // First load: store the list, fetch every id, wait until all have answered
                        // plus 0.2 s, drop nulls, build rows, then hide the chat.
                        messIDs.sms = activeMessagesID.sms;

                        foreach (string smsId in activeMessagesID.sms.Split(','))
                        {
                            StartCoroutine(GetMessageWithId(int.Parse(smsId)));
                        }
                        while (SMSs.Count < messIDs.sms.Split(',').Length)
                        {
                            yield return new WaitForSeconds(0.2f);
                        }
                        yield return new WaitForSeconds(0.2f);
                        SMSs.RemoveAll(sms => sms == null);
                        print(SMSs.Count);
                        StartCoroutine(SmsController(SMSs.ToArray()));
                        chat.SetActive(false);



                    }
                }
            }
        }

        yield return new WaitForSeconds(4);
        StartCoroutine(GetSmsIDs());
    }
    public void ChatTurn()
    {
        // Toggling is blocked while inventory.isOpened or inventory.s.opened is set, or when off
        // the map with inventory.cm.opened set.
        if (inventory.isOpened || inventory.s.opened) return;
        if (!inventory.in_map && inventory.cm.opened) return;
        chat.SetActive(!chat.activeSelf);
        chatTurner.SetActive(!chat.activeSelf);
        // graphy's sorting order is 0 while the chat is open and 30000 while it is closed.
        inventory.graphy.sortingOrder = chat.activeSelf ? 0 : 30000;
    }
    public void ChatTurn(bool open)
    {
        chat.SetActive(open);
        chatTurner.SetActive(!chat.activeSelf);
        inventory.graphy.sortingOrder = open ? 0 : 30000;
    }
    public void sendSms()
    {
        if (chatIF.text.Length == 0) return;
        if (NotMuted)
        {
            MuteGO.SetActive(true);

            return;
        }
        StartCoroutine(SendSMS());

    }
    IEnumerator SendSMS()
    {
        // -1 marks no reply yet, and the loop gives up after 20 waits of 0.2 s, about 4 s. Only a
        // reply of 0 sends; any other value or a timeout sends nothing and keeps the text.
        int online = -1;
        int timm = 0;
        RestClient.Get<GetOnline>($"https://status-db.example/.json").Then(response => 
        {
            online = response.online;
        });
        while (online == -1)
        {
            timm++;
            yield return new WaitForSeconds(0.2f);
            if (timm >= 20)
            {
                break;
            }
        }
        if (online == 0)
        {
            // The sender is tagged nickname#id and stamped with local time as HH:mm:ss.
            Message msg = new Message(chatIF.text, GetCurrTime(), inventory.PlayerNickname + $"#{inventory.id}");
            string[] sorted = messIDs.sms.Split(',');
            // Ids are sorted numerically, so "10,9,11" becomes 9, 10, 11.
            Array.Sort(sorted, (x, y) => int.Parse(x).CompareTo(int.Parse(y)));
            // If adding one id would go past 20, the lowest id is dropped, the first row is
            // destroyed and last+1 is added: ids 1..20 become 2..21. The new id comes from the
            // last entry of the unsorted string.
            if ((sorted.Length + 1) > 20)
            {
                string keptIds = "";
                Destroy(chatContent.transform.GetChild(0).gameObject);
                // This joins sorted[1] through the last element with commas, leaving out
                // sorted[0].
                for (int i = 0; i < (sorted.Length - 1); i++)
                {
                    if (i == 0)
                    {
                        keptIds += sorted[i + 1];
                    }
                    else
                    {
                        keptIds += "," + sorted[i + 1];
                    }
                }
                // messIDs.sms is updated before the PATCH, so the next poll already knows this id
                // and won't fetch the message again.
                keptIds += $",{int.Parse(messIDs.sms.Split(',').Last()) + 1}";
                messIDs.sms = keptIds;
            }
            else
            {
                messIDs.sms += $",{int.Parse(messIDs.sms.Split(',').Last()) + 1}";
            }
            ActiveMessagesIDs msgIDs = new ActiveMessagesIDs
            {
                sms = messIDs.sms
            };
            try
            {
                // The message is stored under the new id, which is the last entry of the updated
                // list.
                RestClient.Patch<Message>($"https://chat-db.example/ms/" +
                    $"{int.Parse(messIDs.sms.Split(',').Last())}.json", msg);
            }
            catch (Exception)
            {
                print("msg not sended (836)");
            }
            try
            {
                RestClient.Patch<ActiveMessagesIDs>($"https://chat-db.example/as/.json", msgIDs);
            }
            catch (Exception)
            {
                print("ids not sended (837)");
            }
            // The row is added locally right away instead of waiting for the poll.
            SmsControl(msg);
            chatIF.text = null;
        }
        

        
        yield return null;
    }
    /// <summary>
    /// Builds one row per message in array order.
    /// </summary>
    IEnumerator SmsController(Message[] sms)
    {
        for (int i = 0; i < sms.Length; i++)
        {
            Transform t = Instantiate(smsPrefab, chatContent.transform).transform;
            t.GetChild(0).GetComponent<Text>().text = $"{sms[i].w} {sms[i].tm}";
            t.GetChild(1).GetComponent<Text>().text = sms[i].t;
        }
        yield return null;
    }
    IEnumerator SmsController(Message sms, bool bl)
    {
        // The new row lands at the old child count, so GetChild(childs) is the instance just
        // created.
        int childs = chatContent.transform.childCount;
        Instantiate(smsPrefab, chatContent.transform);
        Transform t = chatContent.transform.GetChild(childs);
        t.GetChild(0).GetComponent<Text>().text = $"{sms.w} {sms.tm}";
        t.GetChild(1).GetComponent<Text>().text = sms.t;
        yield return null;
    }
    void SmsControl(Message msg)
    {
        int childs = chatContent.transform.childCount;
        Instantiate(smsPrefab, chatContent.transform);
        Transform t = chatContent.transform.GetChild(childs);
        t.GetChild(0).GetComponent<Text>().text = $"{msg.w} {msg.tm}";
        t.GetChild(1).GetComponent<Text>().text = msg.t;
    }
    IEnumerator TwoSeconds()
    {
        yield return new WaitForSeconds(2);
        chat.SetActive(false);
        inventory.s.loadingScreen.SetActive(false);
    }
    string GetCurrTime()
    {
        return DateTime.Now.ToString("HH:mm:ss");
    }
}
/// <summary>
/// t, tm and w hold text, time and sender as set by the constructor, and JsonUtility uses these
/// field names as the JSON keys.
/// </summary>
[Serializable]
public class Message
{
    public string t, tm, w;
    public Message(string text, string time, string who)
    {
        t = text;
        tm = time;
        w = who;
    }
}
[Serializable]
public class ActiveMessagesIDs
{
    /// <summary>
    /// Comma-separated message ids, such as "4,5,6".
    /// </summary>
    public string sms;
}
