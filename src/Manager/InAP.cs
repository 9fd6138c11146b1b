/*
 * Buys products through the store. When a purchase reports success, it sets a saved flag under the
 * product id and writes the save; nothing is recorded when the purchase fails. The instance is
 * created on first access.
 */
using GirlSpace;

namespace Manager
{
    public class InAP
    {
        public const string NOADS = "noads";

        static InAP _manager;
        public static InAP manager
        {
            get
            {
                if (_manager == null)
                {
                    _manager = new InAP();
                }
                return _manager;
            }
        }

        public Billing.IStore store = new Billing.AppStore();

        public void BuyProductID(string id)
        {
            if (store.Purchase(id))
            {
                GirlSpace_SimpleSave.manager.data[id].AsBool = true;
                GirlSpace_SimpleSave.Save();
            }
        }
    }
}
