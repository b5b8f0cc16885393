/*
 * Flags the pointer as over the GUI while hovered, and moves the linked scroll bar against each
 * wheel delta.
 */
using UnityEngine;

public class dialoguescrollbar : MonoBehaviour
{

    public GameObject oscrollcontrol;

    void OnHover(bool bisOver)
    {
        //walking (or converstaion) check
        walkmaster.bisOvergui = bisOver;
    }
    void OnScroll(float fscroll)
    {
        UIScrollBar convothingo = oscrollcontrol.GetComponent<UIScrollBar>();
        convothingo.value -= fscroll;
    }
}
