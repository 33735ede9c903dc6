/*
 * Acts as a toggle for one list item: each selectIt call flips isSelected and shows or hides
 * selectState to match, and getState reports the current value.
 */
using UnityEngine;

public class AskForEnergyItem : MonoBehaviour
{
    public GameObject selectState;
    bool isSelected = false;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void selectIt()
    {
        if (!isSelected)
        {
            isSelected = true;
            selectState.SetActive(true);
        }
        else
        {
            isSelected = false;
            selectState.SetActive(false);
        }
    }

    public bool getState()
    {
        return isSelected;
    }
}
