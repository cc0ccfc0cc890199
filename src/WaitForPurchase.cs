/*
 * Shows a wait label whose suffix is a frame counter, incremented on every Update call.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaitForPurchase : MonoBehaviour
{
    [SerializeField]
    Text text;

    int counter = 0;

    void Start()
    {
        text.text = "Please wait...";
    }

    void Update()
    {
        counter++;
        text.text = "Please wait... " + counter;
    }
}
