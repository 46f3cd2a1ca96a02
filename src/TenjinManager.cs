/*
 * Singleton wrapper around the Tenjin SDK: each call looks up the SDK instance by the API key,
 * Setup connects, purchases and custom events are forwarded, and resuming the app reconnects.
 */
using Jalsaro;

[UnitySingleton(UnitySingletonAttribute.Type.CreateOnNewGameObject, false)]
public class TenjinManager : UnitySingleton<TenjinManager>
{
    private const string API_KEY = "YOUR_TENJIN_API_KEY";

    public void Setup()
    {
        GetInstance().Connect();
    }

    public BaseTenjin GetInstance()
    {
        return Tenjin.getInstance(API_KEY);
    }

    public void SendIAPEvent(string productId, string currencyCode, int quantity, double unitPrice)
    {
        // Forwards the product, currency, quantity and unit price, and passes the last three
        // arguments as null.
        GetInstance().Transaction(productId, currencyCode, quantity, unitPrice, null, null, null);
    }

    public void SendCustomEvent(string eventName)
    {
        GetInstance().SendEvent(eventName);
    }

    private void OnApplicationPause(bool pause)
    {
        // Unity passes false when the app returns to the foreground, so Connect runs again on
        // every resume.
        if (!pause)
        {
            GetInstance().Connect();
        }
    }
}
