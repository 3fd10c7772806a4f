/*
 * Drives an enemy's floating health bar: it colours the bar from the character's armor list,
 * deactivates itself at start, holds a fixed tilt every frame and spawns coloured damage numbers
 * as children.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class healthbar : MonoBehaviour
{
    [HideInInspector]
    public List<float> element;

    public Color waterElement;
    public Color fireElement;
    public Color earthElement;

    public GameObject FloatingNumber;

    // Use this for initialization
    void Start()
    {
        // Indices 1, 2 and 3 map to water, fire and earth. The bar takes the colour of the first
        // of these whose armor is 0, and it keeps its own colour if none is.
        if (element[1] == 0)
        {           
            transform.GetChild(1).GetComponent<Image>().color = waterElement;
        }
        else if (element[2] == 0)
        {
            transform.GetChild(1).GetComponent<Image>().color = fireElement;
        }
        else if (element[3] == 0)
        {           
            transform.GetChild(1).GetComponent<Image>().color = earthElement;
        }
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // A fixed world rotation keeps the bar from turning with the character.
        transform.eulerAngles = new Vector3(43.36f, 0, 0);
    }

    public void showDamage(float damage, int element)
    {
        GameObject go = (GameObject)Instantiate(FloatingNumber, transform.position, transform.rotation);
        go.transform.SetParent(transform);
        if (element == 1)
        {
            go.GetComponent<Text>().color = waterElement;
        }
        else if (element == 2)
        {
            go.GetComponent<Text>().color = fireElement;
        }
        else if(element == 3)
        {
            go.GetComponent<Text>().color = earthElement;
        }
        // F0 rounds to a whole number, so 7.6 damage shows as -8; index 0 keeps the prefab's text
        // colour.
        go.GetComponent<Text>().text = "-"+damage.ToString("F0");
    }
}
