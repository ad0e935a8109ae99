/*
 * Colours one UI component from EcoColorPalette in Start, based on the chosen enum. The checks run
 * in order: Text, TextMeshProUGUI, Image without Outline, then Outline without Image. An object
 * with both Image and Outline keeps its colour, and later changes are not applied.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EcoColorDraw : MonoBehaviour
{
	public enum EcoColor
	{
		lightBlue = 0,
		darkBlue = 1,
		grey = 2
	}

	public EcoColor color;

	Color32 currentColor;

	// Use this for initialization
	void Start()
	{
		if(color == EcoColor.lightBlue)
		{			
			currentColor = EcoColorPalette.Instance.LightBlue;			
		}
		if(color == EcoColor.darkBlue)
		{			
			currentColor = EcoColorPalette.Instance.DarkBlue;			
		}
		if(color == EcoColor.grey)
		{			
			currentColor = EcoColorPalette.Instance.Grey;			
		}


		if(GetComponent<Text>())
		{
			GetComponent<Text>().color = currentColor;
		}
		else if(GetComponent<TextMeshProUGUI>())
		{
			GetComponent<TextMeshProUGUI>().color = currentColor;
		}
		else if(GetComponent<Image>() && !GetComponent<Outline>())
		{
			GetComponent<Image>().color = currentColor;
		}
		else if(!GetComponent<Image>() && GetComponent<Outline>())
		{
			///headline
			GetComponent<Outline>().effectColor = currentColor;
		}
	}

	// Update is called once per frame
	void Update()
	{

	}
}
