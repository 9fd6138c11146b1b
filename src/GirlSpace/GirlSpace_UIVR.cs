/*
 * Holds two inspector-assigned Text references, countDown and numDiamon, with no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GirlSpace
{
    public class GirlSpace_UIVR : MonoBehaviour
    {

		[SerializeField]private Text countDown;
		[SerializeField]private Text numDiamon;
    }
}
