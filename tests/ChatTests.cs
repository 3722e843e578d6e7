using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The chat.
public class ChatTests : GameTest
{
    /// <summary>
    /// Child 0 of a row holds the sender and time, and child 1 holds the text.
    /// </summary>
    string LastLine(int child) { Transform c = Find("UI/Chat/Content").transform; return c.GetChild(c.childCount - 1).GetChild(child).GetComponent<Text>().text; }

    [Fact]
    public void SentMessagesShowAndReachTheServerAndOthersShowOnThePoll()
    {
        StartAsSeededPlayer();
        Run("call UI/ChatManager ChatManager.ChatTurn");
        Assert.True(Find("UI/Chat").activeSelf);
        Run("call UI/ChatManager ChatManager.sendSms", "wait 0.5");
        // An empty input sends nothing, so only the three seeded messages remain.
        Assert.Equal(3, Find("UI/Chat/Content").transform.childCount);

        Run("set UI/Chat/Input InputField.text hello there", "call UI/ChatManager ChatManager.sendSms", "wait 0.5");
        Assert.Matches(@"^Hunter#1 \d\d:\d\d:\d\d$", LastLine(0));
        Assert.Equal("hello there", LastLine(1));
        Assert.Equal("", Get<InputField>("UI/Chat/Input").text);
        // The new message takes the next id, 3, and is appended to the id list.
        Assert.Equal("0,1,2,3", (string)Node("/chat-db.example/as.json")["sms"]);
        Assert.Equal("hello there", (string)Node("/chat-db.example/ms/3.json")["t"]);

        // KeypadEnter sends like the button, and the message gets id 4.
        Run("set UI/Chat/Input InputField.text by keypad", "key KeypadEnter", "wait 0.5");
        Assert.Equal("by keypad", (string)Node("/chat-db.example/ms/4.json")["t"]);

        server.Apply("PATCH", "/chat-db.example/ms/5.json", "{\"t\":\"hi from afar\",\"tm\":\"11:00:00\",\"w\":\"Other#5\"}");
        server.Apply("PATCH", "/chat-db.example/ms/6.json", "{\"t\":\"and again\",\"tm\":\"11:00:01\",\"w\":\"Other#5\"}");
        server.Apply("PATCH", "/chat-db.example/as.json", "{\"sms\":\"0,1,2,3,4,5,6\"}");
        Run("wait 5");
        Transform content = Find("UI/Chat/Content").transform;
        Assert.Equal(7, content.childCount);
        Assert.Equal("Admin#0 10:00:00", content.GetChild(0).GetChild(0).GetComponent<Text>().text);
        // Rows 5 and 6 are compared sorted, since the order in which they arrive is not fixed.
        Assert.Equal(new[] { "and again", "hi from afar" }, new[] { 5, 6 }.Select(i => content.GetChild(i).GetChild(1).GetComponent<Text>().text).OrderBy(t => t));
    }

    [Fact]
    public void AMutedPlayerSendsNothingAndTheIdListKeepsTwenty()
    {
        // The player's c value set to 1 mutes them, so sending only shows the Mute panel and
        // leaves the list at 5,6,7.
        server.Apply("PATCH", "/players-db.example/players/1.json", "{\"c\":\"1\"}");
        foreach (int id in new[] { 5, 6, 7 })
            server.Apply("PATCH", "/chat-db.example/ms/" + id + ".json", "{\"t\":\"m" + id + "\",\"tm\":\"12:00:00\",\"w\":\"Other#5\"}");
        server.Apply("PATCH", "/chat-db.example/as.json", "{\"sms\":\"5,6,7\"}");
        StartAsSeededPlayer();
        Assert.Equal(3, Find("UI/Chat/Content").transform.childCount);
        Run("call UI/ChatManager ChatManager.ChatTurn", "set UI/Chat/Input InputField.text hush", "call UI/ChatManager ChatManager.sendSms", "wait 0.5");
        Assert.True(Find("UI/Chat/Mute").activeSelf);
        Assert.Equal("5,6,7", (string)Node("/chat-db.example/as.json")["sms"]);

        string twenty = string.Join(",", System.Linq.Enumerable.Range(0, 20));
        // With the list holding ids 0 to 19, the new message gets id 20 and 0 is dropped, so
        // twenty ids, 1 to 20, remain.
        Run("set UI/ChatManager ChatManager.NotMuted false", "set UI/ChatManager ChatManager.messIDs.sms " + twenty,
            "set UI/Chat/Input InputField.text one more", "call UI/ChatManager ChatManager.sendSms", "wait 0.5");
        Assert.Equal(string.Join(",", System.Linq.Enumerable.Range(1, 20)), (string)Node("/chat-db.example/as.json")["sms"]);
        Assert.Equal("one more", (string)Node("/chat-db.example/ms/20.json")["t"]);
    }
}
