/*
 * Receives string messages, parses them with Message.Obtain and acts only on code 4007. For that
 * code it records the product id from extra in the gp_buyed_product list, sets the remove-ads flag
 * for the matching product, and broadcasts BuySomething.
 */
using UnityEngine;

public class MessageRev : MonoBehaviour
{
    void Awake()
    {
    }

    //buy调用此函数返回支付结果
    public void HandleMessage(string msgString)
    {
        Message message = Message.Obtain(msgString);
        Debug.Log(">>>收到信息："+ msgString);

        switch(message.what)
        {
            case 4007:
                Debug.Log(">>>已购买：" + message.extra);
                GameData.GetInstance().AddListItem("gp_buyed_product", message.extra);
                if(message.extra == "com.helix.rush.bounce.noads")
                {
                    GlobalRunningData.hasRemoveAds = true;
                }
                EventSingleton<EventManager>.Instance.dispatchEvent(EventName.BuySomething, message.extra);
                break;
            default:
                break;
        }

    }
}
