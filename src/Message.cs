using SimpleJSON;

/// <summary>
/// A message from the phone app, sent as {"what":4007,"arg1":0,"arg2":0,"extra":"..."}.
/// </summary>
public class Message
{
    public int what;
    public int arg1;
    public int arg2;
    public string extra;

    public static Message Obtain(string text)
    {
        JSONNode node = JSON.Parse(text);
        Message message = new Message();
        message.what = node["what"].AsInt;
        message.arg1 = node["arg1"].AsInt;
        message.arg2 = node["arg2"].AsInt;
        message.extra = (string)node["extra"];
        return message;
    }
}
