/*
 * Component with empty Start, Update, selection and deselection callbacks.
 */
using UnityEngine;

public class ScrollRectItem : MonoBehaviour
{

    void Start()
    {
    }


    void Update()
    {
    }


    public void OnSelected()
    {
    }


    public void OnDeselected()
    {
    }




}
