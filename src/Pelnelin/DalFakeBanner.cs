/*
 * Keeps the fake banner alive across scene loads and draws its canvas at sorting order 20, above
 * canvases with lower orders.
 */
using UnityEngine;

namespace Pelnelin
{
    public class DalFakeBanner : MonoBehaviour
    {
        void Awake()
        {
            GameObject.DontDestroyOnLoad(gameObject);
            GetComponent<Canvas>().sortingOrder = 20;
        }
    }
}
