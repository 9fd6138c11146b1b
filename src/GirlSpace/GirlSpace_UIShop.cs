/*
 * Passes a shop button's product id to the in-app purchase manager.
 */
using UnityEngine;
using UnityEngine.UI;
using Manager;

namespace GirlSpace
{
    public class GirlSpace_UIShop : MonoBehaviour {

		public void Buy(string id)
		{
			InAP.manager.BuyProductID (id);
		}

    }
}
